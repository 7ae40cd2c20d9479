/*
 * Lists standard match rules in a paged grid, filtered by the header standard and database
 * standard text held in the query entity. Page_Load wires the grid, entities, detail and query
 * page targets and popup size into the base page, then calls InitPage. The first load runs the
 * standard query. Each path that fills the grid (query, page change, refresh after delete) first
 * sets the entity's select SQL from GetQuerySelSQL. That method adds like-parameters to the same
 * entity's Param collection that BeforeDelete fills with the selected row's ID.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;

using BraraRia.N_MISPRO.Data;
using BraraRia.N_MODEL.Page;


namespace BraraRia.Records
{
    /// <summary>
    /// 标准匹配规则_列表
    /// </summary>
    public class StandardMatchRuleList : SingleGridBase
    {        
        /// <summary>
        /// The handlers below fill this entity's EntityTable.QuerySelSql and Param before each bind
        /// or delete.
        /// </summary>
        StandardMatchRuleEntity entity = new StandardMatchRuleEntity();
        StandardMatchRuleQueryEntity queryentity = new StandardMatchRuleQueryEntity();
        //grid
        protected BraraRia.N_CONTROL.gtGridView grdContentGrid;

        public new MasterSingleGrid Master
        {
            get
            {
                return base.Master as MasterSingleGrid;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            UMID = 100860174;
            UMName = "标准匹配规则";            

            //绑定控件,指定当前的Master  
            CurMaster = Master;
            ModuleGV = grdContentGrid;

            CurEntity = entity;
            CurQueryEntity = queryentity;
                       
            sURLTarget         = "XLBJD_WBBJDMX_BBPPGZWHInfo.aspx";
            sQueryURLTarget = "XLBJD_WBBJDMX_BBPPGZWHQuery.aspx";
            PageWidth = 600;
            PageHeight = 400;            
            // BeforeDelete and RowDataBound read the ID value back from DataKeys, so ID must stay
            // in this list.
            DataKeyNames = new string[] { "ID" };                  
            // 此函数必须置于最后
            InitPage();                     

            //第一次装载列表
            if (!IsPostBack)
            {
                // Passes null sender and args; the override uses neither itself and only hands
                // them on to the base handler.
                Master_OnStandardQuery(null, null);
            }

        }

        //在按照查询条件填充实体
        protected override void Master_OnStandardQuery(object sender, EventArgs e)
        {
            // InitEntityByCondition runs before GetQuerySelSQL, which reads the HeaderStd and
            // DbStd values from CurQueryEntity.
            InitEntityByCondition();
            entity.EntityTable.QuerySelSql = GetQuerySelSQL();
            base.Master_OnStandardQuery(sender, e);           
            // Binding happens after the base query handler, using the select SQL set just above.
            entity.GridDataBind(grdContentGrid, tSession);
        }

        protected override void moduleGV_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            InitEntityByCondition();
            entity.EntityTable.QuerySelSql = GetQuerySelSQL();
            // A selected index of -1 clears the selection, so a row position from the old page is
            // not kept on the new one.
            grdContentGrid.SelectedIndex = -1;
            base.moduleGV_PageIndexChanging(sender, e);
        }

        protected override void BeforeDelete(TDatabase db, ref bool ActionIsDone)
        {
            // A row must be selected here, because DataKeys is indexed by SelectedIndex.
            entity.Param.Add("ID", grdContentGrid.DataKeys[grdContentGrid.SelectedIndex]["ID"].ToString().Trim());
            base.BeforeDelete(db, ref ActionIsDone);
        }

        protected override bool Master_AfterDeleteAction(object sender, EventArgs e)
        {
            // The grid is refreshed only when the base delete step returns true; on false it is
            // left as it was.
            if (!base.Master_AfterDeleteAction(sender, e)) return false;
            entity.EntityTable.QuerySelSql = GetQuerySelSQL();
            entity.GridDataBind(grdContentGrid, tSession);
            grdContentGrid.SelectedIndex = -1;
            return true;
        }

        protected override void moduleGV_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Header, footer and pager rows have no DataKeys entry, so only data rows add
                // their ID before the base handler runs.
                LinkPageParam.AddString("ID", grdContentGrid.DataKeys[e.Row.RowIndex]["ID"].ToString().Trim());
            }
            base.moduleGV_RowDataBound(sender, e);
        }

        private string GetQuerySelSQL()
        {
            System.Text.StringBuilder tSql = new System.Text.StringBuilder();
            // IsActive comes back as text: a stored 1 shows Y, and any other value shows N.
            tSql.AppendLine("     select ID, HeaderStd, DbStd, Priority, case when IsActive=1 then 'Y' else 'N' end as IsActive, Remark, ");
            tSql.AppendLine("            CreateTime from dbo.StandardMatchRule ");
            // The always-true where clause lets each optional filter begin with and.
            tSql.AppendLine("where 1=1 ");

            // A filter is added only when its trimmed text is non-empty, and the value is wrapped
            // for a contains match, e.g. abc becomes %abc%.
            if (!string.IsNullOrEmpty(CurQueryEntity.FieldByName("HeaderStd").Value.Trim()))
            {
                tSql.AppendLine(" and HeaderStd like :pHeaderStd ");
                entity.Param.Add("pHeaderStd", "%" + CurQueryEntity.FieldByName("HeaderStd").Value.Trim() + "%");
            }
            if (!string.IsNullOrEmpty(CurQueryEntity.FieldByName("DbStd").Value.Trim()))
            {
                tSql.AppendLine(" and DbStd like :pDbStd ");
                entity.Param.Add("pDbStd", "%" + CurQueryEntity.FieldByName("DbStd").Value.Trim() + "%");
            }
 
            // Rows are grouped by header standard, then sorted by priority within each group.
            tSql.AppendLine(" order by HeaderStd, Priority, DbStd ");

            return tSql.ToString();
        }
    }
}
