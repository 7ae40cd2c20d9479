/*
 * Imports a spreadsheet of cable models, each with a main-core cross-section range and a voltage
 * level, into the MRDYWH table of the DBERP database. Page_Load sets up the single-card master and
 * the upload control, then btnQD_Click reads the uploaded sheet and checks every row. It skips a
 * range already present in the file or the table and rejects one that overlaps a range for the
 * same model. New ranges are inserted inside one transaction, so a single bad row rolls back the
 * whole import. The uploaded file is deleted whether the import succeeds or fails.
 */
using BraraRia.N_MODEL.Page;
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_CONTROL;

namespace BraraRia.CableSpecImport
{
    /// <summary>
    /// 详情录入。
    /// </summary>
    public partial class CableSpecImportPage : SingleCardBase
    {
        /// <summary>
        /// Handed to the base class as CurEntity; the import itself never reads it.
        /// </summary>
        CableImportBulkEntity entity = new CableImportBulkEntity();
        /// <summary>
        /// Casts the page's master to MasterSingleCard so toolbar flags can be set on it.
        /// </summary>
        public MasterSingleCard Master
        {
            get { return (MasterSingleCard)Page.Master; }
        }

        /// <summary>
        /// 加载页面。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //菜单模块的名称，在UMList.xml中有定义
            this.UMID = 100860174;
            this.UMName = "外部线缆产品导入";

            //页面预留高度
            this.PageHeight = 180;
            //页面预留宽度
            this.PageWidth = 420;
            // Every standard card button is disabled; the page acts only through its confirm and
            // cancel handlers.
            Master.EnableAttachBtn = false;
            Master.EnableCancelBtn = false;
            Master.EnableCopyBtn = false;
            Master.EnableDeleteBtn = false;
            Master.EnableEditBtn = false;
            Master.EnableInsertBtn = false;
            Master.EnablePrintBtn = false;
            Master.EnableRefreshBtn = false;
            Master.EnableSaveBtn = false;
            CurMaster = Master;
            this.CurEntity = entity;
            // The upload is saved to a folder as a file, and FilePath is later read and deleted by
            // btnQD_Click.
            fupdPost.FileSaveType = gtAsyncFileUpload.DFileSaveType.地址方式保存到指定文件夹;
            fupdPost.Filter = "XLS";
            this.InitPage();
        }

