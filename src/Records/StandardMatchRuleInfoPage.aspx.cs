/*
 * Maintains a single standard match rule, which pairs a header-specified standard with a matching
 * standard chosen from the XLBZ list and adds a priority, an active flag and a remark. Page_Load
 * wires up the master page and entity, then fills the match-standard list on the first request
 * only. On the first load the record ID comes from the page parameters, and on postbacks it comes
 * from the hidden txtID field. LoadRecord reads the ID from whichever source applies. Before a
 * save, DataLogicValid rejects blank fields and any pair already used by another rule. After an
 * insert or copy, the new ID is looked up by that pair and kept in txtID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraraRia.N_MODEL.Page;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using Newtonsoft.Json.Linq;

namespace BraraRia.Records
{
    /// <summary>
    /// 标准匹配规则 单体界面类
    /// </summary>
    public class StandardMatchRuleInfoPage : SingleCardBase
    {
        #region Control

        protected BraraRia.N_CONTROL.gtLabel GtLabel1;
        protected BraraRia.N_CONTROL.gtTextBox txtHeaderStd;
        protected BraraRia.N_CONTROL.gtLabel GtLabel2;
        protected BraraRia.N_CONTROL.gtComboBox txtDbStd;
        protected BraraRia.N_CONTROL.gtLabel GtLabel3;
        protected BraraRia.N_CONTROL.gtNumTextBox txtPriority;
        protected BraraRia.N_CONTROL.gtLabel GtLabel4;
        protected BraraRia.N_CONTROL.gtCheckBox chkIsActive;
        protected BraraRia.N_CONTROL.gtLabel GtLabel5;
        protected BraraRia.N_CONTROL.gtTextBox txtRemark;
        protected BraraRia.N_CONTROL.gtLabel GtLabel6;
        protected BraraRia.N_CONTROL.gtDateTime datCreateTime;
        /// <summary>
        /// Holds the record ID between postbacks. Master_AfterSaveAction fills it after an insert,
        /// and LoadRecord and the duplicate check in DataLogicValid read it.
        /// </summary>
        protected HiddenField txtID;
        #endregion

        #region PageEvent

        protected void Page_Load(object sender, EventArgs e)
        {
            //设置UMID
            UMID = 100860174;
            UMName = "标准匹配规则";

            CurMaster = Master;
            CurEntity = entity;
            Master.EnableAttachBtn = false;
            Master.EnablePrintBtn = false;
            PageWidth = 500;
            PageHeight = 400;
            //控制页面权限
            InitPage();

            if (!IsPostBack)
            {
                //初始化控件
                InitControl();
            }
        }

        #endregion

        #region Method

        protected override void LoadRecord()
        {
            // The ID parameter must be added before base.LoadRecord runs. After an insert, only
            // txtID holds the new record's ID, so postbacks read the hidden field.
            if (!IsPostBack)
            {
                CurEntity.Param.Add("ID", PageParam.GetRTrimString("ID"));
            }
            else
            {
                CurEntity.Param.Add("ID", txtID.Value);
            }
            base.LoadRecord();
        }

        protected override void OnNewRecorder()
        {
            // These defaults are set after the base call. A new rule starts with priority 1 and
            // active.
            base.OnNewRecorder();
            txtPriority.Value = 1;
            chkIsActive.Checked = true;
        }

        protected override void OnCopyRecorder()
        {
            // A copy also gets priority 1 and active, not the source rule's priority and flag.
            base.OnCopyRecorder();
            txtPriority.Value = 1;
            chkIsActive.Checked = true;
        }

        protected override void SetControlState()
        {
            base.SetControlState();
            // The creation time stays read-only whatever state the base class has set.
            datCreateTime.Enabled = false;
        }

        protected override bool DataLogicValid()
        {
            // Both standards are required. Whitespace-only input counts as empty.
            if (txtHeaderStd.Text.Trim().Equals(""))
            {
                ShowMessage("表头指定标准不允许为空！");
                return false;
            }
            if (txtDbStd.SelectedValue.Trim().Equals(""))
            {
                ShowMessage("匹配标准不允许为空！");
                return false;
            }
            //新增, or an edit onto another rule's pair
            if (ControlState == TControlState.Insert || ControlState == TControlState.Copy || ControlState == TControlState.Edit)
            {
                TDatabase DB = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder sql = new QueryBuilder(DB);
                sql.Add("select 1 from dbo.StandardMatchRule where HeaderStd=:pHeaderStd and DbStd=:pDbStd and ID<>:pID");
                // When editing, the rule's own ID is excluded, so saving it with its pair
                // unchanged is not a duplicate. For insert and copy, 0 is passed, which excludes
                // no row unless one has ID 0. Example: editing rule 7 with pair (A, B) passes if
                // only row 7 holds (A, B), and fails if row 9 also does.
                sql.ParamByName("pID").Value = ControlState == TControlState.Edit ? CMISproConvert.StrToInt(txtID.Value) : 0;
                sql.ParamByName("pHeaderStd").Value = txtHeaderStd.Text.Trim();
                sql.ParamByName("pDbStd").Value = txtDbStd.SelectedValue.Trim();
                DataSet ds = DB.OpenDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ShowMessage("该表头指定标准下此匹配标准已经存在，不允许重复！");
                    return false;
                }
            }
            return base.DataLogicValid();
        }

        protected override bool Master_BeforeSaveAction(object sender, EventArgs e)
        {
            // Trimming keeps the saved values equal to the trimmed values that the duplicate check
            // and the ID lookup after saving compare against.
            txtHeaderStd.Text = txtHeaderStd.Text.Trim();
            txtDbStd.SelectedValue = txtDbStd.SelectedValue.Trim();
            return base.Master_BeforeSaveAction(sender, e);
        }

        protected override bool Master_AfterSaveAction(object sender, EventArgs e)
        {
            //新增
            if (ControlState == TControlState.Insert || ControlState == TControlState.Copy)
            {
                TDatabase DB = TContextDatabases.GetDatabase("DBERP");
                QueryBuilder sql = new QueryBuilder(DB);
                // DataLogicValid keeps the pair unique, so the first row found is the rule just
                // saved. Its ID goes into txtID so that later postbacks reload it through
                // LoadRecord.
                sql.Add("select ID from dbo.StandardMatchRule where HeaderStd=:pHeaderStd and DbStd=:pDbStd");
                sql.ParamByName("pHeaderStd").Value = txtHeaderStd.Text.Trim();
                sql.ParamByName("pDbStd").Value = txtDbStd.SelectedValue.Trim();
                DataSet ds = DB.OpenDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    //获取并缓存新增的ID
                    txtID.Value = ds.Tables[0].Rows[0]["ID"].ToString().Trim();
                }
            }
            return base.Master_AfterSaveAction(sender, e);
        }

        private void InitControl()
        {
            // The choices are standard IDs and names from XLBZ, ordered by XLBZ_PX.
            TComboBox.SetComboBox("DBERP", txtDbStd, "select XLBZ_XLBZID,XLBZ_XLBZLXMC from XLBZ order by XLBZ_PX", false);
        }



        #endregion

        public MasterSingleCard Master
        {
            get
            {
                // Casts the page's master. This throws InvalidCastException if the page uses a
                // different master type.
                return (MasterSingleCard)this.Page.Master;
            }
        }
        private StandardMatchRuleEntity entity = new StandardMatchRuleEntity();
    }
}
