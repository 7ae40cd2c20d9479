// Stands in for the platform's card page (BraraRia.N_MODEL.Page): one record of the entity in
// the mapped controls, with the toolbar's insert, edit, copy, save, cancel and refresh.
using System;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MODEL.Page
{
    public class SingleCardBase : TBasePage
    {
        public MasterSingleCard CurMaster { get; set; }
        public EntityManager CurEntity { get; set; }

        public TControlState ControlState
        {
            get { return (TControlState)(ViewState["ControlState"] ?? TControlState.Browse); }
            set { ViewState["ControlState"] = value; }
        }

        /// <summary>Opens a new record when the page is called with ControlState=Insert, else loads the record.</summary>
        protected void InitPage()
        {
            CurMaster.ToolbarClick += Toolbar;
            if (IsPostBack) return;
            SetComboxItems();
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
                    SetComboxItems();
                    OnNewRecorder();
                    break;
                case "Edit":
                    ControlState = TControlState.Edit;
                    SetComboxItems();
                    break;
                case "Copy":
                    OnCopyRecorder();
                    SetComboxItems();
                    break;
                case "Save":
                    Save();
                    return;
                case "Cancel":
                case "Refresh":
                    ControlState = TControlState.Browse;
                    SetComboxItems();
                    LoadRecord();
                    break;
            }
            SetControlState();
        }

        protected virtual void LoadRecord()
        {
            CurEntity.LoadControls(this);
        }

        protected virtual void OnNewRecorder()
        {
            ControlState = TControlState.Insert;
            CurEntity.ClearControls(this);
        }

        protected virtual void OnCopyRecorder()
        {
            ControlState = TControlState.Copy;
        }

        protected virtual void SetComboxItems()
        {
        }

        /// <summary>The mapped controls can be changed only while editing.</summary>
        protected virtual void SetControlState()
        {
            bool editing = ControlState != TControlState.Browse;
            foreach (System.Web.UI.Control control in CurEntity.MappedControls(this))
                if (control is WebControl web) web.Enabled = editing;
            CurMaster.SetEditing(editing);
        }

        protected virtual bool DataLogicValid()
        {
            return true;
        }

        protected virtual bool Master_BeforeSaveAction(object sender, EventArgs e)
        {
            return true;
        }

        protected virtual bool Master_AfterSaveAction(object sender, EventArgs e)
        {
            ControlState = TControlState.Browse;
            SetComboxItems();
            SetControlState();
            ShowMessage("保存成功！");
            return true;
        }

        private void Save()
        {
            if (!Master_BeforeSaveAction(this, EventArgs.Empty) || !DataLogicValid()) return;
            TDatabase db = CurEntity.Database();
            db.BeginTrans();
            try
            {
                CurEntity.Execute(db, this, ControlState == TControlState.Edit ? CurEntity.Map.UpdateSql : CurEntity.Map.InsertSql);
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
    }
}
