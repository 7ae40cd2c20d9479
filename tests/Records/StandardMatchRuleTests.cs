/*
 * Tests the standard match rule list, its query dialog and its card page against the
 * dbo.StandardMatchRule table. Each test first replaces the whole table through Rules and then
 * works the pages through WebPage. It checks both the page's messages and the stored rows, which
 * Stored flattens into pipe-joined strings in ID order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests.Records
{
    public class StandardMatchRuleTests
    {
        /// <summary>
        /// The list page; its card and query pages are reached relative to it.
        /// </summary>
        private const string List = "Records/XLBJD_WBBJDMX_BBPPGZWHList.aspx";

        /// <summary>
        /// Empties the table, then stores each "header|db" pair with priority 1, active, and an
        /// empty remark.
        /// </summary>
        private static void Rules(params string[] pairs)
        {
            WebPage.Sql("delete from dbo.StandardMatchRule");
            foreach (string[] p in pairs.Select(p => p.Split('|')))
                WebPage.Sql("insert into dbo.StandardMatchRule(HeaderStd, DbStd, Priority, IsActive, Remark, CreateTime) values (@p0, @p1, 1, 1, '', now())", p[0], p[1]);
        }

        private static List<string> Stored()
        {
            // Each row as HeaderStd|DbStd|Priority|IsActive|Remark in ID order, so a whole table
            // can be compared in insertion order.
            return WebPage.Sql("select HeaderStd||'|'||DbStd||'|'||Priority||'|'||IsActive||'|'||Remark from dbo.StandardMatchRule order by ID");
        }


        [Fact]
        public void QueryDialogFiltersTheList()
        {
            Rules("GB/T 12706-2008|GB", "GB/T 12706-2020|QB", "IEC 60502|IEC");
            WebPage list = WebPage.Open(List);
            // The first cell of each row is the header standard.
            Assert.Equal(new[] { "GB/T 12706-2008", "GB/T 12706-2020", "IEC 60502" }, list.Rows("grdContentGrid").Select(r => r[0]));
            // The dialog URL sits HTML-encoded in the page, so the capture runs up to the first
            // '&', where the encoded closing quote begins.
            string url = Regex.Match(list.Html, "gtOpenDialog\\(&quot;(XLBJD_WBBJDMX_BBPPGZWHQuery.aspx[^&]*)").Groups[1].Value;
            // Opened in the list's session, so the filter set there shows when the list refreshes.
            WebPage query = list.Get(url);
            query.Click("btnOK", query.Set("txtHeaderStd", "12706"));
            // A header filter of 12706 keeps both GB/T rows and drops IEC 60502.
            Assert.Equal(new[] { "GB/T 12706-2008", "GB/T 12706-2020" }, list.Click("btnRefresh").Rows("grdContentGrid").Select(r => r[0]));
            query = list.Get(url);
            // Adding Q for the database standard keeps only the row whose DbStd is QB.
            query.Click("btnOK", query.Set("txtHeaderStd", "12706", "txtDbStd", "Q"));
            Assert.Equal(new[] { "GB/T 12706-2020" }, list.Click("btnRefresh").Rows("grdContentGrid").Select(r => r[0]));
        }

        [Fact]
        public void CardCreatesEditsAndCopiesRules()
        {
            Rules();
            WebPage card = WebPage.Open(List).Get("XLBJD_WBBJDMX_BBPPGZWHInfo.aspx?ControlState=Insert");
            // A new card starts at priority 1 with the active box checked.
            Assert.Equal("1", card.Value("txtPriority"));
            Assert.Contains("checked=", Regex.Match(card.Html, "<input[^>]*chkIsActive[^>]*>").Value);
            // The header is typed with spaces around it, and Stored below shows it saved trimmed.
            WebPage saved = card.Click("btnSave", card.Set("txtHeaderStd", " GB/T 12706 ", "txtDbStd", "GB", "txtRemark", "电力电缆"));
            Assert.Equal(new[] { "保存成功！" }, saved.Messages);
            string id = WebPage.Sql("select ID from dbo.StandardMatchRule").Single();
            Assert.Equal(id, saved.Value("txtID"));

            WebPage editing = saved.Click("btnEdit");
            var changes = editing.Set("txtPriority", "3");
            // A null change drops the checkbox from the posted form, as a browser does for an
            // unchecked box, and IsActive is stored as 0.
            changes[editing.Name("chkIsActive")] = null;
            WebPage edited = editing.Click("btnSave", changes);
            Assert.Equal(new[] { "GB/T 12706|GB|3|0|电力电缆" }, Stored());

            WebPage copy = edited.Click("btnCopy");
            // The copy starts again at priority 1 and active but keeps the remark.
            Assert.Equal("1", copy.Value("txtPriority"));
            // Saving the copy unchanged repeats the header and database pair and is refused.
            Assert.Equal(new[] { "该表头指定标准下此匹配标准已经存在，不允许重复！" }, copy.Click("btnSave").Messages);
            Assert.Equal(new[] { "保存成功！" }, copy.Click("btnSave", copy.Set("txtDbStd", "QB")).Messages);
            Assert.Equal(new[] { "GB/T 12706|GB|3|0|电力电缆", "GB/T 12706|QB|1|1|电力电缆" }, Stored());
        }

        [Fact]
        public void CardRequiresTheHeaderStandard()
        {
            Rules();
            WebPage card = WebPage.Open(List).Get("XLBJD_WBBJDMX_BBPPGZWHInfo.aspx?ControlState=Insert");
            // A header of only a space counts as empty, so nothing is stored.
            Assert.Equal(new[] { "表头指定标准不允许为空！" }, card.Click("btnSave", card.Set("txtHeaderStd", " ", "txtDbStd", "GB")).Messages);
            Assert.Empty(Stored());
        }

        [Fact]
        public void DeleteRemovesTheSelectedRule()
        {
            Rules("GB/T 12706|GB", "IEC 60502|IEC");
            WebPage list = WebPage.Open(List);
            // Select$0 selects the first row before Delete.
            WebPage deleted = list.PostBack(list.Name("grdContentGrid"), "Select$0").Click("btnDelete");
            Assert.Contains("删除成功！", deleted.Messages);
            Assert.Equal(new[] { "IEC 60502" }, deleted.Rows("grdContentGrid").Select(r => r[0]));
            Assert.Equal(new[] { "IEC 60502|IEC|1|1|" }, Stored());
        }
    }
}
