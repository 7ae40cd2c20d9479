using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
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

        /// <summary>Makes the salesman (XSY_TXY) the chosen one.</summary>
        private void SetTXYValue(string sTXY)
        {
            cbxTXY.SelectedValue = sTXY;
            txtTXY.Text = sTXY;
        }

        /// <summary>The salesman's manager and sales department follow the chosen salesman.</summary>
        protected void cbxTXY_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtTXY.Text = cbxTXY.SelectedValue.Trim();
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("select XSY_XSJLMC, XSY_XSBMID from XSY where XSY_TXY = :pTXY and isnull(XSY_TYBZ,'N') <> 'Y'");
            sql.ParamByName("pTXY").Value = cbxTXY.SelectedValue.Trim();
            DataSet ds = db.OpenDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0) return;
            cbxXSJLMC.SelectedValue = ds.Tables[0].Rows[0]["XSY_XSJLMC"].ToString().Trim();
            cbxXSBMID.SelectedValue = ds.Tables[0].Rows[0]["XSY_XSBMID"].ToString().Trim();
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

        /// <summary>只刷新: the quotation and its current page of lines again as stored, in browse state.</summary>
        private void btnOnlyRefresh_Click(object sender, EventArgs e)
        {
            InitQueryString();
            LoadRecord();
            SetControlState();
        }

        /// <summary>刷新重算后的明细: the header's totals follow the stored lines (XLBJDCalcUtils.UpdateBJDHJ), then the page shows them.</summary>
        private void btnRefreshDRBJDMX_Click(object sender, EventArgs e)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            XLBJDCalcUtils.UpdateBJDHJ(db, new QueryBuilder(db), txtBJDID.Text.Trim());
            btnOnlyRefresh_Click(sender, e);
        }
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
        /// <summary>
        /// 取整 (quote menu key "0"): each unlocked line's adjustment amount (XLXSBJDMX_TZBJJE)
        /// becomes what rounds its amount before adjustment to whole yuan (1234.56 gets 0.44), and
        /// the quotation is recalculated.
        /// </summary>
        private void Round_TZBJ()
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("update XLXSBJDMX set XLXSBJDMX_TZBJJE=RoundFix(RoundFix(isnull(XLXSBJDMX_BJSL,0)*isnull(XLXSBJDMX_CPBJ,0),2),0)-RoundFix(isnull(XLXSBJDMX_BJSL,0)*isnull(XLXSBJDMX_CPBJ,0),2)");
            sql.Add(" where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_BJSDBZ,'N')<>'Y'");
            sql.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
            db.ExecSQL(sql);
            string resultInfo = "";
            XLBJDCalcUtils.CalcAfterBJDYZZChange(db, sql, txtBJDID.Text.Trim(), 1, "", false, false, false, "", DateTime.MinValue,
                GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
            ShowMessage(resultInfo.Equals("") ? "取整完成！" : "取整失败！" + resultInfo);
            btnOnlyRefresh_Click(null, null);
        }

        /// <summary>
        /// 按模块调整报价 (quote menu keys without "BJ" other than "0" are module numbers): opens the
        /// module's page for the quotation, its category and its checked lines (none: all);
        /// closing it clicks btnRefresh1.
        /// </summary>
        private void TZBJByModule(string sKey)
        {
            TPageParams pageParams = new TPageParams();
            pageParams.AddString("BJDID", txtBJDID.Text.Trim());
            pageParams.AddString("BJFLID", categoryCombo.SelectedValue.Trim());
            pageParams.AddString("BJDXHList", string.Join(",", detailGrid.CheckedRows.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(r => detailGrid.GetValueByFieldName("XLXSBJDMX_XH", CMISproConvert.StrToInt(r)).Trim())));
            OpenModuleDialog(CMISproConvert.StrToInt(sKey), pageParams, btnRefresh1.ClientID);
        }
        /// <summary>
        /// The factor columns follow the category: the TZYZ_ columns of the previous one go, and each
        /// factor of sYZList ("因子ID|因子名称" items, as GetBJDYZ gives them) gets a column TZYZ_&lt;ID&gt;
        /// titled with its name. A factor listed in sYZWPIDList ("因子ID|step;step") shows only at
        /// those steps; it is read-only when sReadOnlyYZ names it or sZDWPIDList lists the current
        /// step for it. The groups (sTJYSList) do not change the columns.
        /// </summary>
        private void ReBuildYZColByBJFL(string sYZList, string sTJYSList, string sYZWPIDList, string sReadOnlyYZ, string sZDWPIDList)
        {
            DataControlFieldCollection columns = ((GridView)detailGrid).Columns;
            for (int i = columns.Count - 1; i >= 0; i--)
                if (((BoundField)columns[i]).DataField.StartsWith("TZYZ_")) columns.RemoveAt(i);
            string sWPID = txtWPID.Value.Trim();
            foreach (string sYZ in sYZList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sYZID = sYZ.Split('|')[0].Trim();
                gtAjaxGridViewColumn column = new gtAjaxGridViewColumn();
                columns.Add(column);
                column.DataField = "TZYZ_" + sYZID;
                column.HeaderText = sYZ.Contains("|") ? sYZ.Substring(sYZ.IndexOf('|') + 1).Trim() : sYZID;
                column.EditType = TEditType.Number;
                column.Visible = (YZSteps(sYZWPIDList, sYZID) ?? new[] { sWPID }).Contains(sWPID);
                column.ReadOnly = sReadOnlyYZ.Split(',').Any(r => r.Split('|')[0].Trim().Equals(sYZID))
                    || (YZSteps(sZDWPIDList, sYZID) ?? new string[0]).Contains(sWPID);
            }
        }

        /// <summary>The steps that sList ("因子ID|step;step" items) gives the factor; null when it lists none.</summary>
        private static string[] YZSteps(string sList, string sYZID)
        {
            string sItem = sList.Split(',').FirstOrDefault(i => i.Split('|')[0].Trim().Equals(sYZID) && i.Contains("|"));
            return sItem == null ? null : sItem.Substring(sItem.IndexOf('|') + 1).Split(';').Select(w => w.Trim()).ToArray();
        }

        /// <summary>
        /// 净价列: the price-list net price (XLXSBJDMX_JGBJJ) takes the category's caption sTJJJ
        /// (XLXSBJFL_TZJGBBJ) and the market material cost (XLXSBJDMX_BJDHQCLCB) the caption sTBJJJ
        /// (XLXSBJFL_TZBJDHQLJ), their own when the category gives none; both show iDecimalPlaces
        /// decimals. The columns of sJJColList (the category's hidden columns) are hidden, the two
        /// net-price columns shown otherwise.
        /// </summary>
        private void ReBuildJJColByBJFL(string sTJJJ, string sTBJJJ, int iDecimalPlaces, string sJJColList)
        {
            string[] hidden = sJJColList.Split(',').Select(c => c.Trim()).ToArray();
            foreach (string[] jj in new[] { new[] { "XLXSBJDMX_JGBJJ", sTJJJ, "价格表净价" }, new[] { "XLXSBJDMX_BJDHQCLCB", sTBJJJ, "报价单行情材料成本" } })
            {
                gtAjaxGridViewColumn column = detailGrid.FindColumnByFieldName(jj[0]);
                column.HeaderText = jj[1].Trim().Equals("") ? jj[2] : jj[1].Trim();
                column.NumberDecimalPlace = iDecimalPlaces;
                column.Visible = !hidden.Contains(jj[0]);
            }
            foreach (string sCol in hidden)
                if (detailGrid.FindColumnByFieldName(sCol) != null) detailGrid.FindColumnByFieldName(sCol).Visible = false;
        }

        /// <summary>Filed products may be entered at the current step sWPID when the category lists no steps or lists it.</summary>
        private bool YXLRBJCP(string sLRBJCPWPID, string sWPID)
        {
            return sLRBJCPWPID.Trim().Equals("") || ("," + sLRBJCPWPID.Replace(" ", "") + ",").Contains("," + sWPID.Trim() + ",");
        }

        /// <summary>
        /// 价格表: the price tables (XLXSJGB) of the category's kind of lines (XLXSBJFL_MXBH), after a
        /// blank item; the chosen one stays chosen when the new list holds it.
        /// </summary>
        private void SetcbxJGBID()
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("select XLXSJGB_JGBID,XLXSJGB_JGBMC from XLXSJGB");
            sql.Add(" where XLXSJGB_MXBH=(select XLXSBJFL_MXBH from XLXSBJFL where XLXSBJFL_BJFLID=:pBJFLID) order by XLXSJGB_JGBID");
            sql.ParamByName("pBJFLID").Value = categoryCombo.SelectedValue.Trim();
            DataTable table = db.OpenDataSet(sql).Tables[0];
            cbxJGBID.ClearItems();
            cbxJGBID.Items.Add(new ListItem("", ""));
            foreach (DataRow dr in table.Rows)
                cbxJGBID.Items.Add(new ListItem(dr["XLXSJGB_JGBMC"].ToString().Trim(), dr["XLXSJGB_JGBID"].ToString().Trim()));
        }
        /// <summary>
        /// The copper (TJ) and aluminium (LJ) prices of the quotation date: the latest market
        /// prices (XLXSBJCLHQ) on or before it of the category's copper and aluminium materials,
        /// with or without tax; 0 where there is none.
        /// </summary>
        private Dictionary<string, string> GetTLJByRQ(string sRQ, string sBJFLID, bool bHS, string sJGBID)
        {
            QuotationCategory category = XLBJDUtils.GetBJFLXX(sBJFLID);
            Dictionary<string, string> prices = new Dictionary<string, string>();
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            foreach (KeyValuePair<string, string> material in new Dictionary<string, string> { { "TJ", category.XLXSBJFL_TBJCLID }, { "LJ", category.XLXSBJFL_LBJCLID } })
            {
                sql.Clear();
                sql.Add("select top 1 XLXSBJCLHQ_WSJG, XLXSBJCLHQ_HSJG from XLXSBJCLHQ where XLXSBJCLHQ_BJCLID = :pBJCLID and XLXSBJCLHQ_RQ <= :pRQ order by XLXSBJCLHQ_RQ desc");
                sql.ParamByName("pBJCLID").Value = material.Value;
                sql.ParamByName("pRQ").Value = CMISproConvert.ConvertDate(sRQ);
                DataSet ds = db.OpenDataSet(sql);
                prices[material.Key] = ds.Tables[0].Rows.Count == 0 ? "0" : ds.Tables[0].Rows[0][bHS ? "XLXSBJCLHQ_HSJG" : "XLXSBJCLHQ_WSJG"].ToString().Trim();
            }
            return prices;
        }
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
        /// <summary>
        /// 插入材料成本和净价因子: gives each line of the quotation that has none a net-price factor
        /// row (XLXSBJDJJYZ) and a material cost row (XLXSBJDCLCB): the materials of the line's
        /// finished material list (XLXSCLQD at 'ZZZZ', XLXSCLQDMX), at most 80, with their usage and
        /// the quotation's price of each (XLXSBJDCLHQ, with or without tax).
        /// </summary>
        private void InsertCLCBandJJYZ(TControlState state, string sBJDID, string sJGBID, string sUserId, string sUserName, string sBJU003, bool bHS)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("insert into XLXSBJDJJYZ(XLXSBJDJJYZ_BJDID, XLXSBJDJJYZ_XH) select XLXSBJDMX_BJDID, XLXSBJDMX_XH from XLXSBJDMX");
            sql.Add(" where XLXSBJDMX_BJDID = :pBJDID and not exists (select 1 from XLXSBJDJJYZ where XLXSBJDJJYZ_BJDID = XLXSBJDMX_BJDID and XLXSBJDJJYZ_XH = XLXSBJDMX_XH)");
            sql.ParamByName("pBJDID").Value = sBJDID;
            db.ExecSQL(sql);

            sql.Clear();
            sql.Add("select XLXSBJDMX_XH, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_XLBZID, XLXSBJDMX_DYDJID from XLXSBJDMX where XLXSBJDMX_BJDID = :pBJDID");
            sql.Add(" and not exists (select 1 from XLXSBJDCLCB where XLXSBJDCLCB_BJDID = XLXSBJDMX_BJDID and XLXSBJDCLCB_XH = XLXSBJDMX_XH)");
            sql.ParamByName("pBJDID").Value = sBJDID;
            foreach (DataRow line in db.OpenDataSet(sql).Tables[0].Rows)
            {
                sql.Clear();
                sql.Add("select top 80 XLXSCLQDMX_BJCLID, XLXSCLQDMX_CLYL, " + (bHS ? "XLXSBJDCLHQ_HSJG" : "XLXSBJDCLHQ_WSJG") + " as CLDJ");
                sql.Add(" from XLXSCLQD join XLXSCLQDMX on XLXSCLQDMX_CLQDID = XLXSCLQD_ID");
                sql.Add(" left join XLXSBJDCLHQ on XLXSBJDCLHQ_BJDID = :pBJDID and XLXSBJDCLHQ_BJCLID = XLXSCLQDMX_BJCLID");
                sql.Add(" where XLXSCLQD_WPID = 'ZZZZ' and XLXSCLQD_XLXHID = :pXLXHID and XLXSCLQD_XLGGID = :pXLGGID and XLXSCLQD_XLBZID = :pXLBZID and XLXSCLQD_DYDJID = :pDYDJID");
                sql.Add(" order by XLXSCLQDMX_BJCLID");
                sql.ParamByName("pBJDID").Value = sBJDID;
                sql.ParamByName("pXLXHID").Value = line["XLXSBJDMX_XLXHID"].ToString().Trim();
                sql.ParamByName("pXLGGID").Value = line["XLXSBJDMX_XLGGID"].ToString().Trim();
                sql.ParamByName("pXLBZID").Value = line["XLXSBJDMX_XLBZID"].ToString().Trim();
                sql.ParamByName("pDYDJID").Value = line["XLXSBJDMX_DYDJID"].ToString().Trim();
                DataTable materials = db.OpenDataSet(sql).Tables[0];

                sql.Clear();
                string columns = "", values = "";
                for (int i = 0; i < materials.Rows.Count; i++)
                {
                    string slot = (i + 1).ToString().PadLeft(2, '0');
                    columns += ",XLXSBJDCLCB_CLID" + slot + ",XLXSBJDCLCB_CLSL" + slot + ",XLXSBJDCLCB_CLDJ" + slot;
                    values += ",:pCLID" + slot + ",:pCLSL" + slot + ",:pCLDJ" + slot;
                    sql.ParamByName("pCLID" + slot).Value = materials.Rows[i]["XLXSCLQDMX_BJCLID"].ToString().Trim();
                    sql.ParamByName("pCLSL" + slot).Value = CMISproConvert.StrToFloat(materials.Rows[i]["XLXSCLQDMX_CLYL"].ToString(), 0);
                    sql.ParamByName("pCLDJ" + slot).Value = CMISproConvert.StrToFloat(materials.Rows[i]["CLDJ"].ToString(), 0);
                }
                sql.Add("insert into XLXSBJDCLCB(XLXSBJDCLCB_BJDID, XLXSBJDCLCB_XH" + columns + ") values(:pBJDID, :pXH" + values + ")");
                sql.ParamByName("pBJDID").Value = sBJDID;
                sql.ParamByName("pXH").Value = line["XLXSBJDMX_XH"];
                db.ExecSQL(sql);
            }
        }
        /// <summary>
        /// Registers the quotation's products that its price tables (sJGBID and the comma list
        /// sJGCIDS) do not hold yet, so that they get priced: as material lists waiting for their
        /// structure (XLXSCLQD, WPID blank) for a price table whose prices come from material
        /// lists (IsJGEJGB), else as empty lines of the price table (XLXSJGBMX).
        /// </summary>
        public static void InsertCLQDorJGBMX(TDatabase db, QueryBuilder sql, string sBJDID, string sJGBID, string sJGCIDS, CMISproSession session)
        {
            if (sJGBID.Trim().Equals("")) return;
            string[] aTables = (sJGBID + "," + sJGCIDS).Split(',').Select(t => t.Trim()).Where(t => t != "").ToArray();
            string sTables = string.Join(",", aTables.Select((t, i) => ":pJGB" + i));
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
                for (int i = 0; i < aTables.Length; i++) sql.ParamByName("pJGB" + i).Value = aTables[i];
            }
            sql.ParamByName("pBJDID").Value = sBJDID;
            db.ExecSQL(sql);
        }
    }
}
