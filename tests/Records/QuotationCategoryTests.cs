/*
 * Covers how a quotation's category chooses its price factors: the card's category change, the
 * factor values it fills in and saves, and the XLBJDUtils lookups behind them. The card tests work
 * through WebPage on quotations T-Q5 and T-Q5S. The lookup tests build category TQ5 with Factors()
 * and call XLBJDUtils directly, passing quotation T-Q5-NONE, which no test here creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BraraRia.Records;
using Xunit;

namespace Web.Tests.Records
{
    /// <summary>The quotation's category change, and the factor groups' rules it reads.</summary>
    public class QuotationCategoryTests
    {
        private const string Page = "Records/XLBJDInfo.aspx";

        public QuotationCategoryTests()
        {
            // xUnit builds a new instance per test, so ERP_CONNECTION is set to the connection
            // WebPage uses before every test.
            Environment.SetEnvironmentVariable("ERP_CONNECTION", WebPage.Connection);
        }

        private static string[] Options(WebPage page, string id)
        {
            // Singleline lets .*? cross line breaks, and being lazy it stops at the first
            // </select>, so only that list's values are returned, in page order.
            Match select = Regex.Match(page.Html, "<select[^>]*id=\"[^\"]*_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Matches(select.Groups[1].Value, "value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static bool Checked(WebPage page, string id)
        {
            return Regex.Match(page.Html, "<input[^>]*id=\"[^\"]*_" + id + "\"[^>]*>").Value.Contains("checked=");
        }

        /// <summary>The values of the last n columns of a grid row, as its inputs show them.</summary>
        private static string[] LastCells(WebPage page, string grid, int row, int n)
        {
            // Grid inputs are named grid$r{row}c{col}. They are sorted by column number as an
            // integer, since text order would put c10 before c3, and then the last n are kept in
            // column order.
            return page.Fields.Where(f => f.Key.StartsWith(grid + "$r" + row + "c"))
                .OrderBy(f => int.Parse(f.Key.Substring((grid + "$r" + row + "c").Length))).Select(f => f.Value).Reverse().Take(n).Reverse().ToArray();
        }

        [Fact]
        public void ChangingTheCategoryShowsItsFactorsAndRegionsAndFillsTheNewLines()
        {
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q5'");
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q5'");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_JZBJHS, XLXSBJD_WFID, XLXSBJD_WPID) values ('T-Q5', '2026-12-01', 'XS01', 'Y', 'XLXSBJ_BJD', '0010')");

            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q5").Click("btnEdit");
            string grid = page.Name("detailGrid"), category = page.Name("categoryCombo");
            // Two blank lines are inserted first, so the category change must fill their factors
            // from the cells posted with it.
            page = page.PostBack(grid, "Insert").PostBack(grid, "Insert");
            WebPage changed = page.PostBack(category, "", new Dictionary<string, string>
            {
                [category] = "XS02",
                [grid + "$r0c3"] = "YJV", [grid + "$r0c4"] = "4*10", [grid + "$r0c7"] = "0.6/1kV", [grid + "$r0c10"] = "500",
                [grid + "$r1c3"] = "VV", [grid + "$r1c4"] = "3*2.5", [grid + "$r1c7"] = "8.7/15kV", [grid + "$r1c10"] = "2000",
            });

            Assert.Contains("<th>管理费</th><th>批量优惠</th><th>型号折扣</th><th>高压加点</th>", changed.Html);
            Assert.Equal(new[] { "", "HD" }, Options(changed, "SalesAreaCombo"));
            Assert.True(Checked(changed, "includeTaxCheck"));
            // 管理费 for every line; 批量优惠 by quantity (from 1000 on); 型号折扣 YJV's own, else any
            // model's; 高压加点 from 10 kV on.
            Assert.Equal(new[] { "2.50", "0.50", "3.00", "0.00" }, LastCells(changed, grid, 0, 4));
            Assert.Equal(new[] { "2.50", "1.50", "1.00", "2.00" }, LastCells(changed, grid, 1, 4));

            // Selecting row 1 posts back again, and both the columns and the filled values survive
            // it.
            WebPage again = changed.PostBack(grid, "Select$1");
            Assert.Contains("<th>管理费</th><th>批量优惠</th><th>型号折扣</th><th>高压加点</th>", again.Html);
            Assert.Equal(new[] { "2.50", "1.50", "1.00", "2.00" }, LastCells(again, grid, 1, 4));

            // Category 04 clears include-tax, drops the factor columns and adds region HN.
            WebPage export = again.PostBack(category, "", new Dictionary<string, string> { [category] = "04" });
            Assert.False(Checked(export, "includeTaxCheck"));
            Assert.DoesNotContain("<th>管理费</th>", export.Html);
            Assert.Equal(new[] { "", "HD", "HN" }, Options(export, "SalesAreaCombo"));
        }

        [Fact]
        public void TheFactorValuesOfNewLinesAreSavedWithThem()
        {
            WebPage.Sql("delete from XLXSBJDYZZ0 where XLXSBJDYZZ0_BJDID = 'T-Q5S'");
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q5S'");
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q5S'");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_JZBJHS, XLXSBJD_WFID, XLXSBJD_WPID) values ('T-Q5S', '2026-12-01', 'XS01', 'Y', 'XLXSBJ_BJD', '0010')");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q5S").Click("btnEdit");
            string grid = page.Name("detailGrid"), category = page.Name("categoryCombo");
            WebPage changed = page.PostBack(grid, "Insert").PostBack(category, "", new Dictionary<string, string>
            {
                [category] = "XS02", [grid + "$r0c3"] = "YJV", [grid + "$r0c4"] = "3*2.5", [grid + "$r0c7"] = "26/35kV", [grid + "$r0c10"] = "2000", [grid + "$r0c22"] = "30",
            });
            WebPage saved = changed.Click("btnSave");
            Assert.Contains("保存成功！", saved.Messages);
            string[] line = saved.Rows("detailGrid")[0];
            // Quantity 2000 and 26/35kV give the same 1.50 and 2.00 as row 1 above, and YJV's own
            // discount gives 3.00.
            Assert.Equal(new[] { "2.50", "1.50", "3.00", "2.00" }, line.Skip(line.Length - 4));
            Assert.Equal(new[] { "2.5|1.5|3|2" }, WebPage.Sql("select concat_ws('|', XLXSBJDYZZ0_YZZ03, XLXSBJDYZZ0_YZZ04, XLXSBJDYZZ0_YZZ05, XLXSBJDYZZ0_YZZ06) "
                + "from XLXSBJDYZZ0 where XLXSBJDYZZ0_BJDID = 'T-Q5S' and XLXSBJDYZZ0_XH = 1"));
        }

        /// <summary>Category TQ5 with factors TQ5A, TQ5B (group 3), TQ5C (group 9) and TQ5D (group 4, an amount) of price table T-Q5.</summary>
        private static void Factors()
        {
            // Everything is cleared first so rows from an earlier run cannot add tiers.
            foreach (string table in new[] { "XLXSBJDYZZ3", "XLXSBJDYZZ4", "XLXSBJDYZZ9" })
                WebPage.Sql("delete from " + table + " where " + table + "_JGBID = 'T-Q5'");
            WebPage.Sql("delete from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID = 'TQ5'");
            WebPage.Sql("delete from XLXSTZYZ where XLXSTZYZ_YZID like 'TQ5%'");
            WebPage.Sql("insert into XLXSTZYZ (XLXSTZYZ_YZID, XLXSTZYZ_YZMC, XLXSTZYZ_JJFS, XLXSTZYZ_JGBID, XLXSTZYZ_MXBH, XLXSTZYZ_TJYS, XLXSTZYZ_WPIDLIST) values "
                + "('TQ5A', '批量', 'KD', 'T-Q5', 'BJD', '3', '0010,0020'), ('TQ5B', '未设', 'KD', 'T-Q5', 'BJD', '3', null), "
                + "('TQ5C', '电压', 'JD', 'T-Q5', 'BJD', '9', null), ('TQ5D', '包装', 'JJ', 'T-Q5', 'BJD', '4', null)");
            WebPage.Sql("insert into XLXSBJFLYZ (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID, XLXSBJFLYZ_ZDBZ, XLXSBJFLYZ_XSJEBZ) values "
                + "('TQ5', 'TQ5A', 'N', 'N'), ('TQ5', 'TQ5B', 'N', 'N'), ('TQ5', 'TQ5C', 'Y', 'N'), ('TQ5', 'TQ5D', 'N', 'Y')");
            // Group 3 tiers on quantity: any model from 0 to 1000 gives 1 and from 1000 gives 2,
            // where an upper bound of 0 means none. YJV from 1000 gives 3.
            WebPage.Sql("insert into XLXSBJDYZZ3 (XLXSBJDYZZ3_JGBID, XLXSBJDYZZ3_YZID, XLXSBJDYZZ3_XLXHID, XLXSBJDYZZ3_BJSLXX, XLXSBJDYZZ3_BJSLSX, XLXSBJDYZZ3_YZZ) values "
                + "('T-Q5', 'TQ5A', null, 0, 1000, 1), ('T-Q5', 'TQ5A', null, 1000, 0, 2), ('T-Q5', 'TQ5A', 'YJV', 1000, 0, 3)");
            // Group 9 tiers on voltage in volts: below 1000 gives 1, 1000 to 10000 gives 2, and
            // from 10000 gives 3.
            WebPage.Sql("insert into XLXSBJDYZZ9 (XLXSBJDYZZ9_JGBID, XLXSBJDYZZ9_YZID, XLXSBJDYZZ9_DYXX, XLXSBJDYZZ9_DYSX, XLXSBJDYZZ9_YZZ) values "
                + "('T-Q5', 'TQ5C', 0, 1000, 1), ('T-Q5', 'TQ5C', 1000, 10000, 2), ('T-Q5', 'TQ5C', 10000, 0, 3)");
            WebPage.Sql("insert into XLXSBJDYZZ4 (XLXSBJDYZZ4_JGBID, XLXSBJDYZZ4_YZID, XLXSBJDYZZ4_XLXHID, XLXSBJDYZZ4_YZZ) values ('T-Q5', 'TQ5D', null, 2)");
        }

        [Fact]
        public void QuantityTiersHoldTheirLowerBoundAndAModelsOwnRowGoesFirst()
        {
            Factors();
            Func<double, string, Dictionary<string, double>> group3 = (quantity, model) =>
                XLBJDUtils.GetBJDYZZ3("TQ5", quantity, model, "3*2.5", "GB", "0.6/1kV", "米", "米", "T-Q5-NONE");
            // 999.5 falls under 1000 and 1000 starts the next tier, so lower bounds are inclusive
            // and upper bounds exclusive. YJV at 10 has no tier of its own that low, so it gets
            // the any-model 1.
            Assert.Equal(1, group3(999.5, "VV")["TQ5A"]);
            Assert.Equal(2, group3(1000, "VV")["TQ5A"]);
            Assert.Equal(3, group3(1000, "YJV")["TQ5A"]);
            Assert.Equal(1, group3(10, "YJV")["TQ5A"]);
            // A factor of the group without a row of its own is there with 0.
            Assert.Equal(0, group3(10, "YJV")["TQ5B"]);
        }

        [Fact]
        public void VoltageTiersTakeTheGradesHigherVoltageInVolts()
        {
            Factors();
            // Grades of the test's own, stopped so that no voltage list offers them.
            WebPage.Sql("delete from XLDYDJB where XLDYDJB_DYDJID like 'TQ5-%'");
            WebPage.Sql("insert into XLDYDJB (XLDYDJB_DYDJID, XLDYDJB_TYBZ, XLDYDJB_XXLXDY, XLDYDJB_XXXXDY, XLDYDJB_DYJLDW) values "
                + "('TQ5-750V', 'Y', 450, 750, 'V'), ('TQ5-1kV', 'Y', 0.6, 1, 'kV'), ('TQ5-15kV', 'Y', 8.7, 15, 'kV')");
            try
            {
                Func<string, double> group9 = grade => XLBJDUtils.GetBJDYZZ9("TQ5", "YJV", grade, "米", "米", "4*10", "GB", "T-Q5-NONE")["TQ5C"];
                // The grade's higher voltage in volts picks the tier: 750 V stays 750 (tier 1), 1
                // kV becomes 1000 (tier 2) and 15 kV becomes 15000 (tier 3). An unknown grade
                // gives 0.
                Assert.Equal(1, group9("TQ5-750V"));
                Assert.Equal(2, group9("TQ5-1kV"));
                Assert.Equal(3, group9("TQ5-15kV"));
                Assert.Equal(0, group9("TQ5-UNKNOWN"));
            }
            finally
            {
                // The grades are removed in finally so they leave the table even when an assertion
                // fails.
                WebPage.Sql("delete from XLDYDJB where XLDYDJB_DYDJID like 'TQ5-%'");
            }
        }

        [Fact]
        public void AnAmountFactorFollowsTheLineUnit()
        {
            Factors();
            Func<string, double> group4 = unit => XLBJDUtils.GetBJDYZZ4("TQ5", "VV", unit, "米", "3*2.5", "GB", "0.6/1kV", "T-Q5-NONE")["TQ5D"];
            // The stored 2 holds per 米. 百米 multiplies it by 100 and 千米 by 1000, while 吨 leaves it
            // at 2.
            Assert.Equal(2, group4("米"));
            Assert.Equal(200, group4("百米"));
            Assert.Equal(2000, group4("千米"));
            Assert.Equal(2, group4("吨"));
        }

        [Fact]
        public void TheCategoryListsItsFactorsGroupsAndSteps()
        {
            Factors();
            Dictionary<string, string> lists = XLBJDUtils.GetBJDYZ("TQ5");
            Assert.Equal("TQ5A|批量,TQ5B|未设,TQ5C|电压,TQ5D|包装", lists["BJDYZ"]);
            // Each group appears once, in the factors' order, with commas around the list, so TQ5A
            // and TQ5B share one 3.
            Assert.Equal(",3,9,4,", lists["TJYSList"]);
            // Only TQ5A has a work-point list, and its commas come back as ';'.
            Assert.Equal("TQ5A|0010;0020", lists["YZWPIDList"]);
            // ReadOnlyYZ comes from ZDBZ = Y and XSJEYZ from XSJEBZ = Y in the category's factor
            // rows.
            Assert.Equal("TQ5C|电压", lists["ReadOnlyYZ"]);
            Assert.Equal("TQ5D|包装", lists["XSJEYZ"]);
            // With no factor of its kind, BZPFYZ is "|". An unknown category gives an empty
            // TJYSList with no commas at all.
            Assert.Equal("|", lists["BZPFYZ"]);
            Assert.Equal("", XLBJDUtils.GetBJDYZ("TQ5-NONE")["TJYSList"]);
        }
    }
}
