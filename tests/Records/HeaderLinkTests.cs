/*
 * Checks where each link on a quotation's header points. Quotation() rebuilds quotation T-Q9-L and
 * its lines, then opens its card. Each test posts a link back, and Opens() compares the page and
 * the named parameters of the dialog the response would open; parameters not named are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Web.Tests.Records
{
    /// <summary>The links of the quotation's header, each opening its page with its parameters.</summary>
    public class HeaderLinkTests
    {
        private const string Page = "Records/XLBJDInfo.aspx";

        /// <summary>Quotation T-Q9-L of customer 某测试客户 for project T-Q9-XM, with two lines.</summary>
        private static WebPage Quotation()
        {
            // Detail and comparison rows are deleted before the header so nothing from an earlier
            // run survives. The customer and project rows are removed so every test starts with
            // neither registered.
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q9-L'");
            WebPage.Sql("delete from XLXSBJDBDMX where XLXSBJDBDMX_BJDID = 'T-Q9-L'");
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q9-L'");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_KH, XLXSBJD_XMID, XLXSBJD_XMMC, XLXSBJD_ZJE, XLXSBJD_JZBJHS, XLXSBJD_WFID, XLXSBJD_WPID) "
                + "values ('T-Q9-L', '2026-12-01', 'XS03', '某测试客户', 'T-Q9-XM', '某测试项目', 815, 'Y', 'XLXSBJ_BJD', '0020')");
            WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_BJSL, XLXSBJDMX_BJSDBZ) values "
                + "('T-Q9-L', 1, 1, 'YJV', '4*10', 0, 'N'), ('T-Q9-L', 2, 2, 'VV', '3*2.5', 50, 'N')");
            WebPage.Sql("delete from KHXX where KHXX_CRMKHID = 'T-Q9-KH'");
            WebPage.Sql("delete from YXXM where YXXM_XMID = 'T-Q9-XM'");
            return WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-L");
        }

        private static WebPage Link(WebPage page, string id)
        {
            return page.PostBack(page.Name(id));
        }

        private static void Opens(WebPage response, string path, params string[] parameters)
        {
            var dialog = QuoteMenuTests.Dialog(response);
            Assert.Equal(path, dialog.Item1);
            // Each expected "name=value" is split at its first '=' to look up the name, so
            // "ZLGZCLS=" demands an empty value.
            foreach (string parameter in parameters)
                Assert.Equal(parameter, parameter.Split('=')[0] + "=" + dialog.Item2[parameter.Split('=')[0]]);
        }

        [Fact]
        public void NoteAndAdjustmentLinksOpenTheirHelperPages()
        {
            WebPage page = Quotation();
            Opens(Link(page, "lblFKSM"), "XLBJD_MsgDefList.aspx", "XLXSBJSM_ZDM=FKSM", "Title=付款说明信息类助手");
            Opens(Link(page, "RemarkLink"), "XLBJD_MsgDefList.aspx", "XLXSBJSM_ZDM=BZ", "Title=报价备注信息类助手");
            Opens(Link(page, "linkSYDWID"), "XLBJD_ZDTJYSInfo.aspx", "TJYS=B", "BJDID=T-Q9-L", "BJFLID=XS03", "Title=销售单位调整");
            Opens(Link(page, "linkFKQXNR"), "XLBJD_ZDTJYSInfo.aspx", "TJYS=8", "BJDID=T-Q9-L", "Title=付款期限调整");
            Opens(Link(page, "lblPJLX"), "XLBJD_ZDTJYSInfo.aspx", "TJYS=1", "BJDID=T-Q9-L", "Title=付款方式调整");
            Opens(page.Click("QualityWorkButton"), "XLBJD_ZLGZCLList.aspx", "BJDID=T-Q9-L", "ZLGZCLS=");
        }

        [Fact]
        public void CustomerWeightAndProjectLinksOpenTheirModulesPages()
        {
            WebPage page = Quotation();
            // Before the customer and project rows exist, the customer link offers a new customer
            // with the quotation's name and the project link edits by quotation. Once both rows
            // are inserted, the links open the stored records by their ids.
            Opens(Link(page, "linkKH"), "../Components/N_SQKH/KHDJInfo.aspx", "CallAction=pcaNew", "KH=某测试客户", "UMID=100956000");
            Opens(Link(page, "linkZZL"), "../Components/N_XLBJCL/XLBJD_CLZLList.aspx", "BJDID=T-Q9-L", "UMID=102579012");
            Opens(Link(page, "linkXM"), "../Components/N_SQXM/SQXMDJInfo.aspx", "CallAction=caModalEdit", "XLXSBJD_BJDID=T-Q9-L", "XLXSBJD_XMMC=某测试项目", "UMID=100958000");
            WebPage.Sql("insert into KHXX (KHXX_CRMKHID, KHXX_MC) values ('T-Q9-KH', '某测试客户')");
            WebPage.Sql("insert into YXXM (YXXM_XMID, YXXM_WFID, YXXM_WFINST) values ('T-Q9-XM', 'SQXM', '7')");
            Opens(Link(page, "linkKH"), "../Components/N_SQKH/KHDJInfo.aspx", "CallAction=pcaShowInfo", "CRMKHID=T-Q9-KH");
            Opens(Link(page, "linkXM"), "../Components/N_SQXM/SQXMDJInfo.aspx", "CallAction=caModalInfo", "YXXM_XMID=T-Q9-XM", "WFID=SQXM", "WFInst=7");
        }

        [Fact]
        public void ThePaymentTermPriceTableOpensTheFirstPriceTableOfPaymentTerms()
        {
            WebPage page = Quotation();
            WebPage.Sql("delete from XLXSJGB where XLXSJGB_JGBID like 'T-Q9-%'");
            // With no price table of payment-term factor 8, nothing is opened.
            Assert.DoesNotContain("gtOpenDialog(\"", page.Click("lblFKQXTJB").Html);
            // T-Q9-8B goes in before T-Q9-8A, yet 8A is opened, so "first" follows the id and not
            // the insert order.
            WebPage.Sql("insert into XLXSJGB (XLXSJGB_JGBID, XLXSJGB_JGBMC, XLXSJGB_MXBH, XLXSJGB_TJYS) values ('T-Q9-8B', '付款期限', 'BJD', '8'), ('T-Q9-8A', '付款期限', 'BJD', '8')");
            try
            {
                Opens(page.Click("lblFKQXTJB"), "TZYZBJ8List.aspx", "JGBID=T-Q9-8A", "UMID=100860039");
            }
            finally
            {
                // Cleanup sits in finally so the rows go even when an assertion fails.
                WebPage.Sql("delete from XLXSJGB where XLXSJGB_JGBID like 'T-Q9-%'");
            }
        }

        [Fact]
        public void TheTotalAmountIsAdjustedInItsDialogUnlessComparedLinesExist()
        {
            WebPage page = Quotation();
            // the first line with a quantity that is not locked
            Opens(Link(page, "TotalAmountLink"), "XLBJD_ZJEInfo.aspx", "BJDID=T-Q9-L", "ZJE=815", "GXMX=N", "FirstXH=2", "BJFLID=XS03");
            var check = new Dictionary<string, string> { [page.Name("detailGrid") + "$chk"] = "1" };
            Opens(page.PostBack(page.Name("TotalAmountLink"), "", check), "XLBJD_ZJEInfo.aspx", "GXMX=Y", "sBJDXHList=2", "sBJDXHList_GX_WSD=2");

            WebPage.Sql("insert into XLXSBJDBDMX (XLXSBJDBDMX_BJDID, XLXSBJDBDMX_XH, XLXSBJDBDMX_BDBZ) values ('T-Q9-L', 1, '1')");
            WebPage refused = Link(WebPage.Open(Page + "?XLXSBJD_BJDID=T-Q9-L"), "TotalAmountLink");
            Assert.Contains("已经存在比对报价记录，不允许调整报价总金额！", refused.Messages);
            Assert.DoesNotContain("gtOpenDialog(\"", refused.Html);
        }
    }
}