        protected void btnQD_Click(object sender, EventArgs e)
        {
            // An empty path or one ending in a backslash has no file name, so the import stops
            // before a transaction is opened.
            if (string.IsNullOrEmpty(fupdPost.FilePath.Trim()) || fupdPost.FilePath.Trim().EndsWith(@"\"))
            {
                ShowMessage("请选择需要导入的文件！");
                return;
            }
            TDatabase pERP = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(pERP);
            string filePath = fupdPost.FilePath.Trim();
            try
            {
                lblTitle.Text = "正在导入数据，请稍后...";
                // All inserts below share this transaction; it is committed only after the last
                // row passes.
                pERP.BeginTrans();
                string columnNames = "型号,主芯截面始,主芯截面止,电压等级";
                string errInfo = "";
                // The four column names fix the order read by index below: model, section start,
                // section end, voltage level.
                DataSet dsData = TExcelData.ReadExcel(filePath, "sheet1", columnNames, false, ref errInfo);
                // Any text in errInfo aborts the import, since the sheet layout cannot be trusted.
                if (!errInfo.Trim().Equals(""))
                    throw new Exception("导入文件的内容格式不正确，请按帮助文档中要求的内容格式调整导入文件！");

                // Per model, the [start, end] pairs inserted during this run, used to compare
                // later rows of the same file.
                Dictionary<string, List<double[]>> dicTemp = new Dictionary<string, List<double[]>>();
                //判断导入文件中的数据是否合法
                for (int i = 0; i < dsData.Tables[0].Rows.Count; i++)
                {
                    string xlxhid = dsData.Tables[0].Rows[i][0].ToString().Trim();
                    string zxjms = dsData.Tables[0].Rows[i][1].ToString().Trim();
                    string zxjmz = dsData.Tables[0].Rows[i][2].ToString().Trim();
                    string dydjid = dsData.Tables[0].Rows[i][3].ToString().Trim();
                    // Row index 0 is reported as row 2 in messages.
                    int curRecNo = i + 2;
                    if (xlxhid.Equals(""))
                    {
                        string errMsg = "第" + curRecNo + "行型号不允许为空！";
                        throw new Exception(errMsg);
                    }
                    double zxjms2 = 0;
                    double zxjmz2 = 0;
                    if (!double.TryParse(zxjms, out zxjms2))
                        throw new Exception("第" + curRecNo + "行主芯截面始[" + zxjms + "]不是合法的数字！");
                    if (!double.TryParse(zxjmz, out zxjmz2))
                        throw new Exception("第" + curRecNo + "行主芯截面止[" + zxjmz + "]不是合法的数字！");
                    if (zxjmz2 < 0)
                        throw new Exception("第" + curRecNo + "行主芯截面止不允许为负数！");
                    if (zxjms2 < 0)
                        throw new Exception("第" + curRecNo + "行主芯截面始不允许为负数！");
                    // Start may equal end, so a single-value range such as 16 to 16 is allowed.
                    if(zxjms2 > zxjmz2)
                        throw new Exception("第" + curRecNo + "行主芯截面始不允许大于主芯截面止！");

                    #region 导入文件中的数据存在交集的判断
                    if (dicTemp.ContainsKey(xlxhid))
                    {
                        //若导入文件中的主芯截面范围已经存在，则不做导入处理
                        bool existsValue = false;
                        //若导入文件中的主芯截面范围与已经存在有交集，则提示错误
                        bool existsHJ = false;
                        double hjzxjms = 0;
                        double hjzxjmz = 0;
                        // Stored ranges for one model never overlap each other, so the first hit
                        // decides the outcome.
                        foreach (double[] a in dicTemp[xlxhid])
                        {
                            if (a[0] == zxjms2 && a[1] == zxjmz2)
                            {
                                existsValue = true;
                                break;
                            }
                            else if (!(zxjmz2 < a[0] || zxjms2 > a[1]))
                            {
                                existsHJ = true;
                                hjzxjms = a[0];
                                hjzxjmz = a[1];
                                break;
                            }
                        }

                        // An exact repeat is silently skipped, not reported.
                        if (existsValue)
                            continue;
                        else if (existsHJ)
                            throw new Exception("第" + curRecNo + "行型号[" + xlxhid + "]与文件中的主芯截面范围[" + hjzxjms + "~" + hjzxjmz + "]存在交集，相同型号的主芯截面范围不允许有交集！");
                    }
                    #endregion

                    #region 系统中存在同型号的数据，主芯截面范围的判断
                    string sql1 = $@"select top 1 XLXHID from MRDYWH
                                where XLXHID='{xlxhid.Replace("'", "''")}' and ZXJMS={zxjms2} and ZXJMZ={zxjmz2} ";
                    // An identical range already in the table means the row is skipped at the else
                    // branch below.
                    if (!CMISproDataBase.ExistsRecord("DBERP", sql1))
                    {
                        // Same closed-interval overlap test as above, applied to the rows already
                        // stored for this model.
                        sql1 = $@"select top 1 ZXJMS,ZXJMZ from MRDYWH
                                where XLXHID='{xlxhid.Replace("'", "''")}' and not (ZXJMZ < {zxjms2} or ZXJMS > {zxjmz2}) ";
                        TSQL sql2 = new TSQL(pERP);
                        sql2.Clear();
                        sql2.Add(sql1);
                        DataSet dsTemp = pERP.OpenDataSet(sql2);
                        if (dsTemp.Tables[0].Rows.Count > 0)
                            throw new Exception("第" + curRecNo + "行型号[" + xlxhid + "]与系统中的主芯截面范围[" + dsTemp.Tables[0].Rows[0]["ZXJMS"].ToString().Trim() + "~" + dsTemp.Tables[0].Rows[0]["ZXJMZ"].ToString().Trim() + "]存在交集，相同型号的主芯截面范围不允许有交集！");

                        //若导入的主芯截面范围是全新的，则直接导入
                        sql.Clear();
                        // Runs on pERP inside the open transaction, so it is undone if a later row
                        // throws.
                        sql.Add("insert into MRDYWH(XLXHID, ZXJMS, ZXJMZ, DYDJID)");
                        sql.Add(" values(:XLXHID, :ZXJMS, :ZXJMZ, isnull(:DYDJID,' '))");
                        sql.ParamByName("XLXHID").Value = xlxhid;
                        sql.ParamByName("ZXJMS").Value = zxjms2;
                        sql.ParamByName("ZXJMZ").Value = zxjmz2;
                        sql.ParamByName("DYDJID").Value = dydjid;
                        pERP.ExecSQL(sql);

                        // Only inserted ranges are recorded; rows skipped as exact repeats of
                        // table data are not added.
                        if (!dicTemp.ContainsKey(xlxhid))
                            dicTemp.Add(xlxhid, new List<double[]>());
                        dicTemp[xlxhid].Add(new double[] { zxjms2, zxjmz2 });
                    }
                    else
                    {
                        continue;
                    }
                    #endregion
                }
                pERP.CommitTrans();
                ShowMessage("导入成功！");
                // After commit, clicks the owner page's button named by the ClientExportFileURL
                // parameter to refresh it, then closes this dialog.
                DialogOperationScript refresh = new DialogOperationScript(this);
                refresh.ClickOwnerButton(PageParam.GetRTrimString("ClientExportFileURL"));
                refresh.CloseSelf();
                refresh.Execute();
            }
            catch (Exception ex)
            {
                lblTitle.Text = "";
                // Undoes every insert made so far, leaving the table as it was before the import.
                pERP.RollbackTrans();
                ShowMessage("导入失败，错误信息：" + ex.Message);
                return;
            }
            finally
            {
                // Runs on both paths, including after the return in the catch block.
                System.IO.File.Delete(fupdPost.FilePath.Trim());
            }
            // Reached only when the import succeeded.
            CloseWindowNoQuery();
        }

        protected void btnQX_Click(object sender, EventArgs e)
        {
            this.CloseWindowNoQuery();
        }
    }
}
