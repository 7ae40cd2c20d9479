/*
 * Overrides the record-page hooks of BDOBillBase so that one bill keyed by BJDID can be loaded,
 * started empty, copied, edited or cleared. Most hooks call the base version first and then adjust
 * form fields, hidden snapshot fields and the attachment panel. LoadRecord rebuilds the province,
 * city and county selection from the XZQH table and sets entity.fCanE from two existence queries.
 * InitQueryString passes entity.BJDID and the detail-grid filters on before the base query runs,
 * and the header-menu hook runs the same detail query without paging and writes it to an .xls file
 * that the browser downloads. The sReportTag field links these two: ReportRecordSetAdd sets it to
 * "Y" so the next InitQueryString skips the paging and filter copy, and InitQueryString always
 * sets it back to "N".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Security;

using System.Data;
using System.Data.SqlClient;

using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
using Newtonsoft.Json;

using BraraRia.N_CONTROL;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        /// <summary>
        /// The snapshot assignments below copy values as they stand right after base.LoadRecord, so
        /// moving them above that call would snapshot the previous form state instead of the loaded
        /// record.
        /// </summary>
        protected override void LoadRecord()
        {
            base.LoadRecord();

            // Shows the name of the workflow step for the trimmed WFID and WPID pair taken from
            // the hidden fields the base has just filled.
            workflowStatusBox.Text = _CurWorkFlow.GetWPName(txtWFID.Value.Trim(), txtWPID.Value.Trim());

            // txtJZBJHS mirrors the tax checkbox as "Y" or "N" and is never left blank.
            if (includeTaxCheck.Checked)
                txtJZBJHS.Text = "Y";
            else
                txtJZBJHS.Text = "N";

            // 保存旧加价
            txtOLDTJ.Value = txtTJ.Value.ToString();
            txtOLDLJ.Value = txtLJ.Value.ToString();

            // 记录变更客户之前的客户
            txtBGQKHID.Value = txtKHID.Text;
            txtBGQKH.Value = txtKH.Text;

            // The payment terms combo is driven by the text box the base filled, trimmed, so the
            // two show the same code after a load.
            paymentTermsCombo.SelectedValue = paymentTermsBox.Text.Trim();

            // txtOLDBJDID is emptied on every load while txtOLDBJDID2 keeps the loaded id; in
            // OnCopyRecorder the first chooses the branch numbering path and the second is the
            // source for attachments.
            txtOLDBJDID.Value = "";
            txtOLDBJDID2.Value = txtBJDID.Text.Trim();

            // 记录旧价格表ID
            txtOldJGBID.Value = cbxJGBID.SelectedValue.Trim();
            txtOLDXM.Value = txtXM.Text.Trim();
            // Keeps the region id as loaded, next to the OLD and BGQ snapshots taken above.
            oldRegionIdField.Value = regionIdField.Value;

            // One DBERP database and one QueryBuilder serve every lookup in this method, and Clear
            // is called before each new statement so parameters from the previous statement do not
            // carry over.
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);

            sql.Clear();
            // Looks up the stored region id; when no row comes back, for example for a blank id,
            // all three region combos keep whatever values they already had.
            sql.Add("select XZQH_XZQHID,XZQH_FID,XZQH_PROVINCE,XZQH_CITY,XZQH_COUNTY from XZQH where XZQH_XZQHID = :pXZQHID ");
            sql.ParamByName("pXZQHID").Value = regionIdField.Value.Trim();
            DataSet ds_xzqh = db.OpenDataSet(sql);
            if (ds_xzqh.Tables[0].Rows.Count > 0)
            {
                // A row whose parent id is "86" is treated as a province: its own id goes into the
                // province combo, and city and county are blanked.
                if (ds_xzqh.Tables[0].Rows[0]["XZQH_FID"].ToString().Trim().Equals("86"))
                {
                    customerProvinceCombo.SelectedValue = ds_xzqh.Tables[0].Rows[0]["XZQH_XZQHID"].ToString().Trim();
                    customerCityCombo.SelectedValue = "";
                    customerCountyCombo.SelectedValue = "";
                }
                else
                {
                    // A row with an empty county column is treated as a city, so its parent is the
                    // province. Otherwise the row is a county, its parent is the city, and a
                    // second lookup of that city row supplies the province from the city's parent.
                    // Example: county C with parent T, and row T with parent P, gives province P,
                    // city T, county C.
                    if (ds_xzqh.Tables[0].Rows[0]["XZQH_COUNTY"].ToString().Trim().Equals(""))
                    {
                        customerProvinceCombo.SelectedValue = ds_xzqh.Tables[0].Rows[0]["XZQH_FID"].ToString().Trim();
                        customerCityCombo.SelectedValue = ds_xzqh.Tables[0].Rows[0]["XZQH_XZQHID"].ToString().Trim();
                        customerCountyCombo.SelectedValue = "";
                    }
                    else
                    {
                        customerCityCombo.SelectedValue = ds_xzqh.Tables[0].Rows[0]["XZQH_FID"].ToString().Trim();
                        customerCountyCombo.SelectedValue = ds_xzqh.Tables[0].Rows[0]["XZQH_XZQHID"].ToString().Trim();

                        sql.Clear();
                        sql.Add("select XZQH_XZQHID,XZQH_FID,XZQH_PROVINCE,XZQH_CITY,XZQH_COUNTY from XZQH where XZQH_XZQHID = :pXZQHID ");
                        sql.ParamByName("pXZQHID").Value = ds_xzqh.Tables[0].Rows[0]["XZQH_FID"].ToString().Trim();
                        DataSet ds_xzqh_city = db.OpenDataSet(sql);
                        // If the city row is missing, the province combo keeps its earlier value
                        // while city and county are already set.
                        if (ds_xzqh_city.Tables[0].Rows.Count > 0)
                        {
                            customerProvinceCombo.SelectedValue = ds_xzqh_city.Tables[0].Rows[0]["XZQH_FID"].ToString().Trim();
                        }
                    }
                }
            }

            // entity.fCanE is false when any XLXSBJDBDMX row for this id has a BDBZ other than
            // '0', or when a BJD row with the same id exists; it becomes true only when both
            // lookups return no rows.
            sql.Clear();
            sql.Add("select  top 1 XLXSBJDBDMX_BJDID from XLXSBJDBDMX where XLXSBJDBDMX_BJDID = :pBJDID and XLXSBJDBDMX_BDBZ <> '0' ");
            sql.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
            DataSet ds_bdmx = db.OpenDataSet(sql);

            if (ds_bdmx.Tables[0].Rows.Count > 0)
                entity.fCanE = false;
            else
            {
                sql.Clear();
                sql.Add("select 1 from BJD where BJD_BJDID = :pBJDID");
                sql.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                DataSet ds_bjd = db.OpenDataSet(sql);

                if (ds_bjd.Tables[0].Rows.Count > 0)
                    entity.fCanE = false;
                else
                    entity.fCanE = true;
            }

            // 自动撞单提醒
            if (!Page.IsPostBack)
            {
                // Configuration 100860068 holds a comma-separated list of work item ids. Wrapping
                // both the list and the current WPID in commas makes Contains match whole entries
                // only: for the list "A1,A12", WPID "A1" matches ",A1," but WPID "A" does not. An
                // empty list skips the alert.
                string zdqrwpid = XLBJDUtils.GetXLXSBJPZXX(100860068).XLXSBJPZ_ZDQRWPID;

                if (!zdqrwpid.Equals(""))
                {
                    if (("," + zdqrwpid + ",").Contains("," + txtWPID.Value.Trim() + ","))
                    {
                        if (!txtZDZDLX.Value.Trim().Equals(""))
                        {
                            // The reason text is HTML-encoded and placed inside a single-quoted
                            // JavaScript string, and the alert is delayed by 100 ms. The fixed
                            // registration key means the script is added at most once per
                            // response.
                            string strZDZDLX = Server.HtmlEncode(txtZDZDLX.Value.Trim());
                            string scri =
                                 string.Format("window.setTimeout(function(){{ alert('自动撞单提醒：' + '{0}' + ''); }}, 100);", strZDZDLX);

                            this.ClientScript.RegisterStartupScript(GetType(), "Script_SHowMesage", scri, true);
                        }
                    }
                }
            }

            if (Page.IsPostBack)
            {
                // Attachments are only reloaded here on postback. They use an empty mode letter
                // and the state flag false, whereas the edit and copy hooks pass true. The ids
                // list depends on the category and on the three Y/N flag fields.
                string ids = XLBJDUtils.GetHidJSLMList(categoryCombo.SelectedValue.Trim(), IsXjyFlag.Value.Equals("Y"),
                                                   IsSjyFlag.Value.Equals("Y"), IsHjyFlag.Value.Equals("Y"));

                // 加载附件信息
                LoadFJXX(true, "", txtBJDID.Text, attachmentPanel, ids);
            
                // 控制附件规则
                setFJXXControlState(attachmentPanel, false, txtBJDID.Text, true, "");
            }

            // This overwrites txtKHID from the hidden txtHidKHID after the BGQ snapshot has
            // already copied the earlier txtKHID, so the snapshot holds the value from before this
            // line.
            txtKHID.Text = txtHidKHID.Value.Trim();
            customerCombo.SelectedValue = txtHidKHID.Value.Trim();

            InitLable_TLJ();

            if (!Page.IsPostBack)
            {
                // 根据工作项找到配置
                string sBZSWID = BraraRia.N_WORKFLOW.TWorkflow.Utils.WFGetBZSWID("XLXSBJ_BJD", txtWPID.Value.Trim());

                // Runs on first render only. Payment detail rows are inserted when configuration
                // 100860000 has XSZBXX set to "Y" and the step resolved for this work item is
                // "0030" or "ZZZZ". Nothing here checks whether rows were inserted on an earlier
                // first render.
                if (XLBJDUtils.GetXLXSBJPZXX(100860000).XLXSBJPZ_XSZBXX == "Y" && (sBZSWID == "0030" || sBZSWID == "ZZZZ"))
                {
                    // 插入付款明细
                    XLBJDUtils.InsertFKMX(this.CurSession, txtBJDID.Text.Trim());
                }
            }
            // The MH label follows the visibility of lblJGBID as it stands at the end of the load,
            // after every step above has run.
            lblJGBIDMH.Visible = lblJGBID.Visible;
        }

        /// <summary>
        /// Resets a freshly created record: workflow and snapshot fields are emptied, the current
        /// user becomes the maintainer, and the tax checkbox starts checked with txtJZBJHS set to
        /// match it.
        /// </summary>
        protected override void OnNewRecorder()
        {
            base.OnNewRecorder();

            txtWPID.Value = "";

            workflowStatusBox.Text = "";

            txtOLDBJDID2.Value = "";

            txtWHR.Text = this.CurSession.UserName.Trim();
            txtWHRID.Value = this.CurSession.UserId.Trim();

            // Both fields come from DateTime.Now, one converted to a time format and the other to
            // a date format.
            modifiedTime.Value = CMISproConvert.ConvertTime(System.DateTime.Now.ToString());
            quotationDateBox.Text = CMISproConvert.ConvertDate(System.DateTime.Now.ToString());

            includeTaxCheck.Checked = true;
            txtJZBJHS.Text = "Y";

            paymentTermsCombo.SelectedValue = "";
            txtZT.Value = "";
            txtYBJDIDS.Value = "";
            txtZDZDLX.Value = "";

            txtKHID.Text = "";
            customerCombo.Text = "";
            
            // 加减价
            txtOLDTJ.Value = "";
            txtOLDLJ.Value = "";

            // 记录变更客户之前的客户
            txtBGQKHID.Value = ""; ;
            txtBGQKH.Value = "";

            // 记录旧项目
            txtOLDXM.Value = "";

            // 业务项目明细必填字段初始值
            txtXMID.Value = "";

            // txtFZBZ is "N" for a new record, while OnCopyRecorder sets "Y" for a plain copy and
            // "A" for a branch copy.
            txtFZBZ.Value = "N";

            ApplicantRequestNoField.Value = "";

            // 报价单初始化根据项目
            BraraRia.N_MISPRO.Data.TDatabase db;
            BraraRia.N_MISPRO.Data.QueryBuilder sql;
            DataSet ds;

            // When the page is opened with a YXXM_XMID parameter, customer, project and region
            // come from page parameters. The selection handler is then called directly with null
            // arguments so dependent fields update as if the user had chosen the value.
            if (PageParam.ContainsKey("YXXM_XMID"))
            {
                txtXMID.Value = PageParam.GetRTrimString("YXXM_XMID");

                txtKH.Text = PageParam.GetRTrimString("KHMC");
                txtXM.Text = PageParam.GetRTrimString("MC");

                customerProvinceCombo.SelectedValue = PageParam.GetRTrimString("SQXM_KHSZDPRO");
                customerCityCombo.SelectedValue = PageParam.GetRTrimString("SQXM_KHSZDCITY");

                SetTXYValue(PageParam.GetRTrimString("SQXM_FZRMC"));

                cbxTXY_SelectedIndexChanged(null, null);
            }
            else
            {
                // 普通的新增，床头员根据当前员数量判断，只有当前员一个的时候，给其默认值
                db = TContextDatabases.GetDatabase("DBERP");
                sql = new BraraRia.N_MISPRO.Data.QueryBuilder(db);

                // Only a user who has exactly one active XSY row (TYBZ not 'Y', with null counted
                // as active) gets a default; zero rows or several rows leave the value empty.
                sql.Add(" select XSY_TXY from XSY where 1=1 and ISNULL(XSY_TYBZ,'N') <> 'Y' and XSY_GH = :pXSYGH");
                sql.ParamByName("pXSYGH").Value = CurSession.UserId;
                ds = db.OpenDataSet(sql);

                if (ds.Tables[0].Rows.Count == 1)
                {
                    SetTXYValue(ds.Tables[0].Rows[0]["XSY_TXY"].ToString().Trim());
                    cbxTXY_SelectedIndexChanged(null, null);
                }
            }

            ClearFilterCtrl();
        }

        /// <summary>
        /// Adjusts a copied record: workflow state and automatic-hit text are cleared, four amount
        /// fields are reset to 0, and the current user becomes the maintainer before any branch
        /// numbering is decided.
        /// </summary>
        protected override void OnCopyRecorder()
        {
            base.OnCopyRecorder();

            txtWPID.Value = "";
            txtZDZDLX.Value = "";

            workflowStatusBox.Text = "";
            TotalAmountBox.Value = 0;
            txtZZL.Value = 0;
            txtLRL.Value = 0;
            txtYSFY.Value = 0;

            txtWHR.Text = this.CurSession.UserName.Trim();
            txtWHRID.Value = this.CurSession.UserId.Trim();

            // Configuration 100860000 is read once and used twice. When BJDWQFZ is not "Y", the
            // quotation date is reset to today here, and the TJ and LJ prices are read again for
            // that date further down.
            ParameterSettings xlxsbjpzxx = XLBJDUtils.GetXLXSBJPZXX(100860000);

            if (!xlxsbjpzxx.XLXSBJPZ_BJDWQFZ.Equals("Y"))
                quotationDateBox.Text =
                    CMISproConvert.ConvertDate(System.DateTime.Now.ToString());

            modifiedTime.Value = CMISproConvert.ConvertTime(System.DateTime.Now.ToString());

            // 加减价
            txtOLDTJ.Value = "";
            txtOLDLJ.Value = "";

            // 记录旧项目
            txtOLDXM.Value = "";

            // 业务项目明细必填字段初始值
            txtXMID.Value = "";

            // 申请日期，申请人GH，申请人ID，状态要清空
            applyDateField.Value = "";
            txtSQRGH.Value = "";
            txtSQRID.Value = "";
            applyDateField.Value = "";
            txtZT.Value = "";

            txtYBJDIDS.Value = "";

            // "Y" marks a plain copy; the branch path below overwrites it with "A" and sets the
            // status to "Z".
            txtFZBZ.Value = "Y";

            ApplicantRequestNoField.Value = "";

            // 如果复制的时候，如果原报价单不为空则，报价单的分支信息
            if (!txtOLDBJDID.Value.Trim().Equals(""))
            {
                // The new id is the root id returned by GetYBJDID plus "-" plus a two-digit
                // suffix. The digits after the last '-' of the largest matching id are parsed,
                // incremented and left-padded. Example: root R with largest R-07 gives R-08, and
                // largest R-12 gives R-13.
                string sZBJDID = XLBJDUtils.GetYBJDID(txtOLDBJDID.Value.Trim());
                txtFZBZ.Value = "A";
                txtZT.Value = "Z";
                txtYBJDIDS.Value = sZBJDID;

                BraraRia.N_MISPRO.Data.TDatabase db1;
                BraraRia.N_MISPRO.Data.QueryBuilder sql1;

                db1 = TContextDatabases.GetDatabase("DBERP");
                sql1 = new BraraRia.N_MISPRO.Data.QueryBuilder(db1);
                sql1.Add("select max(XLXSBJD_BJDID) from XLXSBJD where XLXSBJD_BJDID like :pBJDID");
                sql1.ParamByName("pBJDID").Value = sZBJDID + "-%";

                DataSet ds = db1.OpenDataSet(sql1);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // max() without GROUP BY returns one row even when nothing matches, with a
                    // NULL that becomes "", so the first branch covers the case with no existing
                    // branches. The outer else is reached only if no row comes back at all.
                    string sMaxBJDID = ds.Tables[0].Rows[0][0].ToString().Trim();

                    if (sMaxBJDID.Equals(""))
                        txtBJDID.Text = sZBJDID + "-01";
                    else
                        txtBJDID.Text =
                            sZBJDID + "-" +
                            Convert.ToString(CMISproConvert.StrToFloat(sMaxBJDID.Substring(sMaxBJDID.LastIndexOf('-') + 1)) + 1).PadLeft(2, '0');
                }
                else
                {
                    txtBJDID.Text = sZBJDID + "-01";
                }
            }


            // 附件要刷新
            double dblNewDOCGRPID = GetDOCGRPID(txtOLDBJDID2.Value);

            // Attachments of the source bill in txtOLDBJDID2 are copied only when it has a group
            // id above 0. The first value returned by the copy is stored in the master's
            // txtDOCGRPID, and nothing is stored if that control is not found.
            if (dblNewDOCGRPID > 0)
            {
                HiddenField txtDOCGRPID = (HiddenField)this.CurMaster.FindControl("txtDOCGRPID");
                if (txtDOCGRPID != null)
                    txtDOCGRPID.Value = Convert.ToString(CopyAttach(dblNewDOCGRPID, 1)[0]);
            }

            // 明细要刷新
            if (PageParam.GetRTrimString("CopyFromList").Equals("Y"))
            {
                // Detail rows are copied only when the page was opened with CopyFromList set to
                // "Y"; otherwise CanCopyMX is set to "N".
                btnCopyEx_Click(null, null);
            }
            else
                this.CanCopyMX.Value = "N";

            // 加载附件信息
            string ids = XLBJDUtils.GetHidJSLMList(categoryCombo.SelectedValue.Trim(), IsXjyFlag.Value.Equals("Y"),
                                                   IsSjyFlag.Value.Equals("Y"), IsHjyFlag.Value.Equals("Y"));

            // 加载附件信息
            LoadFJXX(true, "C", txtOLDBJDID2.Value, attachmentPanel, ids);

            // 控制附件规则
            setFJXXControlState(attachmentPanel, true, txtOLDBJDID2.Value, true, "");


            // Filter controls are cleared only after the attachments have been loaded in mode "C"
            // from the source bill.
            ClearFilterCtrl();

            if (!xlxsbjpzxx.XLXSBJPZ_BJDWQFZ.Equals("Y"))
            {
                // Taken only when the date was reset above and IsJGEJGB accepts the price table.
                // Both prices are then read again for the new date, category and tax setting.
                if (XLBJDUtils.IsJGEJGB(cbxJGBID.SelectedValue.Trim()))
                {
                    Dictionary<string, string> dJLJ;

                    // GetTLJByRQ must return both the "TJ" and "LJ" keys, because the dictionary
                    // indexer throws when a key is missing.
                    dJLJ = GetTLJByRQ(quotationDateBox.Text,
                                      categoryCombo.SelectedValue.Trim(),
                                      includeTaxCheck.Checked,
                                      cbxJGBID.SelectedValue.Trim());

                    txtTJ.Value = CMISproConvert.StrToFloat(dJLJ["TJ"], 0);
                    txtLJ.Value = CMISproConvert.StrToFloat(dJLJ["LJ"], 0);
                }
            }

            // 如果配置需要重置业务类型，则加载默认员业务类型值
            string saccess = GetOption(100860000, "BJU051");

            // When option BJU051 is "Y", the category is replaced by option BJU019. This runs
            // after the attachment ids were built, so those ids still reflect the copied category.
            if (saccess == "Y")
            {
                categoryCombo.SelectedValue = GetOption(100860000, "BJU019");
            }
        }

        /// <summary>
        /// Attachments are reloaded in mode "E" with the state flag true before the base check
        /// runs. They are reloaded even when the base returns false and editing is refused, and the
        /// base result is returned unchanged.
        /// </summary>
        protected override bool Master_BeforeEditAction(object sender, EventArgs e)
        {
            // 加载附件信息
            string ids = XLBJDUtils.GetHidJSLMList(categoryCombo.SelectedValue.Trim(), IsXjyFlag.Value.Equals("Y"),
                                                   IsSjyFlag.Value.Equals("Y"), IsHjyFlag.Value.Equals("Y"));

            // 加载附件信息
            LoadFJXX(true, "E", txtBJDID.Text, attachmentPanel, ids);

            // 控制附件规则
            setFJXXControlState(attachmentPanel, true, txtBJDID.Text, true, "");

            if (!base.Master_BeforeEditAction(sender, e))
                return false;

            return true;
        }

        /// <summary>
        /// After the base clears the record, attachments load with an empty mode letter, and both
        /// boolean flags passed to setFJXXControlState are false.
        /// </summary>
        protected override void OnNullRecorder()
        {
            base.OnNullRecorder();

            // 加载附件信息
            string ids = XLBJDUtils.GetHidJSLMList(categoryCombo.SelectedValue.Trim(), IsXjyFlag.Value.Equals("Y"),
                                                   IsSjyFlag.Value.Equals("Y"), IsHjyFlag.Value.Equals("Y"));

            // 加载附件信息
            LoadFJXX(true, "", txtBJDID.Text, attachmentPanel, ids);
            
            // 控制附件规则
            setFJXXControlState(attachmentPanel, false, txtBJDID.Text,false, "");
        }

        /// <summary>
        /// The "Y" set here makes the next InitQueryString skip copying paging and filters; that
        /// call then sets the tag back to "N".
        /// </summary>
        protected override void ReportRecordSetAdd()
        {
            base.ReportRecordSetAdd();
            this.sReportTag = "Y";
        }
        /// <summary>
        /// Returns false on every path: when the base refuses, when the row limit is exceeded, when
        /// the Excel file fails, and after a successful export.
        /// </summary>
        protected override bool Grid_BeforeHeaderMenuClick(object sender, AjaxGridViewMenuClickEventArgs e)
        {
            if (base.Grid_BeforeHeaderMenuClick(sender, e))
            {
                // Paging is set to 0 and the same filters InitQueryString copies are set here,
                // with BJDID taken from the form, so the export is filtered the same way as the
                // grid.
                entity.XLXSBJDMX.curPageIndex = 0;
                entity.XLXSBJDMX.curPageSize = 0;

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

                TDatabase db = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder sql = new QueryBuilder(db);

                // SetQuerySql builds the statement from the entity settings made just above.
                sql = entity.XLXSBJDMX.SetQuerySql();

                DataSet ds = db.OpenDataSet(sql);

                if (ds.Tables.Count > 0)
                {
                    // More rows than ExcelUtils.ExportRecords stops the export with a message; the
                    // total row added below counts against the same limit.
                    if (ds.Tables[0].Rows.Count > BraraRia.N_MISPRO.ExcelUtils.ExportRecords)
                    {
                        ShowMessage("记录数大于" + BraraRia.N_MISPRO.ExcelUtils.ExportRecords + "条，不允许导出！");
                        return false;
                    }

                    // txtCustomize holds JSON keyed by layout name. The first non-blank key is
                    // used, and its "V" entry is itself a JSON list of column maps: F is the
                    // field, C the caption, W the width and V the visibility flag, for example
                    // {"F":"XLXSBJDMX_XH","C":"No","W":"80","V":"Y"}.
                    HiddenField txtCustomize = (HiddenField)this.CurMaster.FindControl("txtCustomize");
                    string cname = "";

                    Dictionary<string, Dictionary<string, string>> dcl =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(txtCustomize.Value);

                    foreach (string sname in dcl.Keys)
                    {
                        if (!sname.Trim().Equals(""))
                        {
                            cname = sname;
                            break;
                        }
                    }

                    List<Dictionary<string, string>> lphn =
                        JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(dcl[cname]["V"]);

                    string sselfield = "";
                    string scaptions = "";
                    string scolwidths = "";

                    // Visible columns are joined with "#@#" into three parallel strings, so after
                    // the split, index i in the field, caption and width arrays describes the same
                    // column. Two visible columns give "A#@#B", "Cap A#@#Cap B" and "80#@#120".
                    for (int i = 0; i < lphn.Count; ++i)
                    {
                        if (lphn[i]["V"].Equals("Y"))
                        {
                            if (sselfield.Equals(""))
                                sselfield = lphn[i]["F"].Trim();
                            else
                                sselfield = sselfield + "#@#" + lphn[i]["F"].Trim();

                            if (scaptions.Equals(""))
                                scaptions = lphn[i]["C"].Trim();
                            else
                                scaptions = scaptions + "#@#" + lphn[i]["C"].Trim();

                            if (scolwidths.Equals(""))
                                scolwidths = lphn[i]["W"].Trim();
                            else
                                scolwidths = scolwidths + "#@#" + lphn[i]["W"].Trim();
                        }
                    }

                    // Rows are ordered by XSSX and then XH. ToTable keeps only the listed fields,
                    // in the listed order, and throws if a name is not a column of the query
                    // result.
                    DataView dv = new DataView(ds.Tables[0], "", "XLXSBJDMX_XSSX,XLXSBJDMX_XH", DataViewRowState.CurrentRows);

                    string[] aimselfield = System.Text.RegularExpressions.Regex.Split(sselfield, "#@#",
                               System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    string[] aCaptions = System.Text.RegularExpressions.Regex.Split(scaptions, "#@#",
                               System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    string[] aColWidths = System.Text.RegularExpressions.Regex.Split(scolwidths, "#@#",
                               System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    System.Data.DataTable td = dv.ToTable("Sheet1", false, aimselfield);

                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(td);

                    // The total row is created from the exported table, so it has only the
                    // selected columns; only BJSL and BJJE are filled in it.
                    DataRow dr = td.NewRow();
                    int iXLBZIDindex = -1;
                    int iXLYSIDindex = -1;
                    bool bchangevalue = false;

                    bool bhasBJSL = false;
                    bool bhasBJJE = false;

                    // One pass over the selected fields finds the positions of the two id columns
                    // that need trimming and whether the two summed columns are present.
                    for (int i = 0; i < aimselfield.Length; ++i)
                    {
                        if (aimselfield[i].Equals("XLXSBJDMX_XLBZID"))
                        {
                            iXLBZIDindex = i;
                            bchangevalue = true;
                        }

                        else if (aimselfield[i].Equals("XLXSBJDMX_XLYSID"))
                        {
                            iXLYSIDindex = i;
                            bchangevalue = true;
                        }

                        if (aimselfield[i].Equals("XLXSBJDMX_BJSL"))
                            bhasBJSL = true;

                        if (aimselfield[i].Equals("XLXSBJDMX_BJJE"))
                            bhasBJJE = true;
                    }

                    double dBJSL = 0;
                    double dBJJE = 0;

                    // Each cell of the summed columns is parsed and added. In the two id columns,
                    // a value with "|" keeps only the text after the first bar when something
                    // follows it: "12|Red" becomes "Red", while "12|" and "12" stay as they are.
                    if (bchangevalue || bhasBJSL || bhasBJJE)
                    {
                        for (int i = 0; i < ds1.Tables[0].Rows.Count; ++i)
                        {
                            if (bhasBJSL)
                            {
                                double dTemp = CMISproConvert.StrToFloat(ds1.Tables[0].Rows[i]["XLXSBJDMX_BJSL"].ToString().Trim());
                                dBJSL += dTemp;
                            }

                            if (bhasBJJE)
                            {
                                double dTemp = CMISproConvert.StrToFloat(ds1.Tables[0].Rows[i]["XLXSBJDMX_BJJE"].ToString().Trim());
                                dBJJE += dTemp;
                            }

                            if (iXLBZIDindex > -1)
                            {
                                string sXLBMID = ds1.Tables[0].Rows[i][iXLBZIDindex].ToString().Trim();

                                if (sXLBMID.Contains("|"))
                                {
                                    if (sXLBMID.Substring(sXLBMID.IndexOf("|")) != "|")
                                        ds1.Tables[0].Rows[i][iXLBZIDindex] = sXLBMID.Substring(sXLBMID.IndexOf("|") + 1);
                                }
                            }

                            // 要做“|”的截取
                            if (iXLYSIDindex > -1)
                            {
                                string sXLYSID = ds1.Tables[0].Rows[i][iXLYSIDindex].ToString().Trim();

                                if (sXLYSID.Contains("|"))
                                {
                                    if (sXLYSID.Substring(sXLYSID.IndexOf("|")) != "|")
                                        ds1.Tables[0].Rows[i][iXLYSIDindex] = sXLYSID.Substring(sXLYSID.IndexOf("|") + 1);
                                }
                            }
                        }
                    }

                    if (bhasBJSL)
                    {
                        dr["XLXSBJDMX_BJSL"] = dBJSL.ToString().Trim();
                    }

                    if (bhasBJJE)
                    {
                        dr["XLXSBJDMX_BJJE"] = dBJJE.ToString().Trim();
                    }

                    // The total row is added only when a summed column is present and there are
                    // fewer rows than the limit, so a result of exactly the limit gets no total
                    // row.
                    if ((bhasBJSL || bhasBJJE) && ds.Tables[0].Rows.Count < BraraRia.N_MISPRO.ExcelUtils.ExportRecords)
                        ds1.Tables[0].Rows.Add(dr);

                    BraraRia.N_MISPRO.Data.NpoiSheetData sheetData = new BraraRia.N_MISPRO.Data.NpoiSheetData();
                    sheetData.ColumnStyle = new Dictionary<string, BraraRia.N_MISPRO.Data.NpoiColumnStyle>();
                    sheetData.ColumnType = new Dictionary<string, BraraRia.N_MISPRO.Data.NpoiColumnType>();

                    // Every exported field must also be a grid column, because gc is used without
                    // a null check. Number columns get a decimal format: NumberDecimalPlace 2 pads
                    // "0" to "00", giving "#,##0.00;-#,##0.00;#", and the third section makes zero
                    // values show as blank.
                    for (int i = 0; i < ds1.Tables[0].Columns.Count; ++i)
                    {
                        ds1.Tables[0].Columns[i].Caption = aCaptions[i];

                        // Converts the zero-based column index to the Excel column letter that
                        // keys the type and style dictionaries.
                        string sColName = BraraRia.N_MISPRO.Data.TExcelData.ColIndexToReference(i);
                        string sFieldName = ds1.Tables[0].Columns[i].ColumnName;

                        BraraRia.N_CONTROL.gtAjaxGridViewColumn gc = this.detailGrid.FindColumnByFieldName(sFieldName);

                        BraraRia.N_MISPRO.Data.NpoiColumnStyle ncs = new BraraRia.N_MISPRO.Data.NpoiColumnStyle();

                        if (gc.EditType == TEditType.Number)
                        {
                            sheetData.ColumnType.Add(sColName, BraraRia.N_MISPRO.Data.NpoiColumnType.Numeric);

                            if (gc.NumberDecimalPlace == 0)
                            {
                                ncs.DataFormat = "#,##0;-#,##0;#";
                            }
                            else
                            {
                                string statistics = "0";
                                statistics = statistics.PadLeft(gc.NumberDecimalPlace, '0');
                                ncs.DataFormat = string.Format("#,##0.{0};-#,##0.{0};#", statistics);
                            }

                            ncs.ColWidth = BraraRia.N_MISPRO.Utility.CMISproConvert.StrToFloat(aColWidths[i], gc.Width.Value);
                            sheetData.ColumnStyle.Add(sColName, ncs);
                        }
                        else
                        {
                            ncs.ColWidth = BraraRia.N_MISPRO.Utility.CMISproConvert.StrToFloat(aColWidths[i], gc.Width.Value);
                            sheetData.ColumnStyle.Add(sColName, ncs);
                        }
                    }

                    // Characters not allowed in file names (/ \ : ? * " |) become "-", so id "A/1"
                    // gives "...A-1". The temp file name is prefixed with the user id and a new
                    // GUID so concurrent exports do not overwrite each other, while the download
                    // name leaves that prefix out.
                    string sfilename = "线缆销售报价单 " + txtBJDID.Text.Trim().Replace("/", "-").Replace("\\", "-").Replace(":", "-").Replace("?", "-").Replace("*", "-").Replace("\"", "-").Replace("|", "-");
                    string sprefile = this.CurSession.UserId.Trim() + System.Guid.NewGuid().ToString();

                    string sPath = BraraRia.N_MISPRO.MISPROAS.FileService.CombineTempPath(sprefile + sfilename + ".xls");

                    string sMsg = "";

                    // CreateExcel_NPOI reports failure through sMsg; an empty string means the
                    // file was written.
                    TExcelData.CreateExcel_NPOI(sPath, ds1, true, null, sheetData, ref sMsg);

                    if (sMsg.Equals(""))
                    {
                        System.IO.FileInfo finfo = new System.IO.FileInfo(sPath);

                        string sUrl = this.Page.ResolveClientUrl("~") + "/N_MODEL/Dialog/TempFileDownload.ashx?TempFileName=" + finfo.Name + "&FileName=" + sfilename + finfo.Extension;

                        // A zero-size div and iframe are created with fixed ids, and the iframe
                        // loads the download handler, so the file downloads without leaving the
                        // page.
                        string scri = "var JLDCDiv = document.createElement('div');" +
                                      "JLDCDiv.style.width=0;" +
                                       "JLDCDiv.style.height=0;" +
                                      "JLDCDiv.id = 'DivifrDownLoad'; " +
                                       "var ele=document.documentElement||document.body;" +
                                        "ele.appendChild(JLDCDiv);" +
                                      "var iJLDCfrm = document.createElement('iframe');" +
                                      "iJLDCfrm.id = 'iJLDCfrmDownLoad';" +
                                      "iJLDCfrm.src = '" + sUrl + "';" +
                                      "iJLDCfrm.style.width = 0;" +
                                      "iJLDCfrm.style.height = 0; " +

                                      "JLDCDiv.appendChild(iJLDCfrm);";

                        this.AJAXRunScript(this, "JLDC_EX", scri);
                    }
                    else
                    {
                        this.ShowMessage(sMsg);
                        return false;
                    }
                }

                // The method returns false even after a successful download.
                return false;
            }
            else
                return false;
        }

        protected override void Grid_OnHeaderMenuClick(object sender, AjaxGridViewMenuClickEventArgs e)
        {
            base.Grid_OnHeaderMenuClick(sender, e);
        }

        /// <summary>
        /// On first render the id comes from a workflow lookup when both WFID and WFINST are given;
        /// otherwise it comes from the XLXSBJD_BJDID parameter, or "" when that is missing. If the
        /// workflow lookup finds no row, entity.BJDID is left unchanged. On postback the form's
        /// txtBJDID is used.
        /// </summary>
        protected override void InitQueryString()
        {
            if (!this.Page.IsPostBack)
            {
                if (!string.IsNullOrEmpty(PageParam.GetRTrimString("WFID"))
                    && !string.IsNullOrEmpty(PageParam.GetRTrimString("WFINST")))
                {
                    TDatabase db = TContextDatabases.GetDatabase("DBERP");
                    QueryBuilder sql = new QueryBuilder(db);
                    sql.Add("select XLXSBJD_BJDID from XLXSBJD where XLXSBJD_WFID=:XLXSBJD_WFID and XLXSBJD_WFINST=:XLXSBJD_WFINST");
                    sql.ParamByName("XLXSBJD_WFID").Value = PageParam.GetRTrimString("WFID");
                    sql.ParamByName("XLXSBJD_WFINST").Value = PageParam.GetRTrimString("WFINST");
                    DataSet ds = db.OpenDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        entity.BJDID = ds.Tables[0].Rows[0][0].ToString().Trim();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(PageParam.GetRTrimString("XLXSBJD_BJDID")))
                    {
                        entity.BJDID = "";
                    }
                    else
                    {
                        entity.BJDID = PageParam.GetRTrimString("XLXSBJD_BJDID");
                    }
                }
            }
            else
            {
                entity.BJDID = txtBJDID.Text.Trim();
            }

            // Paging and filters are copied only when the tag is "N", that is, on every call
            // except the one following ReportRecordSetAdd.
            if (sReportTag.Equals("N"))
            {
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

                entity.XLXSBJDMX.sXSYZJEFilter = salesAmountFilterBox.Text.Trim();
            }

            sReportTag = "N";

            base.InitQueryString();
        }

        /// <summary>
        /// Joins the trimmed id and row number with a tab, treating null as empty: (" B1 ", "3")
        /// gives "B1\t3".
        /// </summary>
        private string GetDetailPrimaryKey(string sBJDID, string sXH)
        {
            return (sBJDID ?? string.Empty).Trim() + "\t" + (sXH ?? string.Empty).Trim();
        }

        /// <summary>
        /// Keeps the trimmed text before the first '|', which is the opposite side from the export
        /// trimming: "12 | Red" gives "12", a value with no bar is only trimmed, and null gives "".
        /// </summary>
        private string GetDetailFieldValue(string value)
        {
            string normalized = (value ?? string.Empty).Trim();
            int idIndex = normalized.IndexOf('|');

            if (idIndex >= 0)
                normalized = normalized.Substring(0, idIndex).Trim();

            return normalized;
        }
    }
}
