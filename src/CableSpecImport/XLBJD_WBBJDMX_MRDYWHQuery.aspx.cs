/*
 * Query form for the list page. Its CableImportQueryEntity field names (XLXHIDJQPP, XLXHID,
 * DYDJID) are the ones GetSql reads there. Entering two or more comma-separated models ticks the
 * exact-match box. QueryLogicValid refuses such a search while the box is unticked, because only
 * exact matching handles a model list.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MODEL.Page;
using BraraRia.N_MISPRO.Data;
using System.Data;


namespace BraraRia.CableSpecImport
{
    public partial class CableImportQueryPage : SingleQueryBase
    {
        public MasterSingleQuery Master
        {
            get { return (MasterSingleQuery)base.Master; }
        }
        private CableImportQueryEntity queryentity = new CableImportQueryEntity();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            UMID = 100860174;
            UMName = "外部线缆产品导入";
            CurMaster = Master;
            CurQueryTable = QueryTalbe;
            CurQueryEntity = queryentity;
            //初始化页面
            if (!IsPostBack)
            {
                // The voltage-level list is filled only on the first request.
                InitControl();
            }
            InitPage();
        }

        protected override bool QueryLogicValid()
        {
            // Empty parts are dropped, so "YJV," counts as one model while "YJV,VV" counts as two
            // and needs exact matching.
            string[] lvarr_XLXHID = this.txtXLXHID.Text.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (lvarr_XLXHID.Length >= 2 && !this.chkXLXHIDJQPP.Checked)
            {
                ShowMessage("多型号查询时，型号精确匹配必须勾选！");
                return false;
            }
            return base.QueryLogicValid();
        }

        private void InitControl()
        {
            TDatabase lvobj_DB = TContextDatabases.GetDatabase("DBERP");
            TSQL lvobj_SQL = new TSQL(lvobj_DB);
            // Uses the ID for both value and text, leaves out rows flagged 'Y' in XLDYDJB_TYBZ,
            // and keeps the XLDYDJB_XH order.
            lvobj_SQL.Add("select XLDYDJB_DYDJID as ID,XLDYDJB_DYDJID as Name from XLDYDJB where isnull(XLDYDJB_TYBZ,'N')<>'Y' order by XLDYDJB_XH ");
            DataSet lvobj_DS = lvobj_DB.OpenDataSet(lvobj_SQL);
            drpDYDJID.Items.Clear();
            for (int i = 0; i < lvobj_DS.Tables[0].Rows.Count; i++)
            {
                string lvstr_ID = lvobj_DS.Tables[0].Rows[i]["ID"].ToString().Trim();
                string lvstr_Name = lvobj_DS.Tables[0].Rows[i]["Name"].ToString().Trim();
                drpDYDJID.Items.Add(new ListItem(lvstr_Name, lvstr_ID));
            }
        }

        protected void txtXLXHID_OnTextChanged(object Sender, EventArgs e)
        {
            // Only ever ticks the box and never unticks it, so a user's own tick is kept.
            if (!this.txtXLXHID.Text.Trim().Equals("")) {
                string[] lvarr_XLXHID = this.txtXLXHID.Text.Trim().Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
                if (lvarr_XLXHID.Length >= 2)
                {
                    if (!chkXLXHIDJQPP.Checked)
                    {
                        chkXLXHIDJQPP.Checked = true;
                    }
                }
            }
        }

        protected void chkXLXHIDJQPP_OnCheckedChanged(object Sender, EventArgs e)
        {
            string[] lvarr_XLXHID = this.txtXLXHID.Text.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (lvarr_XLXHID.Length < 2)
            {
                txtXLXHID_OnTextChanged(null,null);
            }
        }

    }
    /// <summary>
    /// These field names must match the FieldByName calls in the list page's GetSql.
    /// </summary>
    public class CableImportQueryEntity : TBaseNamedQuery
    {
        public CableImportQueryEntity()
        {
            this.AddFieldDefs("XLXHIDJQPP", "型号精确匹配");
            this.AddFieldDefs("XLXHID", "型号");
            this.AddFieldDefs("DYDJID", "电压等级");
        }
    }
}
