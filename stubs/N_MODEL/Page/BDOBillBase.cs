// Stands in for the platform's bill page (BraraRia.N_MODEL.Page): a header record (CurEntity)
// with its lines (CurDetail in ModuleGV, paged by PageBar), the toolbar of MasterBDOBill, the
// workflow of the bill, its attachments and the confirm questions.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_WORKFLOW.TWorkflow;

namespace BraraRia.N_MODEL.Page
{
    public class BDOBillBase : TBasePage
    {
        public MasterBDOBill CurMaster { get; set; }
        public EntityManager CurEntity { get; set; }
        public EntityObject CurDetail { get; set; }
        public gtAjaxGridView ModuleGV { get; set; }
        public gtPager PageBar { get; set; }
        /// <summary>The bill's workflow (e.g. XLXSBJ_BJD).</summary>
        public string WorkFlowId { get; set; }

        protected CMISproSession CurSession => tSession;
        public TConfirm Confirm { get; private set; }
        protected TBillWorkFlow _CurWorkFlow { get; private set; }

        /// <summary>Kept in ViewState, and as I, C, E or B in the page's hidden field ctrlState if it has one.</summary>
        public new TControlState ControlState
        {
            get { return (TControlState)(ViewState["BillState"] ?? TControlState.Browse); }
            set
            {
                ViewState["BillState"] = value;
                if (FindControlDeep("ctrlState") is System.Web.UI.WebControls.HiddenField hidden)
                    hidden.Value = value == TControlState.Insert ? "I" : value == TControlState.Copy ? "C" : value == TControlState.Edit ? "E" : "B";
            }
        }

        private System.Web.UI.Control FindControlDeep(string id)
        {
            return Master == null ? null : EntityManager.FindControl(this, id);
        }

        public string GetOption(int umid, string key)
        {
            return CurSession.GetOption(umid, key);
        }

        /// <summary>
        /// Call last in Page_Load. A first request opens a new bill (ControlState=Insert) or loads
        /// the one InitQueryString names.
        /// </summary>
        protected void InitPage()
        {
            Confirm = new TConfirm(this);
            _CurWorkFlow = new TBillWorkFlow(WorkFlowId);
            CurMaster.ToolbarClick += Toolbar;
            PageBar.PageChanged += (sender, e) => { InitQueryString(); BindDetail(); };
            ModuleGV.HeaderMenuClick += (sender, e) => { if (Grid_BeforeHeaderMenuClick(sender, e)) Grid_OnHeaderMenuClick(sender, e); };
            InitQueryString();
            if (IsPostBack) return;
            if (PageParam.GetRTrimString("ControlState") == "Insert")
                OnNewRecorder();
            else
                LoadRecord();
            SetControlState();
        }

        private void Toolbar(string command)
        {
            switch (command)
            {
                case "Insert":
                    OnNewRecorder();
                    break;
                case "Edit":
                    if (!Master_BeforeEditAction(this, EventArgs.Empty)) return;
                    ControlState = TControlState.Edit;
                    break;
                case "Copy":
                    OnCopyRecorder();
                    break;
                case "Save":
                    Save();
                    return;
                case "Cancel":
                case "Refresh":
                    ControlState = TControlState.Browse;
                    InitQueryString();
                    LoadRecord();
                    break;
            }
            SetControlState();
        }

        protected virtual void InitQueryString() { }

        /// <summary>Loads the header into its controls and the current page of lines; no record: OnNullRecorder.</summary>
        protected virtual void LoadRecord()
        {
            ControlState = TControlState.Browse;
            if (!CurEntity.LoadControls(this))
            {
                CurEntity.ClearControls(this);
                OnNullRecorder();
            }
            BindDetail();
        }

        private void BindDetail()
        {
            CurDetail.Query();
            PageBar.RecordCount = CurDetail.RecordCount;
            ModuleGV.DataSource = CurDetail.Entites;
            ModuleGV.DataBind();
        }

        protected virtual void OnNewRecorder()
        {
            ControlState = TControlState.Insert;
            CurEntity.ClearControls(this);
            ModuleGV.DataSource = CurDetail.Entites.Clone();
            ModuleGV.DataBind();
            PageBar.RecordCount = 0;
        }

        /// <summary>The copy keeps the shown values but not the key, which its save gives anew.</summary>
        protected virtual void OnCopyRecorder()
        {
            ControlState = TControlState.Copy;
            CurEntity.ClearKey(this);
        }

        protected virtual void OnNullRecorder() { }

        protected virtual void ReportRecordSetAdd() { }

        /// <summary>The header's controls can be changed while editing; lines while the bill may be edited.</summary>
        protected virtual void SetControlState()
        {
            bool editing = ControlState != TControlState.Browse;
            foreach (System.Web.UI.Control control in CurEntity.MappedControls(this))
                if (control is System.Web.UI.WebControls.WebControl web) web.Enabled = editing;
            ModuleGV.Enabled = editing;
            CurMaster.SetEditing(editing);
            if (!editing && !CurEntity.fCanE) CurMaster.ToolButton("btnEdit").Enabled = false;
        }

