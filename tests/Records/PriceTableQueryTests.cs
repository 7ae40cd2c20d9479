/*
 * Checks the price-table import query dialog: which structure tables it lists as the model, spec,
 * grade and factory conditions change, and that OK validates and keeps the conditions.
 * Structures() reads the listed tables from the labels of the drpJGCZBID items, keeping the text
 * before the first '|'.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests.Records
{
    public class PriceTableQueryTests
    {
        private const string Query = "Records/XLJGB_PLDRQuery.aspx";

        private static string[] Structures(WebPage page)
        {
            return Regex.Matches(page.Html, "<label for=\"[^\"]*drpJGCZBID_\\d+\">([^|]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }


        [Fact]
        public void StructureListFollowsTheConditions()
        {
            WebPage page = WebPage.Open(Query);
            Assert.Equal(new[] { "JG-KVV", "JG-YJV" }, Structures(page));
            // Model YJ matches JG-YJV as a substring, but with exact ticked no model is exactly
            // YJ.
            Assert.Equal(new[] { "JG-YJV" }, Structures(page.PostBack(page.Name("txtXLXHID"), "", page.Set("txtXLXHID", "YJ"))));
            WebPage exact = page.PostBack(page.Name("chkXLXHIDJQPP"), "", page.Set("txtXLXHID", "YJ", "chkXLXHIDJQPP", "on"));
            Assert.Empty(Structures(exact));
            Assert.Equal(new[] { "JG-KVV" }, Structures(page.PostBack(page.Name("txtXLGGID"), "", page.Set("txtXLGGID", "3*2"))));
            Assert.Empty(Structures(page.PostBack(page.Name("txtXLGGID"), "", page.Set("txtXLGGID", "3*2", "cbxDYDJ", "0.6/1kV"))));
            // several specs, typed with a blank after each comma
            Assert.Equal(new[] { "JG-KVV", "JG-YJV" }, Structures(page.PostBack(page.Name("txtXLGGID"), "", page.Set("txtXLGGID", "3*2.5, 4*10"))));

            // a chosen table stays chosen while it is still listed
            var choose = page.Set("cbxGYFLSSGC", "01");
            // drpJGCZBID$1 posts JG-YJV|V1 as the chosen table. After factory 01 narrows the list
            // to JG-YJV, it is still ticked, now as item 0.
            choose[page.Name("drpJGCZBID$1")] = "JG-YJV|V1";
            WebPage factory = page.PostBack(page.Name("cbxGYFLSSGC"), "", choose);
            Assert.Equal(new[] { "JG-YJV" }, Structures(factory));
            Assert.Contains("checked=", Regex.Match(factory.Html, "<input[^>]*drpJGCZBID_0[^>]*>").Value);
            Assert.Empty(Structures(factory.PostBack(factory.Name("txtXLXHID"), "", factory.Set("txtXLXHID", "KVV"))));
        }

        [Fact]
        public void SeveralSpecsNeedExactAndOkKeepsTheConditions()
        {
            WebPage page = WebPage.Open(Query);
            // Two specs are refused unless exact is ticked.
            Assert.Equal(new[] { "多规格查询时，规格精确匹配必须勾选！" }, page.Click("btnOK", page.Set("txtXLGGID", "3*2.5,4*10")).Messages);
            WebPage ok = page.Click("btnOK", page.Set("txtXLGGID", "3*2.5,4*10", "chkXLGGIDJQPP", "on", "cbxST", "GB"));
            Assert.Empty(ok.Messages);
            // On success the response clicks the opener's button, if one is found, and closes the
            // dialog.
            Assert.Contains("if(o)o.click();window.close();", ok.Html);
            WebPage again = page.Get("XLJGB_PLDRQuery.aspx");
            // Opening the dialog again restores the spec text and standard from the last OK.
            Assert.Equal("3*2.5,4*10", again.Value("txtXLGGID"));
            Assert.Equal("GB", again.Fields[again.Name("cbxST")]);
        }
    }
}
