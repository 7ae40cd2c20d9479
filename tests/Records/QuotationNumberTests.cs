/*
 * Calls XLBJDUtils, XLBJDCalcUtils and XLXSBJFJXX directly on the test database instead of through
 * the page. Each test first deletes the rows it is about to seed, so reruns start from the same
 * state. Tests that change shared Options or configuration rows put them back in finally. Results
 * are read back with WebPage.Sql, which returns every value as a string.
 */
using System;
using System.Linq;
using BraraRia.N_MISPRO.Data;
using BraraRia.Records;
using Xunit;

namespace Web.Tests.Records
{
    /// <summary>XLBJDUtils called directly on the test database: quotation numbers and header prices.</summary>
    public class QuotationNumberTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so ERP_CONNECTION holds the test connection
        /// before each test body runs.
        /// </summary>
        public QuotationNumberTests()
        {
            Environment.SetEnvironmentVariable("ERP_CONNECTION", WebPage.Connection);
        }

        /// <summary>
        /// The id starts empty and comes back empty when no number is made, while the reason goes
        /// to error; UMID 100860000 and 0 are passed unchanged in every call.
        /// </summary>
        private static string NewID(string region, string category, ref string error)
        {
            string id = "";
            XLBJDUtils.GetBJDID(region, category, "", 100860000, 0, ref id, ref error);
            return id;
        }

        [Fact]
        public void NumbersRunOnPerPrefixAndYearByTheRuleOfTheRegionOrItsParents()
        {
            WebPage.Sql("delete from XLXSBJDBHGZ where XLXSBJDBHGZ_BJFLID = 'T-Q7N'");
            // Two rules for category T-Q7N: region ' ' with prefix TQ7A, and region 320000 with
            // prefix TQ7JS. The last column matches the digit counts asserted below, 4 for TQ7A
            // and 3 for TQ7JS.
            WebPage.Sql("insert into XLXSBJDBHGZ values ('T-Q7N', ' ', 'TQ7A', 4), ('T-Q7N', '320000', 'TQ7JS', 3)");
            string year = DateTime.Now.Year.ToString(), error = "";

            // Xuanwu district (320102) has no rule of its own: Jiangsu's (320000) numbers it.
            string first = NewID("320102", "T-Q7N", ref error), second = NewID("320102", "T-Q7N", ref error);
            Assert.Equal("", error);
            Assert.Matches("^TQ7JS" + year + "[0-9]{3}$", first);
            // TQ7JS is 5 characters and the year 4, so Substring(9) is the running number, and the
            // second call's number is one higher.
            Assert.Equal(int.Parse(first.Substring(9)) + 1, int.Parse(second.Substring(9)));
            // Hangzhou (330100) falls back to the rule for every region.
            Assert.Matches("^TQ7A" + year + "[0-9]{4}$", NewID("330100", "T-Q7N", ref error));

            // No rule row exists for T-Q7X, so the id stays empty and only error reports it.
            Assert.Equal("", NewID("320102", "T-Q7X", ref error));
            Assert.Equal("报价分类【T-Q7X】在所在地【320102】没有报价单编号规则，无法生成报价单号！", error);
        }

