using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// Members of the quotation page that its other parts call and that no part declared.
    /// </summary>
    public partial class XLBJDInfo : BDOBillBase
    {
        /// <summary>
        /// The colon labels of the copper and aluminium price links show with their links, as
        /// lblJGBIDMH follows lblJGBID.
        /// </summary>
        private void InitLable_TLJ()
        {
            lblTJMH.Visible = lblTJ.Visible;
            lblLJMH.Visible = lblLJ.Visible;
        }

        /// <summary>Makes the salesman (XSY_TXY) the chosen one, adding him to the list if needed.</summary>
        private void SetTXYValue(string sTXY)
        {
            if (cooperationCombo.Items.FindByValue(sTXY) == null)
                cooperationCombo.Items.Add(new ListItem(sTXY, sTXY));
            cooperationCombo.SelectedValue = sTXY;
            txtTXY.Text = sTXY;
        }

        /// <summary>The salesman's manager and sales department follow the chosen salesman.</summary>
        protected void cbxTXY_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtTXY.Text = cooperationCombo.SelectedValue.Trim();
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("select XSY_XSJLMC, XSY_XSBMID from XSY where XSY_TXY = :pTXY and isnull(XSY_TYBZ,'N') <> 'Y'");
            sql.ParamByName("pTXY").Value = cooperationCombo.SelectedValue.Trim();
            DataSet ds = db.OpenDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0) return;
            EntityManagerValue(cbxXSJLMC, ds.Tables[0].Rows[0]["XSY_XSJLMC"].ToString().Trim());
            EntityManagerValue(cbxXSBMID, ds.Tables[0].Rows[0]["XSY_XSBMID"].ToString().Trim());
        }

        private static void EntityManagerValue(gtComboBox combo, string value)
        {
            if (combo.Items.FindByValue(value) == null)
                combo.Items.Add(new ListItem(value, value));
            combo.SelectedValue = value;
        }

        /// <summary>Counts the quotation's lines that pass the filters and gives the count to the pager.</summary>
        private void SetRecordCount(gtPager pager, string sBJDID, string sXSSX, string sXLXHID, string sXLGGID, string sXLBZID,
            string sDYDJID, string sXLYSID, string sBJCP, string sJGBBJ, string sZDXJJCL, string sCPML, string sZHCPML, string sBZ)
        {
            XLXSBJDMXEntity lines = new XLXSBJDMXEntity
            {
                BJDID = sBJDID, sXSSXFilter = sXSSX, sXLXHIDFilter = sXLXHID, sXLGGIDFilter = sXLGGID, sXLBZIDFilter = sXLBZID,
                sDYDJIDFilter = sDYDJID, sXLYSIDFilter = sXLYSID, sBJCPFilter = sBJCP, sJGBBJFilter = sJGBBJ, sZDXJJCLFilter = sZDXJJCL,
                sCPMLFilter = sCPML, sZHCPMLFilter = sZHCPML, sBZFilter = sBZ,
                sBZBJDIDFilter = PageParam.GetRTrimString("BZBJDID"), sCPCFXLBZ = PageParam.GetRTrimString("CPCFXLBZ")
            };
            lines.Query();
            pager.RecordCount = lines.RecordCount;
        }

        private void btnOnlyRefresh_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void btnRefreshDRBJDMX_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void btnCopyEx_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void btnZDFX_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        private void Round_TZBJ() { throw new NotImplementedException(); }
        private void TZBJByModule(string sKey) { throw new NotImplementedException(); }
        private void ReBuildYZColByBJFL(string sYZList, string sTJYSList, string sYZWPIDList, string sReadOnlyYZ, string sZDWPIDList) { throw new NotImplementedException(); }
        private void ReBuildJJColByBJFL(string sTJJJ, string sTBJJJ, int iDecimalPlaces, string sJJColList) { throw new NotImplementedException(); }
        private bool YXLRBJCP(string sLRBJCPWPID, string sWPID) { throw new NotImplementedException(); }
        private void SetcbxJGBID() { throw new NotImplementedException(); }
        private Dictionary<string, string> GetTLJByRQ(string sRQ, string sBJFLID, bool bHS, string sJGBID) { throw new NotImplementedException(); }
        private void CopyDetailRowsForCopy() { throw new NotImplementedException(); }
        private void HandleMinPriceAfterCopy() { throw new NotImplementedException(); }
        private int SetXssxAfterSave(string sBJDID) { throw new NotImplementedException(); }
        private void InsertCLCBandJJYZ(TControlState state, string sBJDID, string sJGBID, string sUserId, string sUserName, string sBJU003, bool bHS) { throw new NotImplementedException(); }
        public static void InsertCLQDorJGBMX(TDatabase db, QueryBuilder sql, string sBJDID, string sJGBID, string sJGCIDS, CMISproSession session) { throw new NotImplementedException(); }
    }
}
