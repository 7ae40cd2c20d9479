/*
 * Lists MRDYWH rows through CableRatingEntity, filtered by the model and voltage-level fields of
 * CableImportQueryEntity, which the query page fills. Each refresh path calls
 * InitEntityByCondition, then sets the SQL from GetSql on the entity before binding. Each grid row
 * carries the three-part key into its link to the detail page. The selected row's key feeds the
 * entity's DeleteSql, and the grid is rebound after a successful delete. Two further handlers open
 * an import dialog and generate an empty Excel template for download.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.MISPROAS;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Newtonsoft.Json;

namespace BraraRia.CableSpecImport
{
    public partial class CableImportListPage : SingleGridBase
    {
        public MasterSingleGrid Master
        {
            get { return (MasterSingleGrid)base.Master; }
        }
        /// <summary>
        /// Shares the entity class and its SQL with the detail page.
        /// </summary>
        private CableRatingEntity entity = new CableRatingEntity();
        private CableImportQueryEntity queryentity = new CableImportQueryEntity();
        protected void Page_Load(object sender, EventArgs e)
        {
            UMID = 100860174;
            UMName = "外部线缆产品导入";
            CurMaster = this.Master;
            ModuleGV = this.grdGrid;
            CurEntity = entity;
            CurQueryEntity = this.queryentity;
            sURLTarget = "XLBJD_WBBJDMX_MRDYWHInfo.aspx";
            sQueryURLTarget = "XLBJD_WBBJDMX_MRDYWHQuery.aspx";
            PageHeight = 500;
            PageWidth = 700;
            // The composite key matches the entity's three IsKey columns and is read back in
            // moduleGV_RowDataBound and BeforeDelete.
            DataKeyNames = new string[] { "XLXHID", "ZXJMS", "ZXJMZ" };
            base.InitPage();
            if (!IsPostBack)
            {
                // Runs the query once on the first request, so the grid is populated before any
                // search.
                Master_OnStandardQuery(null, null);
            }
        }
        protected override void Master_OnStandardQuery(object sender, EventArgs e)
        {
            base.InitEntityByCondition();
            // The query SQL is set before the base handler runs. The grid is then bound explicitly
            // from the entity.
            this.entity.EntityTable.QuerySelSql = this.GetSql();
            base.Master_OnStandardQuery(sender, e);
            this.entity.GridDataBind(this.grdGrid, tSession);
        }

        protected override void moduleGV_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            base.InitEntityByCondition();
            // The SQL is rebuilt because GetSql also adds its parameters. Clearing the selection
            // stops a row index from the previous page pointing at a different record.
            this.entity.EntityTable.QuerySelSql = this.GetSql();
            base.moduleGV_PageIndexChanging(sender, e);
            this.grdGrid.SelectedIndex = -1;
        }

        protected override void moduleGV_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // These three names are what the detail page's LoadRecord reads from PageParam on
                // its first request.
                LinkPageParam.AddString("XLXHID", this.grdGrid.DataKeys[e.Row.RowIndex]["XLXHID"].ToString().Trim());
                LinkPageParam.AddString("ZXJMS", this.grdGrid.DataKeys[e.Row.RowIndex]["ZXJMS"].ToString().Trim());
                LinkPageParam.AddString("ZXJMZ", this.grdGrid.DataKeys[e.Row.RowIndex]["ZXJMZ"].ToString().Trim());
            }
            base.moduleGV_RowDataBound(sender, e);
        }

        protected override void BeforeDelete(TDatabase db, ref bool ActionIsDone)
        {
            // The parameter names match the placeholders in DeleteSql. This needs a selected row,
            // since SelectedIndex is used as the DataKeys index.
            this.entity.Param.Add("XLXHID",this.grdGrid.DataKeys[this.grdGrid.SelectedIndex]["XLXHID"].ToString().Trim());
            this.entity.Param.Add("ZXJMS", this.grdGrid.DataKeys[this.grdGrid.SelectedIndex]["ZXJMS"].ToString().Trim());
            this.entity.Param.Add("ZXJMZ", this.grdGrid.DataKeys[this.grdGrid.SelectedIndex]["ZXJMZ"].ToString().Trim());
            base.BeforeDelete(db, ref ActionIsDone);
        }

        #region 删除后刷新列表
        protected override bool Master_AfterDeleteAction(object sender, EventArgs e)
        {
            // If the base delete step reports failure, nothing is refreshed.
            if (!base.Master_AfterDeleteAction(sender, e))
            {
                return false;
            }
            base.InitEntityByCondition();
            this.entity.EntityTable.QuerySelSql = this.GetSql();
            this.entity.GridDataBind(this.grdGrid, tSession);
            this.grdGrid.SelectedIndex = -1;
            return true;
        }
        #endregion
        private string GetSql()
        {
            StringBuilder lvobj_sb = new StringBuilder();
            lvobj_sb.AppendLine(" select XLXHID,ZXJMS,ZXJMZ,DYDJID ");
            lvobj_sb.AppendLine(" from MRDYWH ");
            // "where 1=1" lets every optional filter be appended with a leading "and".
            lvobj_sb.AppendLine(" where 1=1");

            //精确匹配【非必填条件】
            if (!CurQueryEntity.FieldByName("XLXHIDJQPP").Value.ToString().Trim().ToUpper().Equals("TRUE"))
            {
                //型号【非必填条件】
                if (!string.IsNullOrEmpty(CurQueryEntity.FieldByName("XLXHID").Value.Trim()))
                {
                    lvobj_sb.AppendLine(" \r\n and XLXHID like :pXLXHID ");
                    this.entity.Param.Add("pXLXHID", "%" + CurQueryEntity.FieldByName("XLXHID").Value.Trim() + "%");
                }
            }
            else
            {
                // Exact match: input that splits into two or more comma-separated parts, such as
                // "YJV,VV", goes to GetWhereEqual as the whole string. A single part is compared
                // with = :pXLXHID.
                string[] lvarr_XLXHID= CurQueryEntity.FieldByName("XLXHID").Value.Trim().Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
                string str_XLXHID = CurQueryEntity.FieldByName("XLXHID").Value.Trim();
                if (!string.IsNullOrEmpty(str_XLXHID))
                {
                    if (lvarr_XLXHID.Length >= 2)
                    {
                        lvobj_sb.AppendLine(" \r\n  and "+CMISproDataBase.GetWhereEqual("XLXHID", str_XLXHID));
                    }
                    else
                    {
                        lvobj_sb.AppendLine("  \r\n and XLXHID = :pXLXHID ");
                        this.entity.Param.Add("pXLXHID", str_XLXHID);
                    }
                }
            }

            //电压等级【非必填条件】
            if (!string.IsNullOrEmpty(CurQueryEntity.FieldByName("DYDJID").Value.Trim()))
            {
                // The voltage-level value goes to GetWhereEqual as entered, with no parameter.
                lvobj_sb.AppendLine(" and " + CMISproDataBase.GetWhereEqual("DYDJID", CurQueryEntity.FieldByName("DYDJID").Value.Trim()));
            }

            // Ordering by the full key keeps each model's ranges together and ascending.
            lvobj_sb.AppendLine(" order by XLXHID,ZXJMS,ZXJMZ ");
            return lvobj_sb.ToString();
        }
        
        protected void btnDR_OnClick(object sender, EventArgs e)
        {
            // Opens the import dialog and passes it the client ID of the txtExportFileURL hidden
            // field.
            TPageParams pageParams = new TPageParams();
            //跳转
            pageParams.UrlPath = "XLBJD_WBBJDMX_MRDYWHDRInfo.aspx";
            pageParams.AddString("ClientExportFileURL", txtExportFileURL.ClientID.Trim());
            this.OpenDialog(pageParams);
        }
        protected void btnDR_MenuItemClick(object sender, string ItemIndex)
        {
            // The menu item index arrives as a string and must parse as an integer. Only item 0
            // does anything, which is exporting the template.
            int intIndex = int.Parse(ItemIndex);
            switch (intIndex)
            {
                //导出外部报价单默认电压模板
                case 0:
                    btnDC(sender, null);
                    break;
                default:
                    break;
            }
        }

        //导出外部报价单默认电压模板
        protected void btnDC(object sender, EventArgs e)
        {
            // The GUID prefix gives each export its own temp file, so simultaneous exports do not
            // overwrite each other.
            string lvstr_ReplaceItemName = "模版导出.xls";
            string lvstr_ExcelPath = FileService.CombineTempPath(Guid.NewGuid().ToString() + lvstr_ReplaceItemName);
            System.Data.DataTable lvobj_excel = new System.Data.DataTable();
            lvobj_excel.TableName = "sheet1";
            // Only the four header columns are defined and no rows are added, so the workbook is a
            // blank import template.
            lvobj_excel.Columns.Add("型号", typeof(string));
            lvobj_excel.Columns.Add("主芯截面始", typeof(string));
            lvobj_excel.Columns.Add("主芯截面止", typeof(string));
            lvobj_excel.Columns.Add("电压等级", typeof(string));
            DataSet lvobj_ds = new DataSet();
            lvobj_ds.Tables.Add(lvobj_excel);
            //导出模板
            string lvstr_Message = "";
            /*第1步：设置列批注（无批注）*/
            NpoiCellData lvobj_CellData = new NpoiCellData();
            lvobj_CellData.CellComment = new Dictionary<string, string>();
            /*第2步：设置列数据格式为文本*/
            NpoiSheetData lvobj_SheetData = new NpoiSheetData();
            lvobj_SheetData.ColumnType = new Dictionary<string, NpoiColumnType>();
            lvobj_SheetData.ColumnType.Add("A", NpoiColumnType.Text);
            lvobj_SheetData.ColumnType.Add("B", NpoiColumnType.Text);
            lvobj_SheetData.ColumnType.Add("C", NpoiColumnType.Text);
            lvobj_SheetData.ColumnType.Add("D", NpoiColumnType.Text);
            lvobj_SheetData.ColumnStyle = new Dictionary<string, NpoiColumnStyle>();
            NpoiColumnStyle lvobj_ColumnStyle = new NpoiColumnStyle();
            // "@" is Excel's text format. Together with the Text column types, it keeps entries
            // such as 1.50 from being turned into numbers.
            lvobj_ColumnStyle.DataFormat = "@";
            lvobj_SheetData.ColumnStyle.Add("A", lvobj_ColumnStyle);
            lvobj_SheetData.ColumnStyle.Add("B", lvobj_ColumnStyle);
            lvobj_SheetData.ColumnStyle.Add("C", lvobj_ColumnStyle);
            lvobj_SheetData.ColumnStyle.Add("D", lvobj_ColumnStyle);
            // Freezes the header row.
            lvobj_SheetData.FreezePaneRows = 1;
            TExcelData.CreateExcel_NPOI(lvstr_ExcelPath, lvobj_ds, true, lvobj_CellData, lvobj_SheetData, ref lvstr_Message);
            // An empty message after CreateExcel_NPOI means the file was written.
            if (string.IsNullOrEmpty(lvstr_Message))
            {
                FileInfo lvobj_FileInfo = new FileInfo(lvstr_ExcelPath);
                // The handler is given the temp file's name and the name the user downloads it
                // under.
                string url = Page.ResolveClientUrl("~") + "/N_MODEL/Dialog/TempFileDownload.ashx?TempFileName=" + lvobj_FileInfo.Name + "&FileName=外部报价单默认电压导入" + lvobj_FileInfo.Extension;
                // Adds a zero-size iframe whose source is the download URL, so the browser fetches
                // the file without leaving the list page.
                string script = "var JLDCDiv = document.createElement('div');" +
                        "JLDCDiv.style.width=0;" +
                        "JLDCDiv.style.height=0;" +
                        "JLDCDiv.id = 'DivifrDownLoad'; " +
                        "var ele=document.documentElement||document.body;" +
                        "ele.appendChild(JLDCDiv);" +
                        "var iJLDCfrm = document.createElement('iframe');" +
                        "iJLDCfrm.id = 'iJLDCfrmDownLoad';" +
                        "iJLDCfrm.src = '" + url + "';" +
                        "iJLDCfrm.style.width = 0;" +
                        "iJLDCfrm.style.height = 0; " +
                        "JLDCDiv.appendChild(iJLDCfrm);";
                AJAXRunScript(this, "OPENJLDC", script);
            }
            else
            {
                ShowMessage("导出模板失败！");
            }
        }
    }
}
