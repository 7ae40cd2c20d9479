// Stands in for the platform's list page (BraraRia.N_MODEL.Page): a grid of the entity's query
// with paging, row links to the card, the query dialog and delete.
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MODEL.Page
{
    public class SingleGridBase : TBasePage
    {
        public MasterSingleGrid CurMaster { get; set; }
        public gtGridView ModuleGV { get; set; }
        public EntityManager CurEntity { get; set; }
        public TBaseNamedQuery CurQueryEntity { get; set; }
        public string sURLTarget { get; set; }
        public string sQueryURLTarget { get; set; }
        public string[] DataKeyNames { get; set; }
        public TPageParams LinkPageParam { get; } = new TPageParams();

        protected void InitPage()
        {
            ModuleGV.DataKeyNames = DataKeyNames;
            ModuleGV.PageIndexChanging += moduleGV_PageIndexChanging;
            ModuleGV.RowDataBound += moduleGV_RowDataBound;
            CurMaster.ToolbarClick += Toolbar;
            CurMaster.ToolButton("btnInsert").OnClientClick = "return " + DialogScript(sURLTarget + "?ControlState=Insert", PageWidth, PageHeight) + ";";
            CurMaster.ToolButton("btnQuery").OnClientClick = "return " + DialogScript(sQueryURLTarget + "?OwnerButton=" + CurMaster.ToolButton("btnRefresh").ClientID, 500, 300) + ";";
        }

        private void Toolbar(string command)
        {
            if (command == "Refresh")
                Master_OnStandardQuery(this, EventArgs.Empty);
            else if (command == "Delete")
                Delete();
        }

        /// <summary>Reads the module's stored query conditions into CurQueryEntity.</summary>
        protected void InitEntityByCondition()
        {
            Dictionary<string, string> stored = Session[QueryKey] as Dictionary<string, string>;
            foreach (TQueryField field in CurQueryEntity.Fields)
                field.Value = stored != null && stored.ContainsKey(field.Name) ? stored[field.Name] : "";
        }

        protected virtual void Master_OnStandardQuery(object sender, EventArgs e)
        {
            ModuleGV.PageIndex = 0;
            ModuleGV.SelectedIndex = -1;
            CurEntity.GridDataBind(ModuleGV, tSession);
        }

        protected virtual void moduleGV_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ModuleGV.PageIndex = e.NewPageIndex;
            CurEntity.GridDataBind(ModuleGV, tSession);
        }

        /// <summary>The row's first cell links to the card with the parameters put in LinkPageParam.</summary>
        protected virtual void moduleGV_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow || LinkPageParam.Count == 0) return;
            LinkPageParam.UrlPath = sURLTarget;
            string url = LinkPageParam.ToUrl();
            e.Row.Cells[0].Text = "<a href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(url) + "\" onclick=\"event.stopPropagation();return "
                + System.Web.HttpUtility.HtmlAttributeEncode(DialogScript(url, PageWidth, PageHeight)) + ";\">" + e.Row.Cells[0].Text + "</a>";
            LinkPageParam.Clear();
        }

        protected virtual void BeforeDelete(TDatabase db, ref bool ActionIsDone)
        {
        }

        protected virtual bool Master_AfterDeleteAction(object sender, EventArgs e)
        {
            return true;
        }

        private void Delete()
        {
            if (ModuleGV.SelectedIndex < 0)
            {
                ShowMessage("请选择要删除的记录！");
                return;
            }
            TDatabase db = CurEntity.Database();
            db.BeginTrans();
            try
            {
                bool done = false;
                BeforeDelete(db, ref done);
                if (!done) db.ExecSQL(CurEntity.Statement(db, CurEntity.Map.DeleteSql));
                db.CommitTrans();
            }
            catch (Exception ex)
            {
                db.RollbackTrans();
                ShowMessage("删除失败：" + ex.Message);
                return;
            }
            if (Master_AfterDeleteAction(this, EventArgs.Empty))
                ShowMessage("删除成功！");
        }
    }
}
