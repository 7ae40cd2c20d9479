/*
 * Event handlers for the quote page's header links. Most of them open a helper dialog, passing a
 * URL-style parameter list built from the page's current control values. The customer link first
 * looks up the typed name in the KHXX table and then opens the customer page either to view the
 * matched record or to create a new one. The private Check helpers allow a module only when it is
 * active and the current user's right grants Open. The static members support callers that have no
 * page instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using System.Web.UI;
using BraraRia.N_MISPRO.TableCache;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI.HtmlControls;
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        //付款说明
        protected void lblFKSM_Click(object sender, EventArgs e)
        {
            // Passes the client-side IDs of txtZDM, txtSMID and btnCODECLASS instead of their
            // values, together with the fixed key XLXSBJSM_ZDM=FKSM. lblBZ_Click below differs
            // only in that key (BZ) and in the dialog title.
            OpenDialogPageTitle("XLBJD_MsgDefList.aspx", "付款说明信息类助手", new string[] { "XLXSBJSM_ZDM=FKSM", "txtZDM=" + txtZDM.ClientID, "txtSMID=" + txtSMID.ClientID, "btnCODECLASS=" + btnCODECLASS.ClientID.Trim() });
        }

        //备注
        protected void lblBZ_Click(object sender, EventArgs e)
        {
            OpenDialogPageTitle("XLBJD_MsgDefList.aspx", "报价备注信息类助手", new string[] { "XLXSBJSM_ZDM=BZ", "txtZDM=" + txtZDM.ClientID, "txtSMID=" + txtSMID.ClientID, "btnCODECLASS=" + btnCODECLASS.ClientID.Trim() });
        }

        #region 打开模块名称 销售单位，客户，付款期限，付款方式
        //打开销售单位
        protected void linkSYDWID_Click(object sender, EventArgs e)
        {
            // Every value is trimmed before it is appended. The refresh button's client ID goes
            // along with the values. The handlers at 76 and 104 follow the same pattern but use a
            // different TJYS code and a different extra field.
            OpenDialogPageTitle("XLBJD_ZDTJYSInfo.aspx", "销售单位调整", new string[] { "TJYS=B", "BJDID=" + txtBJDID.Text.Trim(), "BJFLID=" + categoryCombo.SelectedValue.Trim(), "SYDWID=" + usageUnitCombo.SelectedValue.Trim(), "btnRefreshCLHQTZ=" + btnRefreshCLHQTZ.ClientID });
        }

        //打开客户Click
        protected void linkKH_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only customer name does nothing: no query runs and no dialog
            // opens.
            if (!txtKH.Text.Trim().Equals(""))
            {
                TDatabase cConn = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder mSQL = new QueryBuilder(cConn);
                mSQL.Add("select KHXX_CRMKHID, KHXX_MC ");
                mSQL.Add("from KHXX ");
                // The name is bound as the parameter pMC rather than spliced into the SQL text,
                // and it must match KHXX_MC exactly.
                mSQL.Add("where KHXX_MC = :pMC ");
                mSQL.ParamByName("pMC").Value = txtKH.Text.Trim();
                DataSet dsResult = cConn.OpenDataSet(mSQL);
                // With one or more matches, only row 0's CRMKHID is used. The query has no ORDER
                // BY, so when names are duplicated the row that is picked is not fixed.
                if (dsResult.Tables[0].Rows.Count > 0)
                {
                    TPageParams xParams = new TPageParams();
                    xParams.CallAction = TPageCallAction.pcaShowInfo;
                    xParams.UrlPath = "../Components/N_SQKH/KHDJInfo.aspx";
                    xParams.AddString("CRMKHID", dsResult.Tables[0].Rows[0]["KHXX_CRMKHID"].ToString().Trim());
                    base.OpenModuleDialog(100956000, xParams);
                }
                else
                {
                    // With no match, the same customer page opens in new mode. It receives the
                    // typed name as KH and a FromXLXSBJD marker in place of an ID.
                    TPageParams xParams = new TPageParams();
                    xParams.CallAction = TPageCallAction.pcaNew;
                    xParams.UrlPath = "../Components/N_SQKH/KHDJInfo.aspx";
                    xParams.AddString("FromXLXSBJD", "FromXLXSBJD");
                    xParams.AddString("KH", txtKH.Text.Trim());
                    base.OpenModuleDialog(100956000, xParams);
                }
            }
        }

        /// <summary>
        /// 付款期限内容
        /// </summary>
        protected void linkFKQXNR_Click(object sender, EventArgs e)
        {
            OpenDialogPageTitle("XLBJD_ZDTJYSInfo.aspx", "付款期限调整", new string[] { "TJYS=8", "BJDID=" + txtBJDID.Text.Trim(), "BJFLID=" + categoryCombo.SelectedValue.Trim(), "FKQXNR=" + paymentTermsCombo.SelectedValue.Trim(), "btnRefreshCLHQTZ=" + btnRefreshCLHQTZ.ClientID });
        }

        //付款期限调整表
        protected void lblFKQXTJB_OnClientClick(object sender, EventArgs e)
        {
            string sJGBID = string.Empty;
            List<JGBMLXX> xJGBList = XLBJDUtils.GetXLXSJGBXXList("BJD");
            // Takes the JGBID of the first "BJD" price-table entry whose TJYS equals "8". If no
            // entry matches, sJGBID stays empty and the dialog at 95 is never opened.
            foreach (JGBMLXX xJGBMLXX in xJGBList)
            {
                if (xJGBMLXX.XLXSJGB_TJYS.Equals("8"))
                {
                    sJGBID = xJGBMLXX.XLXSJGB_JGBID;
                    break;
                }
            }

            if (!sJGBID.Trim().Equals(""))
            {
                // Opens module 100860039, the same number that CheckFKQXTJB tests, and hands it
                // btnRefreshFKQXTJB's client ID along with JGBID.
                OpenFuncModuleDialogPageRefresh(100860039,"TZYZBJ8List.aspx", btnRefreshFKQXTJB.ClientID, new string[] { "JGBID=" + sJGBID });
            }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        protected void lblPJLX_Click(object sender, EventArgs e)
        {
            OpenDialogPageTitle("XLBJD_ZDTJYSInfo.aspx", "付款方式调整", new string[] { "TJYS=1", "BJDID=" + txtBJDID.Text.Trim(), "BJFLID=" + categoryCombo.SelectedValue.Trim(), "PJLX=" + cbxPJLX.SelectedValue.Trim(), "btnRefreshCLHQTZ=" + btnRefreshCLHQTZ.ClientID });
        }

        #endregion

        //根据流量块模块代码,系统编码，模块编码判断是否打开模块
        private bool CheckLL()
        {
            // The user's right is fetched before activation is tested, so the lookup runs even for
            // an inactive module. The result is true only when both conditions hold. Each Check
            // helper below repeats this rule with its own module number.
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, 100860008);
            return DSActiveModule.IsActiveModule(100860008) && mUserRight.Open;
        }

        //根据成本亏损模块代码,系统编码，模块编码判断是否打开模块
        private bool CheckCLCB()
        {
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, 100860010);
            return DSActiveModule.IsActiveModule(100860010) && mUserRight.Open;
        }

        //根据流程界面块模块代码,系统编码，模块编码判断是否打开模块
        private bool CheckLJ()
        {
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, 100860024);
            return DSActiveModule.IsActiveModule(100860024) && mUserRight.Open;
        }

        //根据模块判断是否打开模块
        private bool CheckModule(string sUMID)
        {
            // Same rule as the fixed-number helpers, except that the module number arrives as a
            // string and is converted with CMISproConvert.StrToInt.
            int xUMID = CMISproConvert.StrToInt(sUMID);
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, xUMID);
            return DSActiveModule.IsActiveModule(xUMID) && mUserRight.Open;
        }

        //根据模块代码,系统编码，模块编码判断是否打开模块
        private bool CheckFKQXTJB()
        {
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, 100860039);
            return DSActiveModule.IsActiveModule(100860039) && mUserRight.Open;
        }

        //根据模块代码,系统编码，模块编码判断是否打开模块
        private bool CheckYLZDFP()
        {
            UserRight mUserRight = OpRightUtils.GetUserRight(CurSession.UserId, 102579014);
            return DSActiveModule.IsActiveModule(102579014) && mUserRight.Open;
        }

        public static bool CheckXSYBJSQ_SS()
        {
            // Unlike the private checks, this one ignores user rights and tests only whether
            // module 102709000 is active. Because it is static, it can be called without a page
            // instance.
            return DSActiveModule.IsActiveModule(102709000);
        }

        public static void InsertCLQDorJGBMX(string sBJDID, string sJGBID, string sJGCIDS, CMISproSession cSession)
        {
            TDatabase cConn = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder mSQL = new QueryBuilder(cConn);
            // Opens a DBERP connection and an empty QueryBuilder on it, then forwards them with
            // all the arguments to the overload that takes a connection and a builder.
            InsertCLQDorJGBMX(cConn, mSQL, sBJDID, sJGBID, sJGCIDS, cSession);
        }
    }
}