        protected virtual bool Master_BeforeEditAction(object sender, EventArgs e) { return true; }
        protected virtual bool Master_BeforeSaveAction(object sender, EventArgs e) { return true; }

        protected virtual bool Master_AfterSaveAction(object sender, EventArgs e)
        {
            ControlState = TControlState.Browse;
            ShowMessage("保存成功！");
            return true;
        }

        private void Save()
        {
            if (!Master_BeforeSaveAction(this, EventArgs.Empty)) return;
            TDatabase db = CurEntity.Database();
            db.BeginTrans();
            try
            {
                bool insert = ControlState != TControlState.Edit;
                CurEntity.SaveControls(db, this, insert);
                string key = CurEntity.KeyValue(this);
                if (insert && CurEntity.Map.IsWorkFlow) StartWorkFlow(db, key);
                SaveDetail(db, key);
                db.CommitTrans();
            }
            catch (Exception ex)
            {
                db.RollbackTrans();
                ShowMessage("保存失败：" + ex.Message);
                return;
            }
            Master_AfterSaveAction(this, EventArgs.Empty);
        }

        /// <summary>A new bill enters its flow at the first step; the table keeps WFID, WFINST and WPID.</summary>
        private void StartWorkFlow(TDatabase db, string key)
        {
            _CurWorkFlow.Start(db, key);
            string table = CurEntity.Map.DbTableName;
            TSQL sql = new TSQL(db);
            sql.Add("update " + table + " set " + table + "_WFID=:WFID, " + table + "_WFINST=:WFINST, " + table + "_WPID=:WPID where " + CurEntity.KeyField + "=:KEY");
            sql.ParamByName("WFID").Value = _CurWorkFlow.WFID;
            sql.ParamByName("WFINST").Value = _CurWorkFlow.WFInst.ToString();
            sql.ParamByName("WPID").Value = _CurWorkFlow.WPID;
            sql.ParamByName("KEY").Value = key;
            db.ExecSQL(sql);
        }

        /// <summary>
        /// Writes the lines changed in the grid (EditAction I, U, D) to the lines' table: its rows
        /// are keyed by <table>_<header key> and <table>_XH; a new row gets the next XH, which the
        /// grid row then holds. A shown value "id|name" is stored as its id, a blank one as the
        /// column's default.
        /// </summary>
        private void SaveDetail(TDatabase db, string key)
        {
            string table = CurDetail.GetType().GetCustomAttributes(typeof(TableMapAttribute), true).Cast<TableMapAttribute>().Select(m => m.DbTableName).FirstOrDefault();
            if (table == null) return;
            string owner = table + "_" + CurEntity.KeyField.Substring(CurEntity.KeyField.IndexOf('_') + 1), xh = table + "_XH";
            TSQL sql = new TSQL(db);
            sql.Add("select * from " + table + " where 1=0");
            DataColumnCollection columns = db.OpenDataSet(sql).Tables[0].Columns;
            string[] fields = Enumerable.Range(0, ModuleGV.Columns.Count).Select(i => ModuleGV.Columns[i].DataField)
                .Where(f => columns.Contains(f) && !f.Equals(owner, StringComparison.OrdinalIgnoreCase) && !f.Equals(xh, StringComparison.OrdinalIgnoreCase)).ToArray();
            foreach (System.Web.UI.WebControls.GridViewRow row in ModuleGV.NewRows)
            {
                string action = row.Attributes["EditAction"];
                if (action != "I" && action != "U" && action != "D") continue;
                Dictionary<string, string> values = fields.ToDictionary(f => f, f => ModuleGV.GetValueByFieldName(f, row).Trim());
                foreach (string field in fields)
                    if (values[field].Contains("|")) values[field] = values[field].Substring(0, values[field].IndexOf('|')).Trim();
                string[] given = fields.Where(f => values[f] != "").ToArray();
                sql.Clear();
                if (action == "D")
                    sql.Add("delete from " + table + " where " + owner + "=:OWNER and " + xh + "=:XH");
                else if (action == "U")
                    sql.Add("update " + table + " set " + string.Join(",", fields.Select(f => f + "=" + (values[f] == "" ? "default" : ":" + f))) + " where " + owner + "=:OWNER and " + xh + "=:XH");
                else
                    sql.Add("insert into " + table + "(" + owner + "," + xh + string.Concat(given.Select(f => "," + f)) + ") select :OWNER, isnull(max(" + xh + "),0)+1"
                        + string.Concat(given.Select(f => ",:" + f)) + " from " + table + " where " + owner + "=:OWNER");
                sql.ParamByName("OWNER").Value = key;
                if (action != "I") sql.ParamByName("XH").Value = ModuleGV.GetValueByFieldName(xh, row).Trim();
                foreach (string field in given) sql.ParamByName(field).Value = values[field];
                db.ExecSQL(sql);
                if (action != "I") continue;
                sql.Clear();
                sql.Add("select max(" + xh + ") from " + table + " where " + owner + "=:OWNER");
                sql.ParamByName("OWNER").Value = key;
                ModuleGV.EditNewRow(row.RowIndex, xh, db.OpenDataSet(sql).Tables[0].Rows[0][0].ToString());
            }
            ModuleGV.CommitEdit();
        }

