/*
 * Opens and views the quotation page. Quotation seeds a header at step 0020 and its lines straight
 * into the database. Selected, Checked and Disabled read control state back from the rendered HTML
 * by matching the end of each control's client id. Tests that change XLXSBJPZ rows restore them in
 * finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests.Records
{
    public class QuotationTests
    {
        private const string Page = "Records/XLBJDInfo.aspx";

        /// <summary>A quotation at step 0020 in Nanjing's Xuanwu district, without tax, with its lines.</summary>
        private static void Quotation(string id, int lines)
        {
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = @p0", id);
            WebPage.Sql("delete from XLXSBJDBDMX where XLXSBJDBDMX_BJDID = @p0", id);
            WebPage.Sql("delete from BJD where BJD_BJDID = @p0", id);
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = @p0", id);
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_KH, XLXSBJD_XMMC, XLXSBJD_TXY, XLXSBJD_JZBJHS, XLXSBJD_XZQHID, XLXSBJD_WFID, XLXSBJD_WPID) "
                + "values (@p0, '2026-12-01', 'XS01', '某电力公司', '某变电站', '张三', 'N', '320102', 'XLXSBJ_BJD', '0020')", id);
            for (int i = 1; i <= lines; i++)
                WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_BJSL) values (@p0, @p1, @p1, @p2, '3*2.5', 100)",
                    id, i, i % 3 == 0 ? "VV" : "YJV");
        }

        private static string Selected(WebPage page, string id)
        {
            // The id is matched after an underscore, as the control's rendered id carries a
            // prefix. Singleline and the lazy group keep the options of one select only. The
            // result is empty if no option is marked selected.
            Match select = Regex.Match(page.Html, "<select[^>]*id=\"[^\"]*_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Match(select.Groups[1].Value, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static bool Checked(WebPage page, string id)
        {
            // Only the first input tag whose id ends this way is examined, for the attribute's
            // presence rather than its value.
            return Regex.Match(page.Html, "<input[^>]*id=\"[^\"]*_" + id + "\"[^>]*>").Value.Contains("checked=");
        }

        private static bool Disabled(WebPage page, string id)
        {
            return Regex.Match(page.Html, "<input[^>]*id=\"[^\"]*_" + id + "\"[^>]*>").Value.Contains("disabled=");
        }

        private static string[] Models(WebPage page)
        {
            // Cell 4 of each detail-grid row is the line's model.
            return page.Rows("detailGrid").Select(r => r[4]).ToArray();
        }

        [Fact]
        public void OpensAQuotationWithItsHeaderStepRegionsAndPagedLines()
        {
            Quotation("T-Q1", 25);
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1");
            Assert.Equal("某电力公司", page.Value("txtKH"));
            Assert.Equal("报价审核", page.Value("workflowStatusBox"));
            Assert.Equal("320000", Selected(page, "customerProvinceCombo"));
            Assert.Equal("320100", Selected(page, "customerCityCombo"));
            Assert.Equal("320102", Selected(page, "customerCountyCombo"));
            Assert.False(Checked(page, "includeTaxCheck"));
            // 25 lines show 20 on the first page, and paging to 2 shows the remaining 5.
            Assert.Equal(20, page.Rows("detailGrid").Count);
            Assert.False(Disabled(page, "btnEdit"));

            WebPage second = page.PostBack(page.Name("pgBar"), "2");
            Assert.Equal(new[] { "21", "22", "23", "24", "25" }, second.Rows("detailGrid").Select(r => r[1]));
        }

        [Fact]
        public void RefreshListsTheAttachments()
        {
            Quotation("T-Q1A", 1);
            string group = WebPage.Sql("insert into DocGroup (UMID, BillID) values (100860174, 'T-Q1A') returning DOCGRPID").Single();
            WebPage.Sql("insert into DocFile (DOCGRPID, FileName) values (@p0, '技术协议.pdf'), (@p0, '图纸.dwg')", int.Parse(group));
            WebPage.Sql("update XLXSBJD set XLXSBJD_DOCGRPID = @p0 where XLXSBJD_BJDID = 'T-Q1A'", group);
            WebPage refreshed = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1A").Click("btnRefresh");
            // The files appear in the opposite order to their insert, so the assert also fixes the
            // listing order.
            Assert.Contains(">图纸.dwg<br/>技术协议.pdf<", refreshed.Html);
        }

        [Fact]
        public void ConfiguredStepsRemindOfCollisionsAndGetPaymentLines()
        {
            Quotation("T-Q1R", 1);
            WebPage.Sql("update XLXSBJD set XLXSBJD_WPID = '0030', XLXSBJD_ZDZDLX = '同客户重复报价' where XLXSBJD_BJDID = 'T-Q1R'");
            // Step 0030 is named in one configuration row and XLXSBJPZ_XSZBXX switched on in
            // another. The reminder shows while the quotation stands at 0030 and not once it is
            // moved back to 0020.
            WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_ZDQRWPID = '0030' where XLXSBJPZ_UMID = 100860068");
            WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_XSZBXX = 'Y' where XLXSBJPZ_UMID = 100860000");
            try
            {
                WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1R");
                Assert.Contains("自动撞单提醒：' + '同客户重复报价'", page.Html);
                // Opening the page left one XLXSBJDFKMX row for the quotation.
                Assert.Equal(new[] { "1" }, WebPage.Sql("select count(*) from XLXSBJDFKMX where XLXSBJDFKMX_BJDID = 'T-Q1R'"));
                WebPage.Sql("update XLXSBJD set XLXSBJD_WPID = '0020' where XLXSBJD_BJDID = 'T-Q1R'");
                Assert.DoesNotContain("自动撞单提醒", WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1R").Html);
            }
            finally
            {
                WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_ZDQRWPID = null where XLXSBJPZ_UMID = 100860068");
                WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_XSZBXX = 'N' where XLXSBJPZ_UMID = 100860000");
            }
        }

        [Fact]
        public void AQuotationWithAChangedLineOrAnIssuedBillOpensLocked()
        {
            Quotation("T-Q1L", 1);
            // A change row with XLXSBJDBDMX_BDBZ '1' disables Edit, and after it is removed, a BJD
            // row with the same id disables it again.
            WebPage.Sql("insert into XLXSBJDBDMX (XLXSBJDBDMX_BJDID, XLXSBJDBDMX_XH, XLXSBJDBDMX_BDBZ) values ('T-Q1L', 1, '1')");
            Assert.True(Disabled(WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1L"), "btnEdit"));
            WebPage.Sql("delete from XLXSBJDBDMX where XLXSBJDBDMX_BJDID = 'T-Q1L'");
            WebPage.Sql("insert into BJD (BJD_BJDID) values ('T-Q1L')");
            Assert.True(Disabled(WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q1L"), "btnEdit"));
        }

        [Fact]
        public void NewQuotationTakesTheDefaultsAndTheProject()
        {
            WebPage blank = WebPage.Open(Page + "?ControlState=Insert");
            Assert.Equal("管理员", blank.Value("txtWHR"));
            Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), blank.Value("quotationDateBox"));
            Assert.True(Checked(blank, "includeTaxCheck"));
            Assert.Equal("张三", Selected(blank, "cbxTXY"));
            Assert.Equal("李经理", Selected(blank, "cbxXSJLMC"));

            // Values passed in the query string fill the new quotation; the non-ASCII ones are
            // escaped with EscapeDataString.
            WebPage project = WebPage.Open(Page + "?ControlState=Insert&YXXM_XMID=P001&KHMC=" + System.Uri.EscapeDataString("某建设公司")
                + "&MC=" + System.Uri.EscapeDataString("某工程") + "&SQXM_KHSZDPRO=330000&SQXM_KHSZDCITY=330100&SQXM_FZRMC=" + System.Uri.EscapeDataString("王五"));
            Assert.Equal("某建设公司", project.Value("txtKH"));
            Assert.Equal("某工程", project.Value("txtXM"));
            Assert.Equal("P001", project.Value("txtXMID"));
            Assert.Equal("330000", Selected(project, "customerProvinceCombo"));
            Assert.Equal("330100", Selected(project, "customerCityCombo"));
            Assert.Equal("王五", Selected(project, "cbxTXY"));
        }

        [Fact]
        public void LineFilterNarrowsTheLinesAndTheCount()
        {
            Quotation("T-Q6", 25);
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q6");
            string grid = page.Name("detailGrid");
            WebPage filtered = page.PostBack(grid, "Filter", new Dictionary<string, string> { [grid + "$f3"] = "VV" });
            // Filter box f3 holds the model, and the 8 VV lines fit on one page, so all of them
            // show and the count text agrees.
            Assert.Equal(Enumerable.Repeat("VV", 8), Models(filtered));
            Assert.Contains("共 8 条", filtered.Html);
        }
    }
}
