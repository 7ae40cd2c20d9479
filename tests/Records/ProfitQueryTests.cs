/*
 * Checks the profit query dialog: its five summary types, the refusal of an empty one, and that OK
 * clicks the list's OwnerButton and keeps the choices for the next opening.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests.Records
{
    public class ProfitQueryTests
    {
        private const string Query = "Records/XLBJD_BJLRQuery.aspx?OwnerButton=btnRefresh";

        private static bool Checked(WebPage page, string id)
        {
            return Regex.Match(page.Html, "<input[^>]*id=\"[^\"]*_" + id + "\"[^>]*>").Value.Contains("checked=");
        }

        [Fact]
        public void SummaryTypeIsRequiredAndOkKeepsTheConditions()
        {
            WebPage page = WebPage.Open(Query);
            Assert.Equal(new[] { "产品目录", "产品用途", "产品用途+铜铝产品", "非外购品按产品目录汇总+外购品合并汇总", "包号+产品目录" },
                Regex.Matches(page.Html, "<option[^>]*value=\"[1-5]\">([^<]*)</option>").Cast<Match>().Select(m => m.Groups[1].Value));

            WebPage none = page.Click("btnOK", new Dictionary<string, string> { [page.Name("cbxHZFS")] = "" });
            Assert.Equal(new[] { "汇总方式不允许为空！" }, none.Messages);
            // A refused OK writes no script toward window.opener.
            Assert.DoesNotContain("window.opener", none.Html);

            WebPage ok = page.Click("btnOK", new Dictionary<string, string> { [page.Name("cbxHZFS")] = "5", [page.Name("chkXSMX")] = "on", [page.Name("chkXSWCXJ")] = "on" });
            Assert.Empty(ok.Messages);
            Assert.Contains("getElementById(\"btnRefresh\")", ok.Html);

            WebPage again = page.Get("XLBJD_BJLRQuery.aspx");
            Assert.Equal("5", again.Fields[again.Name("cbxHZFS")]);
            Assert.True(Checked(again, "chkXSMX"));
            // chkXSXJ was not posted, so it comes back unticked. The choices are kept even when
            // the dialog is reopened without OwnerButton.
            Assert.False(Checked(again, "chkXSXJ"));
            Assert.True(Checked(again, "chkXSWCXJ"));
        }
    }
}