        protected virtual bool Grid_BeforeHeaderMenuClick(object sender, AjaxGridViewMenuClickEventArgs e) { return true; }
        protected virtual void Grid_OnHeaderMenuClick(object sender, AjaxGridViewMenuClickEventArgs e) { }

        /// <summary>Full postbacks render every area anew, so an area needs no separate update.</summary>
        protected void MenuAreaUpdate() { }
        protected void FormAreaUpdate() { }
        protected void RefreshForm() { }

        #region dialogs
        private void Open(string url, string[] args, int umid, string ownerButton)
        {
            TPageParams p = new TPageParams { UrlPath = url };
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                if (i > 0) p.AddString(arg.Substring(0, i), arg.Substring(i + 1));
            }
            if (umid != 0) p.AddString("UMID", umid.ToString());
            if (ownerButton != null) p.AddString("OwnerButton", ownerButton);
            OpenDialog(p);
        }

        protected void OpenDialogPage(string url, params string[] args) { Open(url, args, 0, null); }
        protected void OpenDialogPageTitle(string url, string title, string[] args) { Open(url, args.Concat(new[] { "Title=" + title }).ToArray(), 0, null); }
        protected void OpenModuleDialogPage(int umid, string url, params string[] args) { Open(url, args, umid, null); }
        protected void OpenFuncModuleDialogPage(int umid, string url, params string[] args) { Open(url, args, umid, null); }
        protected void OpenFuncModuleDialogPageRefresh(int umid, string url, string ownerButton, params string[] args) { Open(url, args, umid, ownerButton); }

        /// <summary>Opens the page with its parameters; closing it clicks the opener's button.</summary>
        protected void OpenDialogClickBtn(TPageParams pageParams, string ownerButton)
        {
            pageParams.AddString("OwnerButton", ownerButton);
            if (!string.IsNullOrEmpty(pageParams.Title)) pageParams.AddString("Title", pageParams.Title);
            OpenDialog(pageParams);
        }

        /// <summary>Opens a module's page (its URL in table ModuleUrl of platform.sql).</summary>
        protected void OpenModuleDialog(int umid, TPageParams pageParams)
        {
            OpenModuleDialog(umid, pageParams, null);
        }

        protected void OpenModuleDialog(int umid, TPageParams pageParams, string ownerButton)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select Url from ModuleUrl where UMID = :UMID");
            sql.ParamByName("UMID").Value = umid;
            DataTable table = db.OpenDataSet(sql).Tables[0];
            pageParams.UrlPath = table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : "";
            pageParams.AddString("UMID", umid.ToString());
            if (ownerButton != null) pageParams.AddString("OwnerButton", ownerButton);
            OpenDialog(pageParams);
        }
        #endregion

        #region attachments
        private System.Web.UI.WebControls.HiddenField DocGroupField => (System.Web.UI.WebControls.HiddenField)CurMaster.FindControl("txtDOCGRPID");

        private int DocGroupId
        {
            get { return BraraRia.N_MISPRO.Utility.CMISproConvert.StrToInt(DocGroupField.Value, 0); }
            set { DocGroupField.Value = value.ToString(); }
        }

        /// <summary>Lists the files of the bill's document group in the panel.</summary>
        protected void LoadFJXX(bool show, string mode, string billId, HtmlGenericControl panel, string ids)
        {
            panel.Visible = show;
            panel.InnerHtml = string.Join("<br/>", TAttachments.Files(DocGroupId).Select(f => System.Web.HttpUtility.HtmlEncode(f)));
        }

        /// <summary>While editable, the panel offers to add files (the platform's upload dialog).</summary>
        protected void setFJXXControlState(HtmlGenericControl panel, bool editable, string billId, bool keep, string ids)
        {
            panel.Attributes["data-editable"] = editable ? "Y" : "N";
        }

        /// <summary>Gives a saved bill a document group if it has none.</summary>
        protected void SaveFJXXParams()
        {
            if (DocGroupId <= 0) DocGroupId = TAttachments.NewGroup(UMID, CurEntity.KeyValue(this));
        }

        /// <summary>The document group of a bill of this module, by the bill's key.</summary>
        protected double GetDOCGRPID(string billId)
        {
            return TAttachments.GroupOf(UMID, billId);
        }

        /// <summary>Copies a document group's files into a new group; returns its id.</summary>
        protected double[] CopyAttach(double docGroupId, int count)
        {
            return Enumerable.Range(0, count).Select(i => (double)TAttachments.Copy((int)docGroupId)).ToArray();
        }
        #endregion
    }
}