        [Fact]
        public void ABranchHasTheRootItWasNumberedUnder()
        {
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q7-R-07'");
            // Only T-Q7-R-07 is stored, with XLXSBJD_FZBZ 'A' and root T-Q7-R in XLXSBJD_YBJDIDS.
            // The next two calls name ids with no row: the first gives back the id without its -03
            // ending, and the second the id unchanged.
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_FZBZ, XLXSBJD_YBJDIDS) values ('T-Q7-R-07', 'A', 'T-Q7-R')");
            Assert.Equal("T-Q7-R", XLBJDUtils.GetYBJDID("T-Q7-R-07"));
            Assert.Equal("T-Q7-S", XLBJDUtils.GetYBJDID("T-Q7-S-03"));
            Assert.Equal("T-Q7-S", XLBJDUtils.GetYBJDID("T-Q7-S"));
        }

        [Fact]
        public void HeaderPricesComeFromTheMarketOrThePriceTableAndFollowTheCopperPrice()
        {
            string[] ids = { "T-Q7-HQ1", "T-Q7-HQ2" };
            foreach (string table in new[] { "XLXSBJDCLHQ", "XLXSBJDWLHQ" })
                WebPage.Sql("delete from " + table + " where " + table + "_BJDID in ('T-Q7-HQ1', 'T-Q7-HQ2')");
            WebPage.Sql("delete from XLXSBJCLHQ where XLXSBJCLHQ_BJCLID like 'T7%'");
            WebPage.Sql("delete from XLXSBJWLHQ where XLXSBJWLHQ_WLID like 'T7%'");
            WebPage.Sql("delete from XLXSJGBCLHQ where XLXSJGBCLHQ_JGBID = 'T7JGB'");
            // The quotation date below is 2026-03-10, so for T7CU the 60000/67800 row applies and
            // the 1/1 row dated after it does not. T7PE has only a row after that date, which is
            // why no price is written for it.
            WebPage.Sql("insert into XLXSBJCLHQ values ('T7CU', '2026-01-01', 60000, 67800), ('T7CU', '2026-04-01', 1, 1), ('T7PVC', '2026-02-01', 8000, 9040), ('T7PE', '2026-05-01', 1, 1)");
            WebPage.Sql("insert into XLXSBJWLHQ values ('T7PAN', '2026-01-01', 50, 56.5)");
            WebPage.Sql("delete from XLXSJGB where XLXSJGB_JGBID = 'T7JGE'");
            WebPage.Sql("insert into XLXSJGB (XLXSJGB_JGBID, XLXSJGB_MXBH) values ('T7JGE', 'JGE')");
            WebPage.Sql("insert into XLXSJGBCLHQ (XLXSJGBCLHQ_JGBID, XLXSJGBCLHQ_BJCLID, XLXSJGBCLHQ_WSJG, XLXSJGBCLHQ_HSJG, XLXSJGBCLHQ_WSJGF, XLXSJGBCLHQ_HSJGF, XLXSJGBCLHQ_JGYBJCLID1, XLXSJGBCLHQ_JGBL1) "
                + "values ('T7JGB', 'T7CUX', 0, 0, 500, 565, 'T7CU', 1)");
            // The current BJU055 value is kept so finally can put it back; with it at 13, every
            // with-tax price here is 1.13 times the net one, e.g. 60000 × 1.13 = 67800.
            string option = WebPage.Sql("select OptionValue from Options where UMID = 100860000 and OptionKey = 'BJU055'").FirstOrDefault();
            WebPage.Sql("delete from Options where UMID = 100860000 and OptionKey = 'BJU055'");
            WebPage.Sql("insert into Options values (100860000, 'BJU055', '13')");
            try
            {
                TDatabase db = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder sql = new QueryBuilder(db);
                // market prices of the quotation date; the copper price is given with tax
                XLBJDUtils.InsertXLXSBJDCLHQ_WLHQ(db, sql, "2", ids[0], "2026-03-10", true, "T7CU", "", 71190, 0, "管理员", "0001", "");
                // The rows found are joined with '/', so a material with no header price gives an
                // empty string.
                Func<string, string, string> price = (id, clid) => string.Join("/", WebPage.Sql(
                    "select XLXSBJDCLHQ_WSJG::float8 || '/' || XLXSBJDCLHQ_HSJG::float8 from XLXSBJDCLHQ where XLXSBJDCLHQ_BJDID = @p0 and XLXSBJDCLHQ_BJCLID = @p1", id, clid));
                Assert.Equal("63000/71190", price(ids[0], "T7CU"));
                Assert.Equal("8000/9040", price(ids[0], "T7PVC"));
                Assert.Equal("", price(ids[0], "T7PE"));
                Assert.Equal(new[] { "50/56.5" }, WebPage.Sql("select XLXSBJDWLHQ_WSJG::float8 || '/' || XLXSBJDWLHQ_HSJG::float8 from XLXSBJDWLHQ where XLXSBJDWLHQ_BJDID = @p0 and XLXSBJDWLHQ_WLID = 'T7PAN'", ids[0]));

                // the price table's own prices; a material priced on copper follows it
                XLBJDUtils.InsertXLXSBJDCLHQ_WLHQ_WithJGBHQ(db, sql, "1", ids[1], "2026-03-10", "管理员", "0001", "T7JGB");
                // Copper is set to 70000 net, so with tax it is 70000 × 1.13 = 79100. T7CUX
                // follows it: 70000 × 1 + 500 = 70500 and 79100 + 565 = 79665.
                XLBJDUtils.UpdateBJDHQByTLJ(db, sql, ids[1], "T7CU", "", 70000, 0, false, "0001", "管理员");
                Assert.Equal("70000/79100", price(ids[1], "T7CU"));
                Assert.Equal("70500/79665", price(ids[1], "T7CUX"));
                // Only T7JGE has an XLXSJGB row, with XLXSJGB_MXBH 'JGE'; T7JGB has price rows but
                // no XLXSJGB row.
                Assert.False(XLBJDUtils.IsJGEJGB("T7JGB"));
                Assert.True(XLBJDUtils.IsJGEJGB("T7JGE"));
            }
            finally
            {
                // The seeded value is deleted first, and the saved one is inserted again only if
                // there was one.
                WebPage.Sql("delete from Options where UMID = 100860000 and OptionKey = 'BJU055'");
                if (option != null) WebPage.Sql("insert into Options values (100860000, 'BJU055', @p0)", option);
                WebPage.Sql("delete from XLXSBJCLHQ where XLXSBJCLHQ_BJCLID like 'T7%'");
                WebPage.Sql("delete from XLXSBJWLHQ where XLXSBJWLHQ_WLID like 'T7%'");
            }
        }

        [Fact]
        public void QuantityTieredFactorsThatNoLongerFitAreFoundAndRewritten()
        {
            WebPage.Sql("delete from XLXSBJDYZZ0 where XLXSBJDYZZ0_BJDID = 'T-Q7-YZ'");
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q7-YZ'");
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q7-YZ'");
            WebPage.Sql("delete from XLXSTZYZ where XLXSTZYZ_YZID = 'BJ19'");
            WebPage.Sql("delete from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID = 'T-Q7Y'");
            WebPage.Sql("delete from XLXSBJDYZZ3 where XLXSBJDYZZ3_JGBID = 'T-Q7J'");
            WebPage.Sql("insert into XLXSTZYZ (XLXSTZYZ_YZID, XLXSTZYZ_YZMC, XLXSTZYZ_JJFS, XLXSTZYZ_JGBID, XLXSTZYZ_MXBH, XLXSTZYZ_TJYS) values ('BJ19', '批量折扣', 'KD', 'T-Q7J', 'BJD', '3')");
            WebPage.Sql("insert into XLXSBJFLYZ (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID) values ('T-Q7Y', 'BJ19')");
            // Tiers of factor BJ19 under price table T-Q7J: quantity 0 to 1000 gives 0.5, and from
            // 1000 with upper bound 0 gives 1.5.
            WebPage.Sql("insert into XLXSBJDYZZ3 (XLXSBJDYZZ3_JGBID, XLXSBJDYZZ3_YZID, XLXSBJDYZZ3_BJSLXX, XLXSBJDYZZ3_BJSLSX, XLXSBJDYZZ3_YZZ) values ('T-Q7J', 'BJ19', 0, 1000, 0.5), ('T-Q7J', 'BJ19', 1000, 0, 1.5)");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJFLID, XLXSBJD_JZBJHS) values ('T-Q7-YZ', 'T-Q7Y', 'Y')");
            WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XLXHID, XLXSBJDMX_BJSL, XLXSBJDMX_CLZL) values ('T-Q7-YZ', 1, 'YJV', 500, 0.2), ('T-Q7-YZ', 2, 'YJV', 2000, 0.1)");
            WebPage.Sql("insert into XLXSBJDYZZ0 (XLXSBJDYZZ0_BJDID, XLXSBJDYZZ0_XH, XLXSBJDYZZ0_YZZ19) values ('T-Q7-YZ', 1, 1.5), ('T-Q7-YZ', 2, 1.5)");
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);

            // line 1 holds the value of 2000 m though it quotes 500 m
            var check = XLBJDCalcUtils.BJSLYZZCheck(db, sql, "T-Q7-YZ", "T-Q7Y", "M");
            // A single entry comes back; its key ends in 3, the XLXSTZYZ_TJYS given to BJ19.
            Assert.Equal("sTJYSList3=BJ19", string.Join(";", check.Select(c => c.Key + "=" + c.Value)));
            string error = "";
            XLBJDUtils.AddXLXSBJDYZZ0(db, "T-Q7-YZ", "T-Q7Y", "M", check, false, "", 0, false, false, false, ref error);
            Assert.Equal("", error);
            Assert.Equal(new[] { "0.5", "1.5" }, WebPage.Sql("select XLXSBJDYZZ0_YZZ19::float8 from XLXSBJDYZZ0 where XLXSBJDYZZ0_BJDID = 'T-Q7-YZ' order by XLXSBJDYZZ0_XH"));
            Assert.Empty(XLBJDCalcUtils.BJSLYZZCheck(db, sql, "T-Q7-YZ", "T-Q7Y", "M"));

            XLBJDCalcUtils.CalBJDTLZL(db, sql, "T-Q7-YZ");
            // 500 × 0.2 + 2000 × 0.1 = 100 + 200 = 300, the sum of quantity times XLXSBJDMX_CLZL
            // over the lines.
            Assert.Equal(new[] { "300" }, WebPage.Sql("select XLXSBJD_ZZL::float8 from XLXSBJD where XLXSBJD_BJDID = 'T-Q7-YZ'"));
        }

        [Fact]
        public void TheAttachmentCountFollowsTheDocumentGroup()
        {
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q7-FJ'");
            WebPage.Sql("delete from DocFile where DOCGRPID in (select DOCGRPID from DocGroup where BillID = 'T-Q7-FJ')");
            WebPage.Sql("delete from DocGroup where BillID = 'T-Q7-FJ'");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_FJS) values ('T-Q7-FJ', 0)");
            // The group is tied to the quotation only through BillID, and the header's XLXSBJD_FJS
            // starts at 0.
            string group = WebPage.Sql("insert into DocGroup (UMID, BillID) values (100860174, 'T-Q7-FJ') returning DOCGRPID").Single();
            WebPage.Sql("insert into DocFile (DOCGRPID, FileName) values (@p0, '技术协议.pdf'), (@p0, '图纸.dwg')", int.Parse(group));
            XLXSBJFJXX.UpdateLBXSFJXX("T-Q7-FJ");
            Assert.Equal(new[] { "2" }, WebPage.Sql("select XLXSBJD_FJS::int from XLXSBJD where XLXSBJD_BJDID = 'T-Q7-FJ'"));
        }

        [Fact]
        public void NewSpecsOfTheLinesGetTheirDisplayForm()
        {
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q7-GG'");
            WebPage.Sql("delete from XLXSBJXLGGTHB where XLXSBJXLGGTHB_XLGGID = '3*95+1*50'");
            WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XLGGID) values ('T-Q7-GG', 1, '3*95+1*50'), ('T-Q7-GG', 2, '3*2.5')");
            // Both specs are new in XLXSBJXLGGTHB, and null is passed where the other calls pass a
            // QueryBuilder.
            XLBJDUtils.SyncXLXSBJXLGGTHB_ByXLXSBJDMX_Batch(TContextDatabases.GetDatabase("DBERP"), null, "T-Q7-GG");
            // In the display form, each '*' of the spec becomes '×'.
            Assert.Equal(new[] { "3×95+1×50" }, WebPage.Sql("select XLXSBJXLGGTHB_XLGGIDCH from XLXSBJXLGGTHB where XLXSBJXLGGTHB_XLGGID = '3*95+1*50'"));
            Assert.Equal(new[] { "3×2.5" }, WebPage.Sql("select XLXSBJXLGGTHB_XLGGIDCH from XLXSBJXLGGTHB where XLXSBJXLGGTHB_XLGGID = '3*2.5'"));
        }
    }
}
