/*
 * Handles saving of the record page. Before the save, it fills derived header fields, clears
 * values of hidden controls, zeroes marked factor columns and renumbers the grid rows. After the
 * save, it runs one database transaction that writes header price rows, copies detail lines,
 * stores factor values, recalculates and requeries the detail grid. It then syncs attachments and
 * side tables and rebuilds the form. The fields dberp, SQL, isSpecialCopy, quotationCategoryInfo
 * and parameterSettings are set in Master_AfterSaveAction before the helpers below read them, so
 * that order of calls must hold.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraraRia.N_MISPRO;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using System.Collections.Generic;
using BraraRia.N_MODEL.Page;
namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        /// <summary>
        /// Runs before the base save. Returning false stops the save, which happens only when
        /// generating the record number reports an error. Otherwise it ends by handing over to the
        /// base implementation.
        /// </summary>
        protected override bool Master_BeforeSaveAction(object sender, EventArgs e)
        {
            //确定修理所在地
            if (!customerCountyCombo.SelectedValue.Trim().Equals(""))
            {
                // Takes the most specific non-empty level: county first, then city, then province.
                // For example, an empty county and a city value "X" give "X". If all three are
                // empty, the region is "".
                regionIdField.Value = customerCountyCombo.SelectedValue.Trim();
            }
            else if (!customerCityCombo.SelectedValue.Trim().Equals(""))
            {
                regionIdField.Value = customerCityCombo.SelectedValue.Trim();
            }
            else if (!customerProvinceCombo.SelectedValue.Trim().Equals(""))
            {
                regionIdField.Value = customerProvinceCombo.SelectedValue.Trim();
            }
            else
            {
                regionIdField.Value = "";
            }

            string sErrMsg; string newID;

            // Only inserts and copies get a number, applicant and price-book marker. A number
            // already present in the text box is kept rather than regenerated.
            if (ControlState == TControlState.Insert || ControlState == TControlState.Copy)
            {
                if (txtBJDID.Text.Trim().Equals(""))
                {
                    //生成编级单号
                    sErrMsg = string.Empty;
                    newID = string.Empty;
                    // Receives the region chosen just above, so the region must be set first. The
                    // new number and any error come back through the ref arguments, and a
                    // non-empty error aborts the save.
                    XLBJDUtils.GetBJDID(regionIdField.Value.Trim(), categoryCombo.SelectedValue.Trim(), usageUnitCombo.SelectedValue.Trim(), 100860000/*本地修旧*/, txtTJ.Value, ref newID, ref sErrMsg);

                    if (!string.IsNullOrEmpty(sErrMsg))
                    {
                        ShowMessage(sErrMsg);
                        return false;
                    }
                    txtBJDID.Text = newID;
                }

                //设置申请人
                txtSQR.Value = CurSession.UserName;
                txtSQRGH.Value = CurSession.UserId;
                txtSQRID.Value = CurSession.RYID;
                // Uses DateTime.Now.ToString(), so the stored text follows the current culture's
                // date format.
                applyDateField.Value = System.DateTime.Now.ToString().Trim();

                //设置拆分维料时默认计费价格本
                TDatabase planDb = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder planSql = new QueryBuilder(planDb);
                planSql.Clear();
                // Only existence matters here: top 1 checks whether the chosen category has at
                // least one linked row.
                planSql.Add("select top 1 XLXSBJFLBJRHQCL_BJCLID from XLXSBJFLBJRHQCL where XLXSBJFLBJRHQCL_BJFLID=:pBJFLID");
                planSql.ParamByName("pBJFLID").Value = categoryCombo.SelectedValue.Trim();
                DataSet dsPlan = planDb.OpenDataSet(planSql);
                // If the category has any split entry, the fixed marker value replaces the price
                // table picked in the combo.
                if (dsPlan.Tables[0].Rows.Count > 0)
                {
                    txtCLJGBID.Value = "ZZZZZZZZ";
                }
                else
                {
                    txtCLJGBID.Value = cbxJGBID.SelectedValue.Trim();
                }
            }

            //设置维护信息
            txtWHR.Text = CurSession.UserName.Trim();
            txtWHRID.Value = CurSession.UserId.Trim();
            modifiedTime.Value = CMISproConvert.ConvertTime(System.DateTime.Now.ToString());
            // Copies the number into the entity, including one generated a few lines earlier.
            entity.BJDID = txtBJDID.Text;

            //如果按期限内容分类，重新给【所要求期限内容】赋值
            if (paymentTermsCombo.Visible == false)
            {
                // A hidden terms combo is cleared. A visible one is copied into the text box so
                // the text box holds what gets stored.
                paymentTermsCombo.SelectedValue = "";
            }
            else
            {
                paymentTermsBox.Text = paymentTermsCombo.SelectedValue;
            }
            //如果不可见，则直接不存储，保存时清空一下
            if (cbxPJLX.Visible == false)
            {
                cbxPJLX.SelectedValue = "";
            }
            if (txtTJ.Visible == false)
            {
                txtTJ.Value = 0;
            }
            if (txtLJ.Visible == false)
            {
                txtLJ.Value = 0;
            }

            // First display sequence number on the current page. For example, PageSize 20 on page
            // 3 gives 20*2+1 = 41, and the rows below are then numbered 41, 42 and so on.
            int iCount = this.pgBar.PageSize * (this.pgBar.CurrentPageIndex-1) + 1;
            detailGrid.BeginUpdate();
            // The text is a comma list of entries whose part before '|' is a factor code. An entry
            // ending in "()" makes its TZYZ_ column read "0" in every non-deleted new row. For
            // example, "BJ01|x()" sets TZYZ_BJ01 to "0".
            string[] sArr = txtBJDYZ.Text.Trim().Split(new char[] { ',' });
            foreach (GridViewRow tr in detailGrid.NewRows) 
            {
                if (!tr.Attributes["EditAction"].Equals("D"))
                {
                    for (int j = 0; j < detailGrid.Columns.Count; j++)
                    {
                        if (detailGrid.Columns[j].DataField.StartsWith("TZYZ_"))
                        {
                            for (int k = 0; k < sArr.Length; k++)
                             {
                                 if (detailGrid.Columns[j].DataField.Equals("TZYZ_" + sArr[k].Split('|')[0]) && sArr[k].EndsWith("()")) detailGrid.EditRow(tr, detailGrid.Columns[j].DataField, "0");
                             }
                        }
                    }
                }

                //重建显示顺序
                if (!IsFilterState())
                {
                    // Deleted rows get no number and do not advance the counter. Under a filter no
                    // row is renumbered at all.
                    if (!tr.Attributes["EditAction"].Equals("D") && iCount > 0)
                    {
                        detailGrid.EditRow(tr, "XLXSBJDMX_XSSX", System.Convert.ToString(iCount++));
                    }
                }

            }

            // The customer ID comes from the free-text box when it is shown, otherwise from the
            // combo.
            if (this.txtKHID.Visible)
            { 
              txtHidKHID.Value = this.txtKHID.Text.Trim();
            }
            else
            {
              txtHidKHID.Value = this.customerCombo.SelectedValue.Trim();
            }

            // Closes the edit batch opened before the row loop, so all EditRow changes above fall
            // inside it.
            detailGrid.EndUpdate();
            // Master_AfterSaveAction reads State to decide whether workflow IDs are recorded.
            State = ControlState;
            return base.Master_BeforeSaveAction(sender, e);
        }

        /// <summary>
        /// Runs after the base save. It stores the baselines, records workflow IDs for non-edit
        /// saves and renumbers lines. It then does all database writes in one transaction and
        /// requeries the grid. On any exception it rolls back and returns false, which skips the
        /// post-commit sync, the region recalculation and the form reload.
        /// </summary>
        protected override bool Master_AfterSaveAction(object sender, EventArgs e)
        {
            //保存原值
            txtTXYold.Value = cbxTXY.SelectedValue.Trim();
            txtTXY.Text = cbxTXY.SelectedValue.Trim();


            //记录业务流程信息（新增和复制时）
            if (!(State == TControlState.Edit))
            {
                // Recorded for every state other than Edit, which covers inserts and copies.
                txtWFID.Value = _CurWorkFlow.WFID;
                txtWFINST.Value = _CurWorkFlow.WFInst.ToString();
                txtWPID.Value = _CurWorkFlow.WPID;
            }

            workflowStatusBox.Text = this._CurWorkFlow.GetWPName(txtWFID.Value.Trim(), txtWPID.Value.Trim());
            // The returned row count feeds the page step-back check further down. It is 0 under a
            // filter, where no count is taken.
            iCountMX = FixDisplaySequence();
            // The message held in the field is kept aside and the field is cleared. That way, text
            // written to it by later steps can be shown separately after commit.
            sLogicValid = txtLogicValid.Value.Trim();
            txtLogicValid.Value = "";

            //从单据库找到对应的信息
            string oldBJFLID = "";
            string oldJGBID = "";

            dberp = TContextDatabases.GetDatabase("DBERP");
            SQL = new QueryBuilder(dberp);

            SQL.Clear();
            SQL.Add("select XLXSBJD_BJFLID,XLXSBJD_SYDWID,XLXSBJD_FKQXNR,XLXSBJD_PJLX,");
            SQL.Add("       XLXSBJD_BJRQ,XLXSBJD_JGBID,XLXSBJD_TJ,XLXSBJD_LJ,");
            SQL.Add("       XLXSBJD_BJSM,XLXSBJD_SQRGH ");
            SQL.Add("  from XLXSBJD");
            SQL.Add(" where XLXSBJD_BJDID=:pOLDBJDID");
            // Looks up the record named in txtOLDBJDID2. After a successful save this field is set
            // to the current number, so later saves find the saved record itself rather than a
            // copy source.
            SQL.ParamByName("pOLDBJDID").Value = txtOLDBJDID2.Value;
            dsOLDBJD = dberp.OpenDataSet(SQL);
            if (dsOLDBJD.Tables[0].Rows.Count > 0)
            {
                //如果存在原单，说明是复制过来的，取原单的分类和价格本
                oldBJFLID = dsOLDBJD.Tables[0].Rows[0]["XLXSBJD_BJFLID"].ToString().Trim();
                oldJGBID = dsOLDBJD.Tables[0].Rows[0]["XLXSBJD_JGBID"].ToString().Trim();
            }
            sErrMsg = "";
            // Both lookups happen before the transaction. HandleHeadForInsertOrCopy and
            // ShowBJSLYZZCheckOrZDFX read them.
            quotationCategoryInfo = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
            parameterSettings = XLBJDUtils.GetXLXSBJPZXX(100860000/*本地修旧*/);

            try
            {
                dberp.BeginTrans();

                // isSpecialCopy is true only for a copy that keeps the source's category and price book,
                // and only when the config flag is "Y". In that case the header price rows are
                // copied verbatim instead of rebuilt.
                isSpecialCopy = false;
                if (!oldBJFLID.Equals("") && !oldJGBID.Equals("")
                    && categoryCombo.SelectedValue.Trim().Equals(oldBJFLID)
                    && cbxJGBID.SelectedValue.Trim().Equals(oldJGBID)
                    && ctrlState.Value.Equals("C")
                    && parameterSettings.XLXSBJPZ_BJDWQFZ.Equals("Y")
                    )
                {
                    isSpecialCopy = true;
                }

                //处理表头
                HandleHeadForInsertOrCopy();
                CopyDetailRowsForCopy();
                HandleMinPriceAfterCopy();
                SaveDetailYZZ();

                // Makes the saved record the reference for the next save, both as the old number
                // and as the old price book.
                txtOLDBJDID2.Value = txtBJDID.Text.Trim();
                txtOldJGBID.Value = cbxJGBID.SelectedValue.Trim();

                InsertCLQDorJGBMX(dberp, SQL, this.txtBJDID.Text.Trim(), cbxJGBID.SelectedValue.Trim(), txtJGCIDS.Text.Trim(), CurSession);

                XLBJDCalcUtils.CalBJDTLZL(dberp, SQL, txtBJDID.Text.Trim());

                // This steps back one page when the current page now starts past the last row. For
                // example, with PageSize 20, page 3 and 40 rows, 2*20 >= 40, so the grid moves to
                // page 2. Under a filter no count is taken and the page stays.
                if (pgBar.CurrentPageIndex != 1 && !IsFilterState() && ((pgBar.CurrentPageIndex - 1) * pgBar.PageSize >= iCountMX))
                {
                    pgBar.CurrentPageIndex = pgBar.CurrentPageIndex - 1;
                }

                // Paging and every filter value are handed to the entity before Query. The rebound
                // grid then shows the same page and the same filtered set as before the save.
                entity.XLXSBJDMX.curPageIndex = pgBar.CurrentPageIndex;
                entity.XLXSBJDMX.curPageSize = pgBar.PageSize;

                entity.XLXSBJDMX.sXSSXFilter = txtXSSXFilter.Value;
                entity.XLXSBJDMX.sXLXHIDFilter = txtXLXHIDFilter.Value;
                entity.XLXSBJDMX.sXLGGIDFilter = txtXLGGIDFilter.Value;
                entity.XLXSBJDMX.sXLBZIDFilter = txtXLBZIDFilter.Value;
                entity.XLXSBJDMX.sDYDJIDFilter = txtDYDJIDFilter.Value;
                entity.XLXSBJDMX.sXLYSIDFilter = txtXLYSIDFilter.Value;
                entity.XLXSBJDMX.sBJCPFilter = txtBJCPFilter.Value;
                entity.XLXSBJDMX.sCPMLFilter = txtCPMLFilter.Value;
                entity.XLXSBJDMX.sZHCPMLFilter = compositeCategoryFilterField.Value;
                entity.XLXSBJDMX.sJGBBJFilter = txtJGBBJFilter.Value;
                entity.XLXSBJDMX.sZDXJJCLFilter = txtZDXJJCLFilter.Value;
                entity.XLXSBJDMX.sBZFilter = txtBZFilter.Value;
                entity.XLXSBJDMX.sBZBJDIDFilter = PageParam.GetRTrimString("BZBJDID");
                entity.XLXSBJDMX.sCPCFXLBZ = PageParam.GetRTrimString("CPCFXLBZ");
                entity.XLXSBJDMX.BJDID = txtBJDID.Text.Trim();
                entity.XLXSBJDMX.sXSYZJEFilter = salesAmountFilterBox.Text.Trim();
                entity.XLXSBJDMX.Query();

                detailGrid.DataSource = entity.XLXSBJDMX.Entites;
                detailGrid.DataBind();

                // Marks the grid's pending data as saved once it has been rebound from the
                // database.
                detailGrid.SaveDataInfo.SaveDataFlag = DSaveDataFlag.OK;

                ShowBJSLYZZCheckOrZDFX(dberp, SQL, txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), GetOption(100860000, "BJU003"), quotationCategoryInfo.XLXSBJFL_XTCPBJYZ);

                // A separate configuration set supplies the flag that controls project-name
                // maintenance.
                ParameterSettings pzBase = XLBJDUtils.GetXLXSBJPZXX(100860068);

                //===================================================
                //===== 配置项是Y表示要对项目名称进行维护（先删除后插入）
                //===================================================
                if (pzBase.XLXSBJPZ_XMMCCZCF == "Y")
                {
                    // The project-name rows are deleted and reinserted only when the name differs
                    // from the one stored after the last save.
                    if (!txtOLDXM.Value.Equals(this.txtXM.Text.Trim()))
                    {
                        DelXLXSBJZDCZ(dberp, SQL, this.txtBJDID.Text.Trim());
                        InsXLXSBJZDCZ(dberp, SQL, this.txtBJDID.Text.Trim(), this.txtXM.Text.Trim(), CurSession);
                    }
                }
                //=================================================
                //===== 项目名称变化情况存储，方便下一次再比较
                //=================================================
                txtOLDXM.Value = this.txtXM.Text.Trim();

                // Depends on txtOLDBJDID, a different field from txtOLDBJDID2 used above, and runs
                // only when it is non-empty.
                if (!txtOLDBJDID.Value.Trim().Equals("")) XLBJDUtils.UpdateTJBZ(dberp, SQL, this.txtBJDID.Text.Trim(), "Insert");

                //====================
                //===== 存储附件信息
                //====================
                SaveFJXXParams();

                dberp.CommitTrans();
            }
            catch (System.Exception ex)
            {
                // Discards every write made since BeginTrans. The message is prefixed with
                // sErrMsg, which was reset to "" before the transaction unless a step set it.
                dberp.RollbackTrans();
                ShowMessage(sErrMsg + " " + ex.Message);
                txtLogicValid.Value = "";
                return false;
            }
            // Shown only after commit: first the text that steps inside the transaction left in
            // the field, then the text kept aside before them.
            if (!txtLogicValid.Value.Trim().Equals("")) ShowMessage(txtLogicValid.Value);
            if (!sLogicValid.Trim().Equals("")) ShowMessage(sLogicValid);
            txtLogicValid.Value = "";

            // These become the baseline for the copper and aluminium price comparison in edit mode on
            // the next save.
            txtOLDTJ.Value = this.txtTJ.Value.ToString();
            txtOLDLJ.Value = this.txtLJ.Value.ToString();
            entity.sYBJDID = "";
            // Sets the attachment panel's state for the saved record number.
            setFJXXControlState(attachmentPanel, false, txtBJDID.Text, true, "");
            //同步附件
            XLXSBJFJXX.UpdateLBXSFJXX(txtBJDID.Text.Trim());

            // Runs after the commit and outside the transaction, so a failure here does not undo
            // the save.
            XLBJDUtils.SyncXLXSBJXLGGTHB_ByXLXSBJDMX_Batch(dberp, CurSession, txtBJDID.Text.Trim());
            //===================================
            //===== 所在地变化时恢复原值并重新计算
            //===================================
            if (regionIdField.Value.Trim() != oldRegionIdField.Value.Trim())
            {
                regionIdField.Value = oldRegionIdField.Value.Trim();
                try
                {
                    TDatabase database1 = TContextDatabases.GetDatabase("DBERP");
                    QueryBuilder SQL1 = new QueryBuilder(database1);

                    Dictionary<string, string> givenParams = new Dictionary<string, string>();
                    // Only the part before the first '|' of the returned text is passed on.
                    givenParams.Add("sTJYSListYF", XLBJDUtils.GetBJFLSYYFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[0].Trim());

                    string errMsg = "";
                    XLBJDUtils.AddXLXSBJDYZZ0(database1, this.txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), this.GetOption(100860000, "BJU003"), givenParams, false, "", 0, false, false, false, ref errMsg);
                    XLBJDCalcUtils.CalcAfterBJDYZZChange(database1, SQL1, this.txtBJDID.Text.Trim(), 1, "", false, false, false
                        , "", System.DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref errMsg);
                    if (!errMsg.Equals("")) ShowMessage(errMsg);
                }
                catch (System.Exception ex) { ShowMessage(ex.Message); }
            }

            //重新绑定Grid
            LoadRecord();
            RefreshForm();
            SetControlState();


            FormAreaUpdate();
            return base.Master_AfterSaveAction(sender, e);
        }

        /// <summary>
        /// Renumbers stored lines only when no filter is active and returns the count from
        /// SetXssxAfterSave. It also writes the count to iCountMX, which the caller reads.
        /// </summary>
        private int FixDisplaySequence()
        {
            iCountMX = 0;

            //重建显示顺序
            if (!IsFilterState())
            {
                iCountMX = SetXssxAfterSave(this.txtBJDID.Text.Trim());
            }
            return iCountMX;
        }

        /// <summary>
        /// The factor values that the grid holds for its inserted and changed lines (TZYZ_BJnn)
        /// are stored with the line (XLXSBJDYZZ0_YZZnn).
        /// </summary>
        private void SaveDetailYZZ()
        {
            // Runs inside the caller's transaction on dberp and SQL, so those must already be set.
            foreach (GridViewRow tr in detailGrid.NewRows)
            {
                // Only rows marked inserted ("I") or updated ("U") are stored. Deleted and
                // unchanged rows are skipped.
                if (!tr.Attributes["EditAction"].Equals("I") && !tr.Attributes["EditAction"].Equals("U")) continue;
                Dictionary<string, double> dicYZZ = new Dictionary<string, double>();
                for (int j = 0; j < detailGrid.Columns.Count; j++)
                {
                    string sField = detailGrid.Columns[j].DataField;
                    // The key is the column name without its five-character "TZYZ_" prefix. For
                    // example, "TZYZ_BJ03" holding "1.5" becomes key "BJ03" with value 1.5, and
                    // text that does not parse becomes 0. Codes for which YZZColumn returns null
                    // are left out.
                    if (sField.StartsWith("TZYZ_") && XLBJDUtils.YZZColumn(sField.Substring(5)) != null)
                        dicYZZ[sField.Substring(5)] = CMISproConvert.StrToFloat(detailGrid.GetValueByFieldName(sField, tr), 0);
                }
                // The line is identified by its XLXSBJDMX_XH value parsed as an integer.
                XLBJDUtils.SaveXLXSBJDYZZ0(dberp, SQL, txtBJDID.Text.Trim(), CMISproConvert.StrToInt(detailGrid.GetValueByFieldName("XLXSBJDMX_XH", tr)), dicYZZ);
            }
        }

        #region 处理表头，编级单的拆分与回填
        /// <summary>
        /// 处理表头
        /// </summary>
        private void HandleHeadForInsertOrCopy()
        {
            // Branches on the control-state code: "I" and "C" write header price rows, and "E"
            // only updates them. Any other code does nothing.
            if (ctrlState.Value.Equals("I") || ctrlState.Value.Equals("C"))
            {
                // A qualifying copy reproduces the source record's two header price tables row for
                // row. The rows are re-keyed to the new number and stamped with the current user
                // and time.
                if (ctrlState.Value.Equals("C") && isSpecialCopy)
                {
                    // SQL is a shared builder, so it is cleared before each new statement.
                    SQL.Clear();
                    SQL.Add("insert into XLXSBJDCLHQ(XLXSBJDCLHQ_BJDID,XLXSBJDCLHQ_BJCLID,XLXSBJDCLHQ_WSJG,XLXSBJDCLHQ_HSJG,XLXSBJDCLHQ_WSJGF,XLXSBJDCLHQ_HSJGF,");
                    SQL.Add("                        XLXSBJDCLHQ_JGYBJCLID1,XLXSBJDCLHQ_WSJG1,XLXSBJDCLHQ_HSJG1,XLXSBJDCLHQ_JGBL1, ");
                    SQL.Add("                        XLXSBJDCLHQ_WHR,XLXSBJDCLHQ_WHRID,XLXSBJDCLHQ_WHSJ)");
                    SQL.Add("        select :pBJDID, XLXSBJDCLHQ_BJCLID,XLXSBJDCLHQ_WSJG,XLXSBJDCLHQ_HSJG,XLXSBJDCLHQ_WSJGF,XLXSBJDCLHQ_HSJGF,");
                    SQL.Add("        XLXSBJDCLHQ_JGYBJCLID1,XLXSBJDCLHQ_WSJG1,XLXSBJDCLHQ_HSJG1,XLXSBJDCLHQ_JGBL1,");
                    SQL.Add("          :pWHR,:pWHRID,:pWHSJ ");
                    SQL.Add("         from XLXSBJDCLHQ");
                    SQL.Add("         where XLXSBJDCLHQ_BJDID= :pOldBJDID ");
                    SQL.ParamByName("pBJDID").Value = this.txtBJDID.Text.Trim();
                    SQL.ParamByName("pOldBJDID").Value = this.txtOLDBJDID2.Value;
                    SQL.ParamByName("pWHR").Value = CurSession.UserName;
                    SQL.ParamByName("pWHRID").Value = CurSession.UserId;
                    // The time is read separately for each statement, so the two tables' stamps
                    // can differ slightly.
                    SQL.ParamByName("pWHSJ").Value = DateTime.Now;
                    dberp.ExecSQL(SQL);

                    SQL.Clear();
                    SQL.Add("insert into XLXSBJDWLHQ(XLXSBJDWLHQ_BJDID,XLXSBJDWLHQ_WLID,XLXSBJDWLHQ_WSJG,XLXSBJDWLHQ_HSJG,XLXSBJDWLHQ_WSJGF,XLXSBJDWLHQ_HSJGF,");
                    SQL.Add("                        XLXSBJDWLHQ_JGYBJCLID1,XLXSBJDWLHQ_WSJG1,XLXSBJDWLHQ_HSJG1,XLXSBJDWLHQ_JGBL1,");
                    SQL.Add("                        XLXSBJDWLHQ_WHR,XLXSBJDWLHQ_WHRID,XLXSBJDWLHQ_WHSJ)");
                    SQL.Add("        select :pBJDID, XLXSBJDWLHQ_WLID,XLXSBJDWLHQ_WSJG,XLXSBJDWLHQ_HSJG,XLXSBJDWLHQ_WSJGF,XLXSBJDWLHQ_HSJGF, ");
                    SQL.Add("        XLXSBJDWLHQ_JGYBJCLID1,XLXSBJDWLHQ_WSJG1,XLXSBJDWLHQ_HSJG1,XLXSBJDWLHQ_JGBL1,");
                    SQL.Add("          :pWHR,:pWHRID,:pWHSJ ");
                    SQL.Add("         from XLXSBJDWLHQ");
                    SQL.Add("         where XLXSBJDWLHQ_BJDID= :pOldBJDID ");
                    SQL.ParamByName("pBJDID").Value = this.txtBJDID.Text.Trim();
                    SQL.ParamByName("pOldBJDID").Value = this.txtOLDBJDID2.Value;
                    SQL.ParamByName("pWHR").Value = CurSession.UserName;
                    SQL.ParamByName("pWHRID").Value = CurSession.UserId;
                    SQL.ParamByName("pWHSJ").Value = DateTime.Now;
                    dberp.ExecSQL(SQL);
                }
                else
                {
                    // When IsJGEJGB holds for the chosen price book, the rows are built in one
                    // call that also takes the copper and aluminium values. Otherwise rows are
                    // written only when JLBJDHQChecked holds, and if it does not, no header price
                    // rows are written.
                    if (XLBJDUtils.IsJGEJGB(cbxJGBID.SelectedValue.Trim()))
                    {
                        XLBJDUtils.InsertXLXSBJDCLHQ_WLHQ(dberp, SQL, quotationCategoryInfo.XLXSBJFL_BJDHQLY, txtBJDID.Text.Trim(), this.quotationDateBox.Text.Trim(), includeTaxCheck.Checked, quotationCategoryInfo.XLXSBJFL_TBJCLID, quotationCategoryInfo.XLXSBJFL_LBJCLID, txtTJ.Value, txtLJ.Value, CurSession.UserName, CurSession.UserId, this.cbxJGBID.SelectedValue.Trim());
                    }
                    else
                    {
                        if (quotationCategoryInfo.JLBJDHQChecked())
                        {
                            XLBJDUtils.InsertXLXSBJDCLHQ_WLHQ_WithJGBHQ(dberp, SQL, quotationCategoryInfo.XLXSBJFL_BJDHQLY, txtBJDID.Text.Trim(), this.quotationDateBox.Text.Trim(), CurSession.UserName, CurSession.UserId, this.cbxJGBID.SelectedValue.Trim());

                            // Runs right after the insert so the new rows are adjusted to the
                            // current copper and aluminium values.
                            XLBJDUtils.UpdateBJDHQByTLJ(dberp, SQL, txtBJDID.Text.Trim(), quotationCategoryInfo.XLXSBJFL_TBJCLID, quotationCategoryInfo.XLXSBJFL_LBJCLID, txtTJ.Value, txtLJ.Value, includeTaxCheck.Checked, CurSession.UserId, CurSession.UserName);
                        }
                    }
                }
            }
            else if (ctrlState.Value.Equals("E"))
            {
                // In edit mode the prices are redistributed only when the copper or aluminium price
                // differs, as a string, from the values stored after the last save.
                if (!txtOLDTJ.Value.Equals(this.txtTJ.Value.ToString()) || !txtOLDLJ.Value.Equals(this.txtLJ.Value.ToString()))
                {
                    // Compares against the baselines written after the previous successful save.
                    XLBJDUtils.UpdateBJDHQByTLJ(dberp, SQL, txtBJDID.Text.Trim(), quotationCategoryInfo.XLXSBJFL_TBJCLID, quotationCategoryInfo.XLXSBJFL_LBJCLID, txtTJ.Value, txtLJ.Value, includeTaxCheck.Checked, CurSession.UserId, CurSession.UserName);
                }
            }
        }
        #endregion
    }
}
