/*
 * Checks that the default-voltage rule list is sorted by model and then by range start, whatever
 * the insert order, and shows twenty rows a page.
 */
using System.Linq;
using Xunit;

namespace Web.Tests.CableSpecImport
{
    public class DefaultVoltageListTests
    {
        private const string List = "CableSpecImport/XLBJD_WBBJDMX_MRDYWHList.aspx";

        [Fact]
        public void ListShowsStoredRulesInKeyOrderAndPages()
        {
            WebPage.Sql("delete from MRDYWH");
            // Rows go in from i = 24 down. Odd i gives 12 KVV rules and even i gives 13 YJV rules,
            // so KVV fills rows 0 to 11, YJV 0–5 is row 12, and page 2 holds the last 5 YJV rules.
            for (int i = 24; i >= 0; i--)
                WebPage.Sql("insert into MRDYWH values (@p0, @p1, @p2, '0.6/1kV')", i % 2 == 0 ? "YJV" : "KVV", i * 10m, i * 10m + 5);

            WebPage page = WebPage.Open(List);
            var rows = page.Rows("grdGrid");
            Assert.Equal(20, rows.Count);
            Assert.Equal(new[] { "KVV", "10", "15", "0.6/1kV" }, rows[0]);
            Assert.Equal(new[] { "KVV", "30", "35", "0.6/1kV" }, rows[1]);
            Assert.Equal(new[] { "YJV", "0", "5", "0.6/1kV" }, rows[12]);

            var second = page.PostBack(page.Name("grdGrid"), "Page$2").Rows("grdGrid");
            Assert.Equal(5, second.Count);
            Assert.Equal(new[] { "YJV", "240", "245", "0.6/1kV" }, second.Last());
        }
    }
}
