/*
 * Drives the default-voltage rule pages end to end through WebPage: the list, its query dialog,
 * the card, delete, and the Excel import and template. Rules() resets the MRDYWH table and
 * Stored() reads it back, so each test starts from and checks the table itself, not only the
 * rendered grid. Dialog URLs are scraped from the gtOpenDialog calls the pages emit rather than
 * built by hand, so a test follows the same link a user would.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Web.Tests.CableSpecImport
{
    public class DefaultVoltageRuleTests
    {
        private const string List = "CableSpecImport/XLBJD_WBBJDMX_MRDYWHList.aspx";

        private static void Rules(params string[] rows)
        {
            WebPage.Sql("delete from MRDYWH");
            // Each row is "model|start|end|grade". Both range bounds arrive as text and are cast
            // to numeric in the SQL.
            foreach (string[] r in rows.Select(r => r.Split('|')))
                WebPage.Sql("insert into MRDYWH values (@p0, @p1::numeric, @p2::numeric, @p3)", r[0], r[1], r[2], r[3]);
        }

        private static List<string> Stored()
        {
            // Rows come back in the same "model|start|end|grade" form, sorted on that whole
            // string. KVV therefore comes before VV, which comes before YJV, and the expected
            // arrays follow that order.
            return WebPage.Sql("select trim(XLXHID)||'|'||ZXJMS||'|'||ZXJMZ||'|'||trim(DYDJID) from MRDYWH order by 1");
        }


        /// <summary>The dialog URL that a page's script or link opens.</summary>
        private static string Dialog(WebPage page, string target)
        {
            // Takes the gtOpenDialog argument that begins with target, opened either by a plain
            // quote (script) or by &quot; (an encoded attribute). It runs to the next quote or
            // bare &, so &amp; inside a query string is kept, and the result is then HTML-decoded;
            // with no match it is empty.
            return WebUtility(Regex.Match(page.Html, "gtOpenDialog\\((?:\"|&quot;)(" + Regex.Escape(target) + "[^\"&]*(?:&amp;[^\"&]*)*)").Groups[1].Value);
        }

        private static string WebUtility(string s) => System.Net.WebUtility.HtmlDecode(s);

        [Fact]
        public void QueryDialogFiltersTheList()
        {
            Rules("YJV|0|10|0.6/1kV", "YJV22|0|10|8.7/15kV", "KVV|0|10|26/35kV", "VV|0|10|0.6/1kV");
            WebPage list = WebPage.Open(List);
            string url = Dialog(list, "XLBJD_WBBJDMX_MRDYWHQuery.aspx");
            WebPage query = list.Get(url);

            // a substring model
            query.Click("btnOK", query.Set("txtXLXHID", "YJV"));
            // The stored conditions show once the list is refreshed: YJV as a substring matches
            // YJV22 too.
            WebPage shown = list.Click("btnRefresh");
            Assert.Equal(new[] { "YJV", "YJV22" }, shown.Rows("grdGrid").Select(r => r[0]));

            // two models tick "exact"; with one voltage grade
            query = list.Get(url);
            // Posting back on the model box with two comma-separated models ticks the exact-match
            // box by itself.
            WebPage typed = query.PostBack(query.Name("txtXLXHID"), "", query.Set("txtXLXHID", "YJV,KVV"));
            Assert.Contains("checked=", Regex.Match(typed.Html, "<input[^>]*chkXLXHIDJQPP[^>]*>").Value);
            var changes = typed.Set();
            // With both models exact, choosing 26/35kV in the grade item drpDYDJID$2 leaves only
            // the KVV rule.
            changes[typed.Name("drpDYDJID$2")] = "26/35kV";
            typed.Click("btnOK", changes);
            shown = list.Click("btnRefresh");
            Assert.Equal(new[] { "KVV" }, shown.Rows("grdGrid").Select(r => r[0]));

            // exact with one model
            query = list.Get(url);
            // Reopening the dialog shows the models stored at the last OK.
            Assert.Equal("YJV,KVV", query.Value("txtXLXHID"));
            changes = query.Set("txtXLXHID", "YJV");
            // A null grade item clears the grade condition. Exact stays ticked, so YJV no longer
            // matches YJV22.
            changes[query.Name("drpDYDJID$2")] = null;
            query.Click("btnOK", changes);
            Assert.Equal(new[] { "YJV" }, list.Click("btnRefresh").Rows("grdGrid").Select(r => r[0]));
        }

        [Fact]
        public void SeveralModelsWithoutExactAreRefused()
        {
            WebPage query = WebPage.Open("CableSpecImport/XLBJD_WBBJDMX_MRDYWHQuery.aspx");
            WebPage typed = query.PostBack(query.Name("txtXLXHID"), "", query.Set("txtXLXHID", "YJV,KVV"));
            var untick = new Dictionary<string, string> { [typed.Name("chkXLXHIDJQPP")] = null };
            // Unticking exact by hand after two models is accepted on postback; only OK refuses
            // it.
            WebPage unticked = typed.PostBack(typed.Name("chkXLXHIDJQPP"), "", untick);
            Assert.DoesNotContain("checked=", Regex.Match(unticked.Html, "<input[^>]*chkXLXHIDJQPP[^>]*>").Value);
            Assert.Equal(new[] { "多型号查询时，型号精确匹配必须勾选！" }, unticked.Click("btnOK").Messages);
        }

        [Fact]
        public void CardOpensEditsCopiesAndCreatesRules()
        {
            Rules("YJV|0|10|0.6/1kV", "KVV|1|4|0.6/1kV");
            WebPage list = WebPage.Open(List);
            WebPage card = list.Get(Dialog(list, "XLBJD_WBBJDMX_MRDYWHInfo.aspx?XLXHID=YJV"));
            Assert.Equal("10", card.Value("txtZXJMZ"));

            WebPage editing = card.Click("btnEdit");
            System.IO.File.WriteAllText("/tmp/edit.html", editing.Html);
            // Changing the end from 10 to 16 updates the YJV row in place: Stored ends with
            // YJV|0|16 and has no YJV|0|10.
            WebPage saved = editing.Click("btnSave", editing.Set("txtZXJMZ", "16", "cbxDYDJID", "0.6/1kV"));
            Assert.Contains("保存成功！", saved.Messages);
            // Copy starts a new record from the saved one, and its new range 20–30 becomes a
            // second YJV rule.
            WebPage copy = saved.Click("btnCopy");
            System.IO.File.WriteAllText("/tmp/saved.html", saved.Html);
            System.IO.File.WriteAllText("/tmp/copy.html", copy.Html);
            Assert.Contains("保存成功！", copy.Click("btnSave", copy.Set("txtZXJMS", "20", "txtZXJMZ", "30", "cbxDYDJID", "8.7/15kV")).Messages);

            WebPage insert = list.Get(Dialog(list, "XLBJD_WBBJDMX_MRDYWHInfo.aspx?ControlState=Insert"));
            // A new rule may leave the grade empty; it is stored as VV|2.5|6| with an empty last
            // field.
            Assert.Contains("保存成功！", insert.Click("btnSave", insert.Set("cbxXLXHID", "VV", "txtZXJMS", "2.5", "txtZXJMZ", "6", "cbxDYDJID", "")).Messages);
            Assert.Equal(new[] { "KVV|1|4|0.6/1kV", "VV|2.5|6|", "YJV|0|16|0.6/1kV", "YJV|20|30|8.7/15kV" }, Stored());
        }

        [Fact]
        public void CardChecksItsRecord()
        {
            Rules("YJV|10|25|0.6/1kV");
            WebPage card = WebPage.Open(List).Get("XLBJD_WBBJDMX_MRDYWHInfo.aspx?ControlState=Insert");
            // Single() requires each refused save to give exactly one message.
            string Save(params string[] values) => card.Click("btnSave", card.Set(values)).Messages.Single();
            Assert.Equal("型号不允许为空！", Save("cbxXLXHID", "", "txtZXJMS", "1", "txtZXJMZ", "2"));
            Assert.Equal("主芯截面止不允许为负数！", Save("cbxXLXHID", "YJV", "txtZXJMS", "1", "txtZXJMZ", "-2"));
            Assert.Equal("主芯截面始不允许为负数！", Save("cbxXLXHID", "YJV", "txtZXJMS", "-1", "txtZXJMZ", "2"));
            Assert.Equal("主芯截面始不允许大于主芯截面止！", Save("cbxXLXHID", "YJV", "txtZXJMS", "3", "txtZXJMZ", "2"));
            Assert.Equal("型号[YJV]已存在相同的主芯截面范围[10~25]，不允许重复保存！", Save("cbxXLXHID", "YJV", "txtZXJMS", "10", "txtZXJMZ", "25"));
            // 25–35 touches the stored 10–25 only at 25 and is still refused, so ranges count as
            // closed at both ends.
            Assert.Equal("型号[YJV]已存在主芯截面范围[10~25]，相同型号的主芯截面范围不允许有交集！", Save("cbxXLXHID", "YJV", "txtZXJMS", "25", "txtZXJMZ", "35"));
            Assert.Equal(new[] { "YJV|10|25|0.6/1kV" }, Stored());
        }

        [Fact]
        public void DeleteRemovesTheSelectedRule()
        {
            Rules("YJV|0|10|0.6/1kV", "KVV|1|4|0.6/1kV");
            WebPage list = WebPage.Open(List);
            // Select$1 picks the grid's second row. The grid sorts KVV before YJV, so the YJV rule
            // is the one deleted.
            WebPage selected = list.PostBack(list.Name("grdGrid"), "Select$1");
            WebPage deleted = selected.Click("btnDelete");
            Assert.Contains("删除成功！", deleted.Messages);
            Assert.Equal(new[] { "KVV" }, deleted.Rows("grdGrid").Select(r => r[0]));
            Assert.Equal(new[] { "KVV|1|4|0.6/1kV" }, Stored());
            // No row is selected after the delete, so a second delete asks for a selection instead
            // of removing KVV.
            Assert.Equal(new[] { "请选择要删除的记录！" }, deleted.Click("btnDelete").Messages);
        }

        private static byte[] Sheet(params string[] rows)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("sheet1");
            // The header is always row 1, so the import's messages number data rows from 2. Every
            // cell, numbers included, is written as a string.
            string[] all = new[] { "型号|主芯截面始|主芯截面止|电压等级" }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                string[] cells = all[r].Split('|');
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < cells.Length; c++) row.CreateCell(c).SetCellValue(cells[c]);
            }
            MemoryStream stream = new MemoryStream();
            book.Write(stream);
            return stream.ToArray();
        }

        private static WebPage Import(byte[] file)
        {
            WebPage list = WebPage.Open(List);
            // Clicking btnDR renders the script that opens the import dialog, and the dialog URL
            // is scraped from that response.
            WebPage dialog = list.Get(Dialog(list.Click("btnDR"), "XLBJD_WBBJDMX_MRDYWHDRInfo.aspx"));
            return dialog.PostBack("", "", new Dictionary<string, string> { [dialog.Name("ConfirmButton")] = "x" }, dialog.Name("fupdPost"), "rules.xls", file);
        }

        [Fact]
        public void ImportStoresTheFileRules()
        {
            Rules("YJV|0|10|0.6/1kV");
            // The file repeats the stored YJV 0–10 rule and has KVV 1–4 twice. Neither is refused
            // as an overlap, and each ends up stored once.
            WebPage done = Import(Sheet("YJV|0|10|0.6/1kV", "YJV|11|20|8.7/15kV", "KVV|1|4|", "KVV|1|4|"));
            Assert.Equal(new[] { "导入成功！" }, done.Messages);
            Assert.Equal(new[] { "KVV|1|4|", "YJV|0|10|0.6/1kV", "YJV|11|20|8.7/15kV" }, Stored());
            Assert.Contains("ctl00_btnRefresh", done.Html);
        }

        [Theory]
        [InlineData("第3行主芯截面始不允许大于主芯截面止！", "VV|1|2|", "VV|5|3|")]
        [InlineData("第3行型号[VV]与文件中的主芯截面范围[1~5]存在交集，相同型号的主芯截面范围不允许有交集！", "VV|1|5|", "VV|5|8|")]
        [InlineData("第2行型号[YJV]与系统中的主芯截面范围[0~10]存在交集，相同型号的主芯截面范围不允许有交集！", "YJV|10|20|", "VV|1|2|")]
        [InlineData("第2行型号不允许为空！", "|1|2|", "VV|1|2|")]
        public void ImportRefusesTheWholeFileOnABadRow(string message, params string[] rows)
        {
            Rules("YJV|0|10|0.6/1kV");
            // Touching bounds count as overlap: 1–5 against 5–8 in the file, and 10–20 against the
            // stored 0–10. One bad row keeps every row of the file out, even the valid VV 1–2.
            Assert.Equal(new[] { "导入失败，错误信息：" + message }, Import(Sheet(rows)).Messages);
            Assert.Equal(new[] { "YJV|0|10|0.6/1kV" }, Stored());
        }

        [Fact]
        public void TemplateDownloadsAsXls()
        {
            WebPage list = WebPage.Open(List);
            // Posting btnDR with argument 0 picks the template item of its menu. The response
            // loads the file into the iJLDCfrm frame, whose src is read here.
            WebPage menu = list.PostBack(list.Name("btnDR"), "0");
            string url = Regex.Match(menu.Html, "iJLDCfrm.src = '([^']*)'").Groups[1].Value;
            Assert.Contains("N_MODEL/Dialog/TempFileDownload.ashx?TempFileName=", url);
            WebPage file = list.Get(url);
            IRow header = new HSSFWorkbook(new MemoryStream(file.Body)).GetSheet("sheet1").GetRow(0);
            Assert.Equal(new[] { "型号", "主芯截面始", "主芯截面止", "电压等级" }, header.Cells.Select(c => c.StringCellValue));
        }
    }
}
