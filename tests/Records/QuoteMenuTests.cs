/*
 * Drives the quotation page's quote menu over HTTP and checks the database rows each item leaves
 * behind. It also calls the recalculation library in process. Each test seeds a quotation under
 * its own id through Quotation, opens the page in a new session and posts menu items through Menu.
 * Where the page asks for confirmation, Answer posts the same item again, and Dialog reads the URL
 * a response would open. Line and Total read results through WebPage.Sql, and Num parses them. The
 * last four tests build category TQ9 with Category, seed lines with Lines and call Recalculate,
 * reading the error text it returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using BraraRia.N_MISPRO.Data;
using BraraRia.Records;
using Newtonsoft.Json;
using Xunit;

namespace Web.Tests.Records
{
    /// <summary>The quote menu of the quotation page, and the recalculation its items end in.</summary>
    public class QuoteMenuTests
    {
        /// <summary>
        /// Resolved against WebPage.Host; tests open it with a quotation id, or with
        /// ControlState=Insert for a new quotation.
        /// </summary>
        private const string Page = "Records/XLBJDInfo.aspx";

        public QuoteMenuTests()
        {
            // xUnit builds a new instance for each test, so ERP_CONNECTION is set to the same
            // database WebPage.Sql uses before every test, including the ones that go through
            // Recalculate.
            Environment.SetEnvironmentVariable("ERP_CONNECTION", WebPage.Connection);
        }

        /// <summary>
        /// A quotation of category XS03 (管理费 BJ03, 运费 BJ07, 标准评分 BJ08, 产品评分 BJ09) in
        /// Xuanwu with two unlocked lines: YJV 100 m at 80 and VV 50 m at 12, 管理费 2.5 on both.
        /// </summary>
        private static void Quotation(string id, string category = "XS03")
        {
            // Clears any rows left under this id so a test can be rerun; every table's key column
            // is the table name plus _BJDID, and the header table XLXSBJD is deleted last, after
            // its detail tables.
            foreach (string table in new[] { "XLXSBJDYZZ0", "XLXSBJDMX", "XLXSBJDYZZC", "XLXSBJDZQZB", "XLXSBJD" })
                WebPage.Sql("delete from " + table + " where " + table + "_BJDID = @p0", id);
            // One header row whose category comes from the parameter; its region column is the one
            // the freight test overwrites and then nulls.
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_JZBJHS, XLXSBJD_XZQHID, XLXSBJD_XMMC, XLXSBJD_WFID, XLXSBJD_WPID) "
                + "values (@p0, '2026-12-01', @p1, 'Y', '320102', '某变电站', 'XLXSBJ_BJD', '0020')", id, category);
            // The seeded prices already agree with the factors: 80 × 1.025 = 82 and 82 × 100 =
            // 8200; 12 × 1.025 = 12.3 and 12.3 × 50 = 615. Both lines are unlocked (BJSDBZ N) and
            // have zero adjustment columns.
            WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_DYDJID, XLXSBJDMX_JLDW, "
                + "XLXSBJDMX_BJSL, XLXSBJDMX_JGBBJ, XLXSBJDMX_TZQCPBJ, XLXSBJDMX_TZCPBJ, XLXSBJDMX_CPBJ, XLXSBJDMX_TZQBJJE, XLXSBJDMX_TZBJJE, XLXSBJDMX_BJJE, XLXSBJDMX_BJSDBZ) values "
                + "(@p0, 1, 1, 'YJV', '4*10', '0.6/1kV', '米', 100, 80, 82, 0, 82, 8200, 0, 8200, 'N'), "
                + "(@p0, 2, 2, 'VV', '3*2.5', '0.6/1kV', '米', 50, 12, 12.3, 0, 12.3, 615, 0, 615, 'N')", id);
            // One factor row per line, keyed by BJDID and XH; only YZZ03 is set here.
            WebPage.Sql("insert into XLXSBJDYZZ0 (XLXSBJDYZZ0_BJDID, XLXSBJDYZZ0_XH, XLXSBJDYZZ0_YZZ03) values (@p0, 1, 2.5), (@p0, 2, 2.5)", id);
        }

        /// <summary>
        /// Reads one column of one line, joined to that line's factor row on the same XH so YZZ0
        /// columns can be read too; Single fails the test unless exactly one row comes back.
        /// </summary>
        private static string Line(string id, int xh, string column)
        {
            return WebPage.Sql("select " + column + " from XLXSBJDMX left join XLXSBJDYZZ0 on XLXSBJDYZZ0_BJDID = XLXSBJDMX_BJDID and XLXSBJDYZZ0_XH = XLXSBJDMX_XH "
                + "where XLXSBJDMX_BJDID = @p0 and XLXSBJDMX_XH = @p1", id, xh).Single();
        }

        /// <summary>
        /// WebPage.Sql returns values as invariant strings, so they are parsed invariantly; a null
        /// value, as from an unjoined factor row, makes decimal.Parse throw.
        /// </summary>
        private static decimal Num(string value)
        {
            return decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The header's total amount as the recalculation left it.
        /// </summary>
        private static string Total(string id)
        {
            return WebPage.Sql("select XLXSBJD_ZJE from XLXSBJD where XLXSBJD_BJDID = @p0", id).Single();
        }

        /// <summary>
        /// Picks a menu item: the postback target is the full form name of QuoteButton, the item
        /// key is the event argument, and this page's fields are posted with any changes.
        /// </summary>
        private static WebPage Menu(WebPage page, string key, Dictionary<string, string> changes = null)
        {
            return page.PostBack(page.Name("QuoteButton"), key, changes);
        }

        /// <summary>Answers the question the page asks with Y or N: the same item posted again.</summary>
        private static WebPage Answer(WebPage asked, string key, string answer)
        {
            // Only a page that carries __gtConfirm can be answered, so an item that should have
            // asked but ran at once fails here.
            Assert.Contains("__gtConfirm", asked.Html);
            // The answer is sent as __gtConfirm = IsQD=Y or IsQD=N, posted from the asking page's
            // form with the same key.
            return Menu(asked, key, new Dictionary<string, string> { ["__gtConfirm"] = "IsQD=" + answer });
        }

        /// <summary>The page and parameters of the dialog a response opens.</summary>
        internal static Tuple<string, NameValueCollection> Dialog(WebPage page)
        {
            // Captures the first argument of the first gtOpenDialog call as a double-quoted
            // literal, stepping over backslash escapes so an escaped quote does not end it.
            Match m = Regex.Match(page.Html, "gtOpenDialog\\((\"(?:[^\"\\\\]|\\\\.)*\")");
            Assert.True(m.Success, "no dialog opened");
            // Reading the literal as a JSON string undoes its escapes, giving the plain URL.
            string url = JsonConvert.DeserializeObject<string>(m.Groups[1].Value);
            int q = url.IndexOf('?');
            // Splits at the first '?'; a URL without one yields an empty collection.
            // ParseQueryString decodes the values, and a missing key reads as null.
            return Tuple.Create(q < 0 ? url : url.Substring(0, q), HttpUtility.ParseQueryString(q < 0 ? "" : url.Substring(q + 1)));
        }

        [Fact]
        public void ClearingAFactorColumnRecalculatesTheLinesAndTheTotal()
        {
            Quotation("T-Q9-CL");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-CL");
            // Clearing 管理费 through key CLBJ03 only asks at first; nothing changes until the
            // answer.
            WebPage asked = Menu(page, "CLBJ03");
            Assert.Contains("即将清空当前记录所有明细的【管理费(%)】是否继续？", asked.Html);
            Assert.Empty(Answer(asked, "CLBJ03", "N").Messages);
            Assert.Equal(2.5m, Num(Line("T-Q9-CL", 1, "XLXSBJDYZZ0_YZZ03")));

            // A fresh post from the original page, answered Y, runs the clear and the
            // recalculation.
            WebPage done = Answer(Menu(page, "CLBJ03"), "CLBJ03", "Y");
            Assert.Contains("更新完成！", done.Messages);
            // Without 管理费 the lines are back at their price-list prices: 80 × 100 and 12 × 50.
            Assert.Equal(0m, Num(Line("T-Q9-CL", 1, "XLXSBJDYZZ0_YZZ03")));
            Assert.Equal(80.00m, Num(Line("T-Q9-CL", 1, "XLXSBJDMX_CPBJ")));
            Assert.Equal(8000.00m, Num(Line("T-Q9-CL", 1, "XLXSBJDMX_BJJE")));
            Assert.Equal(600.00m, Num(Line("T-Q9-CL", 2, "XLXSBJDMX_BJJE")));
            Assert.Equal(8600.00m, Num(Total("T-Q9-CL")));
            // The page's total box shows the amount without decimals.
            Assert.Equal("8600", done.Value("TotalAmountBox"));
        }

        [Fact]
        public void ResettingAndScoringAndFreightItemsTakeTheirFactorsValues()
        {
            Quotation("T-Q9-CZ");
            // Zeroes 管理费 on both lines first, so the reset can be seen restoring it to 2.5.
            WebPage.Sql("update XLXSBJDYZZ0 set XLXSBJDYZZ0_YZZ03 = 0 where XLXSBJDYZZ0_BJDID = 'T-Q9-CZ'");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-CZ");
            // The key carries the factor id and its name between bars, and the question quotes
            // that name.
            WebPage asked = Menu(page, "CZ|BJ03|管理费|");
            Assert.Contains("即将重置当前记录所有明细的【管理费】,是否继续？", asked.Html);
            WebPage reset = Answer(asked, "CZ|BJ03|管理费|", "Y");
            Assert.Contains("更新完成！", reset.Messages);
            // 管理费 2.5 % again: 80 × 1.025 = 82; with rate type 1 the price-list rate is 200 / 8200.
            Assert.Equal(2.5m, Num(Line("T-Q9-CZ", 1, "XLXSBJDYZZ0_YZZ03")));
            Assert.Equal(82.00m, Num(Line("T-Q9-CZ", 1, "XLXSBJDMX_CPBJ")));
            // 0.02439 is rounded to two places as a percentage; JGBBJJCE holds the 200 difference
            // as an amount.
            Assert.Equal(2.44m, Num(Line("T-Q9-CZ", 1, "XLXSBJDMX_JGBBJJCL")));
            Assert.Equal(200.00m, Num(Line("T-Q9-CZ", 1, "XLXSBJDMX_JGBBJJCE")));
            Assert.Equal(8815.00m, Num(Total("T-Q9-CZ")));

            // The standard score (YJV 2, other models 1), the product score (1.5 % off) and the freight
            // of Xuanwu (3 %), whose rule asks no dialog; each adds its factor to the price.
            Assert.Contains("将更新标准评分，是否继续？", Menu(reset, "BJBZPFYZID").Html);
            // Each item is posted twice from the same reset page, once to see the question and
            // once for Answer; posting never alters the page it is posted from, so reuse is
            // possible.
            Assert.Contains("更新完成！", Answer(Menu(reset, "BJBZPFYZID"), "BJBZPFYZID", "Y").Messages);
            Assert.Contains("更新完成！", Answer(Menu(reset, "BJCPWJPFYZID"), "BJCPWJPFYZID", "Y").Messages);
            Assert.Contains("将更新运费，是否继续？", Menu(reset, "BJ07").Html);
            Assert.Contains("更新完成！", Answer(Menu(reset, "BJ07"), "BJ07", "Y").Messages);
            // YZZ03, 07, 08 and 09 hold 管理费, 运费, 标准评分 and 产品评分 in that order, compared as the
            // strings the database returns.
            Assert.Equal(new[] { "2.5", "3", "2", "1.5" }, new[] { "03", "07", "08", "09" }.Select(n => Line("T-Q9-CZ", 1, "XLXSBJDYZZ0_YZZ" + n)));
            Assert.Equal(1m, Num(Line("T-Q9-CZ", 2, "XLXSBJDYZZ0_YZZ08")));
            // 80 × 1.025 × 1.03 × 1.02 ÷ 0.985
            Assert.Equal(87.46m, Num(Line("T-Q9-CZ", 1, "XLXSBJDMX_CPBJ")));
        }

        [Fact]
        public void ScoringItemsRunOnACategoryWithoutTheirFactor()
        {
            // Category XS01 replaces XS03, and the scoring item still completes with the usual
            // message.
            Quotation("T-Q9-XS", "XS01");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-XS");
            Assert.Contains("更新完成！", Answer(Menu(page, "BJBZPFYZID"), "BJBZPFYZID", "Y").Messages);
        }

        [Fact]
        public void LockingLinesKeepsThemOutOfTheRecalculationUntilUnlocked()
        {
            Quotation("T-Q9-SD");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-SD");
            WebPage locked = Menu(page, "BJSD-SD", new Dictionary<string, string> { [page.Name("detailGrid") + "$chk"] = "0" });
            Assert.Contains("已将勾选明细报价锁定标记更新为锁定！", locked.Messages);
            Assert.Equal(new[] { "Y", "N" }, new[] { 1, 2 }.Select(xh => Line("T-Q9-SD", xh, "XLXSBJDMX_BJSDBZ")));

            Answer(Menu(locked, "CLBJ03"), "CLBJ03", "Y");
            Assert.Equal(82m, Num(Line("T-Q9-SD", 1, "XLXSBJDMX_CPBJ")));
            Assert.Equal(12.00m, Num(Line("T-Q9-SD", 2, "XLXSBJDMX_CPBJ")));
            // The total still counts the locked line: 8200 + 12 × 50 = 8800.
            Assert.Equal(8800.00m, Num(Total("T-Q9-SD")));

            // BJSD-JS with nothing checked unlocks every line without asking.
            WebPage unlocked = Menu(locked, "BJSD-JS");
            Assert.Contains("已将整单明细报价锁定标记更新为未锁定！", unlocked.Messages);
            Assert.Equal(new[] { "N", "N" }, new[] { 1, 2 }.Select(xh => Line("T-Q9-SD", xh, "XLXSBJDMX_BJSDBZ")));
        }

        [Fact]
        public void TheIntendedPriceBecomesThePriceOfTheLinesThatHaveOne()
        {
            Quotation("T-Q9-YX");
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_YXJG = case XLXSBJDMX_XH when 1 then 90 else 0 end where XLXSBJDMX_BJDID = 'T-Q9-YX'");
            WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-YX");
            WebPage asked = Menu(page, "YXJBJ");
            Assert.Contains("将按意向价更新报价，是否继续？", asked.Html);
            WebPage done = Answer(asked, "YXJBJ", "Y");
            // This item succeeds without any alert.
            Assert.Empty(done.Messages);
            // 90 over 82 before adjustment is 9.756…%; 9000 over the list's 8000 is 11.11 %.
            Assert.Equal(90m, Num(Line("T-Q9-YX", 1, "XLXSBJDMX_CPBJ")));
            // (90 − 82) ÷ 82 × 100; only the leading digits are compared.
            Assert.StartsWith("9.756097560975", Line("T-Q9-YX", 1, "XLXSBJDMX_TZCPBJ"));
            Assert.Equal(9000.00m, Num(Line("T-Q9-YX", 1, "XLXSBJDMX_BJJE")));
            // (9000 − 8000) ÷ 9000 = 0.1111.
            Assert.Equal(11.11m, Num(Line("T-Q9-YX", 1, "XLXSBJDMX_JGBBJJCL")));
            // BJTJCZ records which operation last set the line's price.
            Assert.Equal("YXJGBJ", Line("T-Q9-YX", 1, "XLXSBJDMX_BJTJCZ"));
            Assert.Equal(12.3m, Num(Line("T-Q9-YX", 2, "XLXSBJDMX_CPBJ")));
            Assert.Equal(9615.00m, Num(Total("T-Q9-YX")));
        }

        [Fact]
        public void LinesEnteredOnThePageTakeTheIntendedPrice()
        {
            WebPage page = WebPage.Open(Page + "?ControlState=Insert");
            // Saves a new header with a customer, category XS01 and a province, then takes the id
            // the page generated from txtBJDID.
            string id = page.Click("btnSave", page.Set("txtKH", "意向价客户", "categoryCombo", "XS01", "customerProvinceCombo", "320000")).Value("txtBJDID");
            WebPage editing = WebPage.Open(Page + "?XLXSBJD_BJDID=" + id).Click("btnEdit");
            string grid = editing.Name("detailGrid");
            // Two Insert postbacks on the grid add two empty rows before their cells are filled.
            WebPage inserted = editing.PostBack(grid, "Insert").PostBack(grid, "Insert");
            var changes = new Dictionary<string, string>();
            // model, spec, voltage, quantity, list price and product price of each line
            int[] columns = { 3, 4, 7, 10, 11, 22 };
            string[][] lines = { new[] { "YJV", "4*10", "0.6/1kV", "500", "80", "80" }, new[] { "KVV", "3*2.5", "450/750V", "1000", "12", "12" } };
            for (int r = 0; r < 2; r++)
                for (int i = 0; i < columns.Length; i++)
                    changes[grid + "$r" + r + "c" + columns[i]] = lines[r][i];
            Assert.Contains("保存成功！", inserted.Click("btnSave", changes).Messages);
            // Intended prices of 90 and 13 are written straight into the saved lines.
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_YXJG = case XLXSBJDMX_XH when 1 then 90 else 13 end where XLXSBJDMX_BJDID = @p0", id);

            Answer(Menu(WebPage.Open(Page + "?XLXSBJD_BJDID=" + id), "YXJBJ"), "YXJBJ", "Y");
            // 500 × 90 = 45000, and (45000 − 500 × 80) ÷ 45000 = 11.11 %.
            Assert.Equal(new[] { 90m, 45000.00m, 11.11m }, new[] { "CPBJ", "BJJE", "JGBBJJCL" }.Select(c => Num(Line(id, 1, "XLXSBJDMX_" + c))));
            // 1000 × 13 = 13000 for the second line.
            Assert.Equal(new[] { 13m, 13000.00m }, new[] { "CPBJ", "BJJE" }.Select(c => Num(Line(id, 2, "XLXSBJDMX_" + c))));
        }

        [Fact]
        public void RoundingMakesEachLinesAmountWholeYuan()
        {
            Quotation("T-Q9-QZ");
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_BJSL = 33.3 where XLXSBJDMX_BJDID = 'T-Q9-QZ'");
            // Item 0 rounds at once, with no question.
            WebPage done = Menu(WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-QZ"), "0");
            Assert.Contains("取整完成！", done.Messages);
            // 33.3 × 82 = 2730.60 and 33.3 × 12.30 = 409.59
            Assert.Equal(0.40m, Num(Line("T-Q9-QZ", 1, "XLXSBJDMX_TZBJJE")));
            Assert.Equal(2731.00m, Num(Line("T-Q9-QZ", 1, "XLXSBJDMX_BJJE")));
            // 409.59 rounds up to 410, and 2731 + 410 = 3141.
            Assert.Equal(410.00m, Num(Line("T-Q9-QZ", 2, "XLXSBJDMX_BJJE")));
            Assert.Equal(3141.00m, Num(Total("T-Q9-QZ")));
        }

        [Fact]
        public void DialogItemsOpenTheirPagesWithTheQuotationsParameters()
        {
            Quotation("T-Q9-DK");
            // Removes any leftover rows of factor id T-Q9 before seeding one for price table
            // BJD01.
            WebPage.Sql("delete from XLXSBJDYZZC where XLXSBJDYZZC_YZID = 'T-Q9'");
            WebPage.Sql("insert into XLXSBJDYZZC (XLXSBJDYZZC_JGBID, XLXSBJDYZZC_YZID, XLXSBJDYZZC_CPMLID, XLXSBJDYZZC_ZXJMXX, XLXSBJDYZZC_ZXJMSX, XLXSBJDYZZC_CPMLYZZ) "
                + "values ('BJD01', 'T-Q9', '01', 0, 10, 1.5)");
            // The finally block deletes the T-Q9 rows again even when an assertion fails.
            try
            {
                WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-DK");
                string id = "BJDID=T-Q9-DK";
                // Each key maps to the page it must open, followed by name=value parameters that
                // must appear; parameters not listed are not checked.
                var expected = new Dictionary<string, string[]>
                {
                    ["ZJBL|BJ03"] = new[] { "../Components/N_XLBJPZ/BJDZQWHInfo.aspx", id, "YZID=BJ03", "CallAction=PageClear" },
                    ["BJBZPFYZIDCK"] = new[] { "../Components/N_XLXSBJ/BJCPBZFSCDList.aspx", id, "UMID=100860124", "BJDXHList=" },
                    ["BJD_BJ03"] = new[] { "../Components/N_XLXSBJ/TZYZBJCList.aspx", id, "JGBID=BJD01", "PLSZAll=Y", "sBJFLID=XS03", "UMID=100860072" },
                    ["BJPLTJ"] = new[] { "XLBJD_PLTJList.aspx", id, "BJFLID=XS03", "XMMC=某变电站", "Title=批量调价" },
                    ["JGBBJTZ"] = new[] { "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", id, "TZBZ=JGBBJTZ", "JGBBJXSWS=2" },
                    ["BJSF"] = new[] { "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", "TZBZ=BJSF", "PLSZAll=Y" },
                    ["LJJCLLX"] = new[] { "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", "TZBZ=LJJCLLX", "BJFLID=XS03" },
                    ["PFJE"] = new[] { "../Components/N_XLXSBJ/BJPF_FDList.aspx", id, "BJFLID=XS03", "YZID=", "UMID=100860080" },
                    ["JMBGS"] = new[] { "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", "JMBGS=Y", "YZID=BJ10", "YZMC=截面比公式" },
                    ["BJ03"] = new[] { "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", id, "YZID=BJ03", "DefYZZ=2.5", "MaxYZZ=10", "YZMC=管理费" },
                    ["BJ08"] = new[] { "../Components/N_XLXSBJ/BJPF_FDList.aspx", id, "YZID=BJ08", "YZMC=标准评分" },
                    ["100860080"] = new[] { "../Components/N_XLXSBJ/BJPF_FDList.aspx", id, "BJFLID=XS03", "UMID=100860080" },
                };
                foreach (var item in expected)
                {
                    var dialog = Dialog(Menu(page, item.Key));
                    Assert.Equal(item.Value[0], dialog.Item1);
                    foreach (string parameter in item.Value.Skip(1))
                        Assert.Equal(parameter, parameter.Split('=')[0] + "=" + dialog.Item2[parameter.Split('=')[0]]);
                }
                // the cross factors open on the quotation's copy of the price table's rows
                Assert.Equal(new[] { "1.5" }, WebPage.Sql("select XLXSBJDYZZC_CPMLYZZ from XLXSBJDYZZC where XLXSBJDYZZC_BJDID = 'T-Q9-DK'"));
                // checked lines are passed on; the period shares open for editing once the quotation has some
                WebPage.Sql("insert into XLXSBJDZQZB (XLXSBJDZQZB_BJDID) values ('T-Q9-DK')");
                // CallAction turns from PageClear, expected above, to PageInfoEdit.
                Assert.Equal("PageInfoEdit", Dialog(Menu(page, "ZJBL|BJ03")).Item2["CallAction"]);
                var check = new Dictionary<string, string> { [page.Name("detailGrid") + "$chk"] = "1" };
                // Row 1 of the grid is checked, so that line's XH 2 is passed.
                Assert.Equal("2", Dialog(Menu(page, "BJBZPFYZIDCK", check)).Item2["BJDXHList"]);
                // With a checked line, BJSL sends PLSZAll=N instead of Y.
                Assert.Equal("N", Dialog(Menu(page, "BJSL", check)).Item2["PLSZAll"]);
                Assert.Equal("2", Dialog(Menu(page, "100860080", check)).Item2["BJDXHList"]);
            }
            finally
            {
                WebPage.Sql("delete from XLXSBJDYZZC where XLXSBJDYZZC_YZID = 'T-Q9'");
            }
        }

        [Fact]
        public void AFreightFactorOpensThePageItsRegionsRuleNames()
        {
            Quotation("T-Q9-YF");
            // Moves the quotation to region T-Q9R, which has no freight rule once the next delete
            // has run.
            WebPage.Sql("update XLXSBJD set XLXSBJD_XZQHID = 'T-Q9R' where XLXSBJD_BJDID = 'T-Q9-YF'");
            WebPage.Sql("delete from XLXSBJDQYFZB where XLXSBJDQYFZB_XZQHID = 'T-Q9R'");
            try
            {
                WebPage page = WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-YF");
                // Without a rule for the region, BJ07 stops with a message instead of opening a
                // dialog.
                Assert.Contains("项目所在地【】尚未设置计算运费的规则！", Menu(page, "BJ07").Messages);
                WebPage.Sql("insert into XLXSBJDQYFZB (XLXSBJDQYFZB_XZQHID, XLXSBJDQYFZB_YFJSFS) values ('T-Q9R', '1')");
                // Each freight calculation code in YFJSFS is paired with the page its dialog must
                // open; the same rule row is updated in turn.
                foreach (var rule in new[] { new[] { "1", "BJYF_YJYZTJInfo.aspx" }, new[] { "2", "BJYF_JEBLTJInfo.aspx" },
                    new[] { "3", "../Components/N_XLXSBJ/BJYF_YZYJTJInfo.aspx" }, new[] { "34", "BJYF_YZYJList.aspx" } })
                {
                    WebPage.Sql("update XLXSBJDQYFZB set XLXSBJDQYFZB_YFJSFS = @p0 where XLXSBJDQYFZB_XZQHID = 'T-Q9R'", rule[0]);
                    var dialog = Dialog(Menu(page, "BJ07"));
                    Assert.Equal(rule[1], dialog.Item1);
                    Assert.Equal("BJ07", dialog.Item2["YZID"]);
                    Assert.Equal("运费", dialog.Item2["YZMC"]);
                }
                // With no region at all, the item asks for one first; the page is reopened so it
                // reads the nulled region.
                WebPage.Sql("update XLXSBJD set XLXSBJD_XZQHID = null where XLXSBJD_BJDID = 'T-Q9-YF'");
                Assert.Contains("请先指定项目所在地！", Menu(WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-YF"), "BJ07").Messages);
            }
            finally
            {
                WebPage.Sql("delete from XLXSBJDQYFZB where XLXSBJDQYFZB_XZQHID = 'T-Q9R'");
            }
        }

        /// <summary>Category TQ9 with 运费 (BJ01, an amount), 加点 (BJ02, ×(1+v%)) and 批量优惠 (BJ04, ÷(1−v%)).</summary>
        private static void Category(string rateTypes, string formula = null)
        {
            // The category's factor rows are removed before the category itself.
            WebPage.Sql("delete from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID = 'TQ9'");
            WebPage.Sql("delete from XLXSBJFL where XLXSBJFL_BJFLID = 'TQ9'");
            // The first character of rateTypes is stored as BJJCLLX and the rest as LJJCLLX, so
            // "23" gives 2 and 3; a null formula is stored as a database null.
            WebPage.Sql("insert into XLXSBJFL (XLXSBJFL_BJFLID, XLXSBJFL_BJFLMC, XLXSBJFL_MXBH, XLXSBJFL_BJDHQLY, XLXSBJFL_BJJCLLX, XLXSBJFL_LJJCLLX, XLXSBJFL_CPBJMRXSWS, XLXSBJFL_CJGS) "
                + "values ('TQ9', '测试', 'BJD', '1', @p0, @p1, 2, @p2)", rateTypes.Substring(0, 1), rateTypes.Substring(1), (object)formula ?? DBNull.Value);
            // Inserted as BJ04, BJ01, BJ02, so a result computed in BJ01, BJ02, BJ04 order shows
            // the order does not come from insertion.
            WebPage.Sql("insert into XLXSBJFLYZ (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID) values ('TQ9', 'BJ04'), ('TQ9', 'BJ01'), ('TQ9', 'BJ02')");
        }

        /// <summary>Quotation T-Q9-R: line 1 at 100 with 运费 5, 加点 10, 批量优惠 4 and 10 % adjustment; line 2 locked.</summary>
        private static void Lines()
        {
            Quotation("T-Q9-R", "TQ9");
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_JGBBJ = 100, XLXSBJDMX_BJSL = 3, XLXSBJDMX_TZCPBJ = 10, XLXSBJDMX_TZBJJE = 0.5, XLXSBJDMX_CLCB = 90 "
                + "where XLXSBJDMX_BJDID = 'T-Q9-R' and XLXSBJDMX_XH = 1");
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_BJSDBZ = 'Y' where XLXSBJDMX_BJDID = 'T-Q9-R' and XLXSBJDMX_XH = 2");
            WebPage.Sql("update XLXSBJDYZZ0 set XLXSBJDYZZ0_YZZ01 = 5, XLXSBJDYZZ0_YZZ02 = 10, XLXSBJDYZZ0_YZZ04 = 4 where XLXSBJDYZZ0_BJDID = 'T-Q9-R'");
        }

        /// <summary>
        /// Runs the recalculation in process for T-Q9-R under the operator 管理员, which ends up in
        /// WHR; errors come back as text through the ref argument, and the passing tests expect an
        /// empty string.
        /// </summary>
        private static string Recalculate()
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            string error = "";
            XLBJDCalcUtils.CalcAfterBJDYZZChange(db, new QueryBuilder(db), "T-Q9-R", 1, "", false, false, false, "", DateTime.MinValue, "", "", "0001", "管理员", ref error);
            return error;
        }

        [Fact]
        public void TheCategorysFactorsApplyInFactorOrderAndTheAdjustmentAfterThem()
        {
            // Both rate types are 1, so both rates measure against the quoted amount.
            Category("11");
            Lines();
            Assert.Equal("", Recalculate());
            // ((100 + 5) × 1.10) ÷ 0.96 = 120.3125; × 1.10 = 132.34; × 3 + 0.5
            Assert.Equal(120.31250m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_TZQCPBJ")));
            Assert.Equal(132.34m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CPBJ")));
            Assert.Equal(397.02m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_TZQBJJE")));
            Assert.Equal(397.52m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_BJJE")));
            // rate type 1 against the amount: (397.52 − 300) ÷ 397.52, (397.52 − 270) ÷ 397.52
            Assert.Equal(24.53m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_JGBBJJCL")));
            Assert.Equal(97.52m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_JGBBJJCE")));
            // (397.52 − 270) ÷ 397.52 = 0.3208, with 270 = the cost of 90 × 3.
            Assert.Equal(32.08m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CLCBJCL")));
            Assert.Equal("管理员", Line("T-Q9-R", 1, "XLXSBJDMX_WHR"));
            // the locked line keeps its values, yet counts in the total
            Assert.Equal(12.3m, Num(Line("T-Q9-R", 2, "XLXSBJDMX_CPBJ")));
            Assert.Equal(1012.52m, Num(Total("T-Q9-R")));
        }

        [Fact]
        public void RateTypesMeasureAgainstTheListAmountOrTheCost()
        {
            // Rate type 2 for the list rate and 3 for the material rate.
            Category("23");
            Lines();
            // Sets a cost of 100 per unit in BJDHQCLCB and an unlocked material rate of 7 that the
            // recalculation must replace.
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_BJDHQCLCB = 100, XLXSBJDMX_CLCBJCL = 7, XLXSBJDMX_CLCBJCLSDBZ = 'N' where XLXSBJDMX_BJDID = 'T-Q9-R'");
            Assert.Equal("", Recalculate());
            // type 2 against the list's 300, sign reversed; material type 3 against the cost of 300
            Assert.Equal(-32.51m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_JGBBJJCL")));
            Assert.Equal(-97.52m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_JGBBJJCE")));
            // (397.52 − 300) ÷ 300, with 300 = 100 × 3.
            Assert.Equal(32.51m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CLCBJCL")));
            // a locked material rate stays
            WebPage.Sql("update XLXSBJDMX set XLXSBJDMX_CLCBJCL = 7, XLXSBJDMX_CLCBJCLSDBZ = 'Y' where XLXSBJDMX_BJDID = 'T-Q9-R'");
            Assert.Equal("", Recalculate());
            Assert.Equal(7m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CLCBJCL")));
        }

        [Fact]
        public void TheFactoryPriceFollowsTheCategorysFormula()
        {
            // The formula names the list price as JGBBJ and the factor as BJ02.
            Category("11", "JGBBJ × (1 + BJ02 / 100)");
            Lines();
            Assert.Equal("", Recalculate());
            // 100 × (1 + 10 ÷ 100) = 110.
            Assert.Equal(110.00000m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CJ")));
            // The view V_XSBJJSJGB has no row for this quotation after this path.
            Assert.Equal(new string[0], WebPage.Sql("select 1 from V_XSBJJSJGB where V_XSBJJSJGB_BJDID = 'T-Q9-R'"));
        }

        [Fact]
        public void AFormulasNumbersStayAsWrittenAndItsErrorIsReported()
        {
            Category("11", "JGBBJ + 1000 × BJ02 / 100.00");
            Lines();
            Assert.Equal("", Recalculate());
            // 100 + 1000 × 10 ÷ 100.00 = 200.
            Assert.Equal(200m, Num(Line("T-Q9-R", 1, "XLXSBJDMX_CJ")));
            Category("11", "JGBBJ × (1 + BJ02 / 100");
            // The unclosed parenthesis makes the formula fail; the recalculation returns an error
            // naming the formula instead of throwing.
            Assert.StartsWith("重算报价单出错：工价公式【JGBBJ × (1 + BJ02 / 100】计算出错：", Recalculate());
        }
    }
}
