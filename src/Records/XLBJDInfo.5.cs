using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        /// <summary>Copy with lines: the copy's lines are taken over from the source when it is saved.</summary>
        private void btnCopyEx_Click(object sender, EventArgs e)
        {
            CanCopyMX.Value = "Y";
        }
        /// <summary>
        /// 撞单分析 (AutoAnalysisButton): opens the collision analysis of this quotation as the
        /// colliding one (QuoteCollisionQuery's ZCBJDH), of its category.
        /// </summary>
        protected void btnZDFX_Click(object sender, EventArgs e)
        {
            OpenDialogPage("XLBJD_ZDFXList.aspx", "ZCBJDH=" + txtBJDID.Text.Trim(), "BJFL=" + categoryCombo.SelectedValue.Trim());
        }
        private void Round_TZBJ() { throw new NotImplementedException(); }
        private void TZBJByModule(string sKey) { throw new NotImplementedException(); }
        private void ReBuildYZColByBJFL(string sYZList, string sTJYSList, string sYZWPIDList, string sReadOnlyYZ, string sZDWPIDList) { throw new NotImplementedException(); }
        private void ReBuildJJColByBJFL(string sTJJJ, string sTBJJJ, int iDecimalPlaces, string sJJColList) { throw new NotImplementedException(); }
        private bool YXLRBJCP(string sLRBJCPWPID, string sWPID) { throw new NotImplementedException(); }
        private void SetcbxJGBID() { throw new NotImplementedException(); }
        private Dictionary<string, string> GetTLJByRQ(string sRQ, string sBJFLID, bool bHS, string sJGBID) { throw new NotImplementedException(); }
        /// <summary>
        /// A copy saved with its lines (CanCopyMX "Y") takes over the source's lines and their
        /// factor values under its own number, in the save's transaction.
        /// </summary>
        private void CopyDetailRowsForCopy()
        {
            if (!ctrlState.Value.Equals("C") || !CanCopyMX.Value.Equals("Y") || txtOLDBJDID2.Value.Trim().Equals("")) return;
            foreach (string table in new[] { "XLXSBJDMX", "XLXSBJDYZZ0" })
            {
                SQL.Clear();
                SQL.Add("select * from " + table + " where 1=0");
                string[] columns = dberp.OpenDataSet(SQL).Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                    .Where(c => !c.Equals(table + "_BJDID", StringComparison.OrdinalIgnoreCase)).ToArray();
                SQL.Clear();
                SQL.Add("insert into " + table + "(" + table + "_BJDID," + string.Join(",", columns) + ")");
                SQL.Add(" select :pBJDID," + string.Join(",", columns) + " from " + table + " where " + table + "_BJDID = :pOldBJDID");
                SQL.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                SQL.ParamByName("pOldBJDID").Value = txtOLDBJDID2.Value.Trim();
                dberp.ExecSQL(SQL);
            }
        }

        /// <summary>Copied lines whose minimum price came from the source quotation now take it from the copy.</summary>
        private void HandleMinPriceAfterCopy()
        {
            if (!ctrlState.Value.Equals("C") || txtOLDBJDID2.Value.Trim().Equals("")) return;
            SQL.Clear();
            SQL.Add("update XLXSBJDMX set XLXSBJDMX_ZDXJBJDID = :pBJDID where XLXSBJDMX_BJDID = :pBJDID and XLXSBJDMX_ZDXJBJDID = :pOldBJDID");
            SQL.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
            SQL.ParamByName("pOldBJDID").Value = txtOLDBJDID2.Value.Trim();
            dberp.ExecSQL(SQL);
        }

        /// <summary>Numbers the quotation's lines 1, 2, ... in their display order; returns how many there are.</summary>
        private int SetXssxAfterSave(string sBJDID)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("select XLXSBJDMX_XH from XLXSBJDMX where XLXSBJDMX_BJDID = :pBJDID order by XLXSBJDMX_XSSX, XLXSBJDMX_XH");
            sql.ParamByName("pBJDID").Value = sBJDID;
            DataTable lines = db.OpenDataSet(sql).Tables[0];
            for (int i = 0; i < lines.Rows.Count; i++)
            {
                sql.Clear();
                sql.Add("update XLXSBJDMX set XLXSBJDMX_XSSX = :pXSSX where XLXSBJDMX_BJDID = :pBJDID and XLXSBJDMX_XH = :pXH");
                sql.ParamByName("pXSSX").Value = i + 1;
                sql.ParamByName("pBJDID").Value = sBJDID;
                sql.ParamByName("pXH").Value = lines.Rows[i][0];
                db.ExecSQL(sql);
            }
            return lines.Rows.Count;
        }
        private void InsertCLCBandJJYZ(TControlState state, string sBJDID, string sJGBID, string sUserId, string sUserName, string sBJU003, bool bHS) { throw new NotImplementedException(); }
        /// <summary>
        /// Registers the quotation's products that its price tables (sJGBID and the comma list
        /// sJGCIDS) do not hold yet, so that they get priced: as material lists waiting for their
        /// structure (XLXSCLQD, WPID blank) for a price table whose prices come from material
        /// lists (IsJGEJGB), else as empty lines of the price table (XLXSJGBMX).
        /// </summary>
        public static void InsertCLQDorJGBMX(TDatabase db, QueryBuilder sql, string sBJDID, string sJGBID, string sJGCIDS, CMISproSession session)
        {
            if (sJGBID.Trim().Equals("")) return;
            string sTables = string.Join(",", (sJGBID + "," + sJGCIDS).Split(',').Select(t => t.Trim()).Where(t => t != "").Select(t => "'" + t.Replace("'", "''") + "'"));
            sql.Clear();
            if (XLBJDUtils.IsJGEJGB(sJGBID.Trim()))
            {
                sql.Add("insert into XLXSCLQD(XLXSCLQD_WPID, XLXSCLQD_XLXHID, XLXSCLQD_XLGGID, XLXSCLQD_XLBZID, XLXSCLQD_DYDJID)");
                sql.Add(" select distinct ' ', XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, isnull(XLXSBJDMX_XLBZID,' '), isnull(XLXSBJDMX_DYDJID,' ') from XLXSBJDMX");
                sql.Add("  where XLXSBJDMX_BJDID = :pBJDID and isnull(XLXSBJDMX_XLXHID,' ') <> ' ' and not exists (select 1 from XLXSCLQD");
                sql.Add("  where XLXSCLQD_XLXHID = XLXSBJDMX_XLXHID and XLXSCLQD_XLGGID = XLXSBJDMX_XLGGID and XLXSCLQD_XLBZID = isnull(XLXSBJDMX_XLBZID,' ') and XLXSCLQD_DYDJID = isnull(XLXSBJDMX_DYDJID,' '))");
            }
            else
            {
                sql.Add("insert into XLXSJGBMX(XLXSJGBMX_JGBID, XLXSJGBMX_XLXHID, XLXSJGBMX_XLGGID, XLXSJGBMX_XLBZID, XLXSJGBMX_DYDJID)");
                sql.Add(" select distinct :pJGBID, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, isnull(XLXSBJDMX_XLBZID,' '), isnull(XLXSBJDMX_DYDJID,' ') from XLXSBJDMX");
                sql.Add("  where XLXSBJDMX_BJDID = :pBJDID and isnull(XLXSBJDMX_XLXHID,' ') <> ' ' and not exists (select 1 from XLXSJGBMX where XLXSJGBMX_JGBID in (" + sTables + ")");
                sql.Add("  and XLXSJGBMX_XLXHID = XLXSBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLXSBJDMX_XLGGID and XLXSJGBMX_XLBZID = isnull(XLXSBJDMX_XLBZID,' ') and XLXSJGBMX_DYDJID = isnull(XLXSBJDMX_DYDJID,' '))");
                sql.ParamByName("pJGBID").Value = sJGBID.Trim();
            }
            sql.ParamByName("pBJDID").Value = sBJDID;
            db.ExecSQL(sql);
        }
    }
}
