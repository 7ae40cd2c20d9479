/*
 * Saves quotations through the page: it opens insert or edit mode, fills fields with Set, posts
 * with Click and reads the stored rows back with Header or WebPage.Sql. Every test creates fresh
 * quotations instead of reusing fixed ids, so reruns never meet rows left by earlier runs.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Web.Tests.Records
{
    public class QuotationSaveTests
    {
        private const string Page = "Records/XLBJDInfo.aspx";


        /// <summary>
        /// Single throws unless exactly one header row has that id.
        /// </summary>
        private static string Header(string id, string column)
        {
            return WebPage.Sql("select " + column + " from XLXSBJD where XLXSBJD_BJDID = @p0", id).Single();
        }

        [Fact]
        public void NewQuotationSavesWithANumberApplicantAndStep()
        {
            WebPage page = WebPage.Open(Page + "?ControlState=Insert");
            // Only the county combo's 320102 ends up in XLXSBJD_XZQHID.
            WebPage saved = page.Click("btnSave", page.Set("txtKH", "新客户有限公司", "txtXM", "新项目", "customerProvinceCombo", "320000",
                "customerCityCombo", "320100", "customerCountyCombo", "320102", "categoryCombo", "XS01"));
            Assert.Contains("保存成功！", saved.Messages);
            string id = saved.Value("txtBJDID");
            // BJ followed by eight digits.
            Assert.Matches(@"^BJ\d{8}$", id);
            Assert.Equal("新客户有限公司", Header(id, "XLXSBJD_KH"));
            Assert.Equal("320102", Header(id, "XLXSBJD_XZQHID"));
            Assert.Equal("管理员", Header(id, "XLXSBJD_SQR"));
            // Step 0010 is what reopening shows in workflowStatusBox.
            Assert.Equal("0010", Header(id, "XLXSBJD_WPID"));
            WebPage again = saved.Get("XLBJDInfo.aspx?XLXSBJD_BJDID=" + id);
            Assert.Equal("报价录入", again.Value("workflowStatusBox"));
            Assert.Equal("新项目", again.Value("txtXM"));
        }
    
        /// <summary>A saved quotation with lines, as the new-quotation test leaves one.</summary>
        private static string SavedQuotation(int lines)
        {
            WebPage page = WebPage.Open(Page + "?ControlState=Insert");
            // txtTJ is the copper price box; the edit test below sets it and finds the value as
            // the CU price with tax. Lines are inserted straight into XLXSBJDMX with
            // XLXSBJDMX_XSSX equal to XLXSBJDMX_XH.
            string id = page.Click("btnSave", page.Set("txtKH", "源客户", "txtXM", "源项目", "categoryCombo", "XS01", "txtTJ", "68000")).Value("txtBJDID");
            for (int i = 1; i <= lines; i++)
                WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_BJSL) values (@p0, @p1, @p1, 'YJV', '3*2.5', 100)", id, i);
            return id;
        }

        [Fact]
        public void EditingTheCopperPriceRebuildsThePriceHeadersAndNewLinesAreStored()
        {
            string id = SavedQuotation(1);
            // Setting price table BJD01 is what makes the new line's model and spec turn up in
            // XLXSJGBMX below.
            WebPage.Sql("update XLXSBJD set XLXSBJD_JGBID = 'BJD01' where XLXSBJD_BJDID = @p0", id);
            WebPage editing = WebPage.Open(Page + "?XLXSBJD_BJDID=" + id).Click("btnEdit");
            string grid = editing.Name("detailGrid");
            WebPage inserted = editing.PostBack(grid, "Insert");
            var changes = inserted.Set("txtTJ", "70500");
            // r1 is the row added by Insert; cells 3, 4 and 10 take model, spec and quantity.
            changes[grid + "$r1c3"] = "VV";
            changes[grid + "$r1c4"] = "4*10";
            changes[grid + "$r1c10"] = "200";
            Assert.Contains("保存成功！", inserted.Click("btnSave", changes).Messages);
            Assert.Equal("70500", WebPage.Sql("select XLXSBJDCLHQ_HSJG from XLXSBJDCLHQ where XLXSBJDCLHQ_BJDID = @p0 and XLXSBJDCLHQ_BJCLID = 'CU'", id).Single());
            // The new line is stored after the existing one, with XLXSBJDMX_XSSX 2.
            Assert.Equal(new[] { "1|YJV", "2|VV" }, WebPage.Sql("select XLXSBJDMX_XSSX||'|'||trim(XLXSBJDMX_XLXHID) from XLXSBJDMX where XLXSBJDMX_BJDID = @p0 order by 1", id));
            Assert.Equal(new[] { "1" }, WebPage.Sql("select count(*) from XLXSJGBMX where XLXSJGBMX_JGBID = 'BJD01' and XLXSJGBMX_XLXHID = 'VV' and XLXSJGBMX_XLGGID = '4*10'"));
        }

        [Fact]
        public void CopiesTakeANewNumberTheHeaderAndWhenAskedTheLines()
        {
            string id = SavedQuotation(2);
            // With CopyFromList=Y the copy gets an empty number, today's date and, once saved,
            // both lines.
            WebPage copy = WebPage.Open(Page + "?XLXSBJD_BJDID=" + id + "&CopyFromList=Y").Click("btnCopy");
            Assert.Equal("", copy.Value("txtBJDID"));
            string today = System.DateTime.Now.ToString("yyyy-MM-dd");
            Assert.Equal(today, copy.Value("quotationDateBox"));
            string copied = copy.Click("btnSave").Value("txtBJDID");
            Assert.Equal(today, Header(copied, "XLXSBJD_BJRQ"));
            Assert.NotEqual(id, copied);
            Assert.Equal("源客户", Header(copied, "XLXSBJD_KH"));
            Assert.Equal(new[] { "2" }, WebPage.Sql("select count(*) from XLXSBJDMX where XLXSBJDMX_BJDID = @p0", copied));

            // Without CopyFromList, the saved copy has the header only and no lines.
            WebPage plain = WebPage.Open(Page + "?XLXSBJD_BJDID=" + id).Click("btnCopy");
            Assert.Equal(new[] { "0" }, WebPage.Sql("select count(*) from XLXSBJDMX where XLXSBJDMX_BJDID = @p0", plain.Click("btnSave").Value("txtBJDID")));

            WebPage source = WebPage.Open(Page + "?XLXSBJD_BJDID=" + id);
            // Posting txtOLDBJDID as the source id turns the copy into branch id-01. Once that is
            // saved, posting id-01 gives id-02, the next branch of the same root.
            WebPage branch = source.Click("btnCopy", new Dictionary<string, string> { [source.Name("txtOLDBJDID")] = id });
            Assert.Equal(id + "-01", branch.Value("txtBJDID"));
            Assert.Contains("保存成功！", branch.Click("btnSave").Messages);
            WebPage second = source.Click("btnCopy", new Dictionary<string, string> { [source.Name("txtOLDBJDID")] = id + "-01" });
            Assert.Equal(id + "-02", second.Value("txtBJDID"));
        }

        [Fact]
        public void SavingKeepsTheProjectNameInPiecesWhenConfigured()
        {
            // Configuration row 100860068 is switched on here and back to 'N' in finally.
            WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_XMMCCZCF = 'Y' where XLXSBJPZ_UMID = 100860068");
            try
            {
                WebPage page = WebPage.Open(Page + "?ControlState=Insert");
                string id = page.Click("btnSave", page.Set("txtKH", "客户", "txtXM", "变电站A", "categoryCombo", "XS01")).Value("txtBJDID");
                // 变电站A yields its three overlapping two-character pieces. Both sides are sorted by
                // ordinal order, so the order the rows come back in does not matter.
                Assert.Equal(new[] { "变电", "电站", "站A" }.OrderBy(x => x, System.StringComparer.Ordinal),
                    WebPage.Sql("select XLXSBJZDCZ_XMCZ from XLXSBJZDCZ where XLXSBJZDCZ_BJDID = @p0", id).OrderBy(x => x, System.StringComparer.Ordinal));
            }
            finally
            {
                WebPage.Sql("update XLXSBJPZ set XLXSBJPZ_XMMCCZCF = 'N' where XLXSBJPZ_UMID = 100860068");
            }
        }

        [Fact]
        public void ACategoryWithoutANumberRuleIsRefusedAndNothingStored()
        {
            // The header count is taken before and after. Since the count is unchanged, the
            // refused save left no header behind.
            string before = WebPage.Sql("select count(*) from XLXSBJD").Single();
            WebPage page = WebPage.Open(Page + "?ControlState=Insert");
            WebPage refused = page.Click("btnSave", page.Set("txtKH", "无编号客户", "categoryCombo", "04"));
            Assert.Contains("没有报价单编号规则", string.Join("", refused.Messages));
            Assert.Equal(before, WebPage.Sql("select count(*) from XLXSBJD").Single());
        }
    }
}
