/*
 * A cable sales quotation bill page and its supporting types. The partial class XLBJDInfo hands
 * its header entity, the entity's detail-line collection, the detail grid and the pager to the
 * bill base on every load. When the grid's filter row changes, it stores the trimmed filter cells
 * in twelve filter controls, recounts records for the pager, and pushes page position, filters and
 * page parameters into the detail collection before requerying and rebinding. Two plain classes
 * carry material-list rows and factor limits. A separate single-query page refuses to query until
 * one of five fixed summary modes is chosen.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using BraraRia.N_CONTROL;
using System.Web.Script.Serialization;
using BraraRia.N_MODEL.Page;
using Newtonsoft.Json;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        /// <summary>
        /// Header bill object whose XLXSBJDMX member holds the detail lines; Page_Load and the
        /// column-filter handler both work on this one instance during a request.
        /// </summary>
        private XLBJD_BDOBill entity = new XLBJD_BDOBill();
        public string TempXjDyTexts = "";
        public string TempBjDyTexts = "";
        public string TempBjQsTexts = "";
        public string TempConductorSizeTexts = "";
        public string TempRemarkTexts = "";
        /// <summary>
        /// Static, so there is one value per application domain, shared by every request and page
        /// instance; changing it affects all users at once.
        /// </summary>
        public static int DecimalPlaces = 5;
        public double MinPriceMarkupRatio = 0; //最低限价加成比例
        private int sConColumnsCount = 31;  //合同综合查询字段个数
        private int sAddColumnsCount = 67;  //添加供应商时，新增数据表字段个数
        public int QuoteDecimalPlaces = 5;
        /// <summary>
        /// Static like DecimalPlaces, so a change is seen by every request in the application
        /// domain.
        /// </summary>
        public static bool ShowFJXX = false;    //是否显示附件信息

        /// <summary>
        /// Also static and shared across all requests.
        /// </summary>
        public static bool AutoShowAttachments = true;    //是否自动显示附加信息





        private Dictionary<string, string> ProductCatalogMap = new Dictionary<string, string>();  //产品目录字典.

        /// <summary>
        /// Keyed by string, one TJYZEntity per key, each holding an upper and a lower limit; adding
        /// a key that already exists throws.
        /// </summary>
        private Dictionary<String, TJYZEntity> FactorLimitMap = new Dictionary<String, TJYZEntity>();

        private string sReportTag = "N";
        private string sInitGridSig = "";

        private string CalcQuoteDate = "";
        private string sCalcJGFID = "";

        private string sJGFID = "";

        /// <summary>
        /// Signature for a lookup that takes a field name and returns that field's value as a
        /// string.
        /// </summary>
        private delegate string CalcRowValueGetter(string sFieldName);



        /// <summary>
        /// Handles a filter change on the detail grid by moving the filter-row text into the filter
        /// controls and rerunning the paged detail query.
        /// </summary>
        protected void grdXLBJDMX_ColumnFilter(object sender, ColumnFilterEventArgs e)
        {
            // Each field must both match its grid cell and be empty, so the handler returns early
            // only when every stored filter and every filter cell is blank; a non-empty filter
            // that has not changed, e.g. BZ "abc" in both places, still requeries.
            if (txtXSSXFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XSSX")].Text.Trim()) &&
                txtXSSXFilter.Value.Equals("") &&

                txtXLXHIDFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLXHID")].Text.Trim()) &&
                txtXLXHIDFilter.Value.Equals("") &&

                txtXLGGIDFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLGGID")].Text.Trim()) &&
                txtXLGGIDFilter.Value.Equals("") &&

                txtXLBZIDFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLBZID")].Text.Trim()) &&
                txtXLBZIDFilter.Value.Equals("") &&

                txtDYDJIDFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_DYDJID")].Text.Trim()) &&
                txtDYDJIDFilter.Value.Equals("") &&

                txtXLYSIDFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLYSID")].Text.Trim()) &&
                txtXLYSIDFilter.Value.Equals("") &&

                txtBJCPFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_BJCP")].Text.Trim()) &&
                txtBJCPFilter.Value.Equals("") &&

                txtCPMLFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_CPMLMC")].Text.Trim()) &&
                txtCPMLFilter.Value.Equals("") &&

                compositeCategoryFilterField.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_ZHCPMLMC")].Text.Trim()) &&
                compositeCategoryFilterField.Value.Equals("") &&

                txtJGBBJFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_JGBBJ")].Text.Trim()) &&
                txtJGBBJFilter.Value.Equals("") &&

                txtZDXJJCLFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_ZDXJJCL")].Text.Trim()) &&
                txtZDXJJCLFilter.Value.Equals("") &&

                txtBZFilter.Value.Equals(e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_BZ")].Text.Trim()) &&
                txtBZFilter.Value.Equals(""))
            {
                return;
            }
            // Trimmed cell text is stored here so IsFilterState and ClearFilterCtrl can read and
            // reset the same values later.
            txtXSSXFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XSSX")].Text.Trim();   //显示顺序
            txtXLXHIDFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLXHID")].Text.Trim();  //型号代码
            txtXLGGIDFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLGGID")].Text.Trim();  //规格
            txtXLBZIDFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLBZID")].Text.Trim();  //标准代码
            txtDYDJIDFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_DYDJID")].Text.Trim();  //电压等级
            txtXLYSIDFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_XLYSID")].Text.Trim();  //芯数代码
            txtBJCPFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_BJCP")].Text.Trim();  //报价产品
            txtCPMLFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_CPMLMC")].Text.Trim();  //产品目录
            compositeCategoryFilterField.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_ZHCPMLMC")].Text.Trim();  //综合产品目录
            txtJGBBJFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_JGBBJ")].Text.Trim();  //加固包报价
            txtZDXJJCLFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_ZDXJJCL")].Text.Trim();  //最低限价比例
            txtBZFilter.Value = e.FilterRow.Cells[detailGrid.GetIndexByFieldName("XLXSBJDMX_BZ")].Text.Trim();  //备注
            // Arguments go in the order XSSX, XLXHID, XLGGID, XLBZID, DYDJID, XLYSID, BJCP, JGBBJ,
            // ZDXJJCL, CPML, ZHCPML, BZ, which is not the order of the assignments below; keep it
            // matched to SetRecordCount's own parameter list.
            this.SetRecordCount(pgBar, txtBJDID.Text.Trim(), txtXSSXFilter.Value, txtXLXHIDFilter.Value,
                                    txtXLGGIDFilter.Value, txtXLBZIDFilter.Value, txtDYDJIDFilter.Value,
                                    txtXLYSIDFilter.Value, txtBJCPFilter.Value, txtJGBBJFilter.Value, txtZDXJJCLFilter.Value,
                                    txtCPMLFilter.Value, compositeCategoryFilterField.Value, txtBZFilter.Value);
            // Page index and size are read after SetRecordCount, so the query uses the pager state
            // as it stands once the filtered count has been set.
            entity.XLXSBJDMX.curPageIndex = pgBar.CurrentPageIndex;
            entity.XLXSBJDMX.curPageSize = pgBar.PageSize;
            // 过滤字段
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

            // These two filters come from page parameters, not from the grid, so clearing the
            // filter row does not remove them.
            entity.XLXSBJDMX.sBZBJDIDFilter = PageParam.GetRTrimString("BZBJDID");

            entity.XLXSBJDMX.sCPCFXLBZ = PageParam.GetRTrimString("CPCFXLBZ");

            // The bill id is set last, just before Query, which reads every value set above and
            // fills Entites for binding.
            entity.XLXSBJDMX.BJDID = txtBJDID.Text.Trim();
            entity.XLXSBJDMX.Query();
            detailGrid.DataSource = entity.XLXSBJDMX.Entites;
            detailGrid.DataBind();
        }
        /// <summary>
        /// Hides the base Master with a typed one; the cast throws InvalidCastException if the page
        /// runs under a master page of another type.
        /// </summary>
        public new MasterBDOBill Master
        {
            get { return (MasterBDOBill)this.Page.Master; }
        }

        /// <summary>
        /// Hands the header entity, its lines, the grid, the pager and the master to the bill base
        /// on every request; InitPage runs last.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Same module id as the profit query page further down, which gives it a different
            // UMName.
            this.UMID = 100860174;
            this.UMName = "线缆销售报价单";
            this.WorkFlowId = "XLXSBJ_BJD";
            this.CurMaster = Master;
            this.CurEntity = entity;
            this.CurDetail = entity.XLXSBJDMX;
            this.ModuleGV = detailGrid;
            this.PageBar = pgBar;
            InitPage();
        }


        /// <summary>
        /// Returns true when at least one of the twelve filter controls holds non-blank text after
        /// trimming; false only when all twelve are blank.
        /// </summary>
        private bool IsFilterState()
        {
            if (txtXSSXFilter.Value.Trim().Equals("") &&
                txtXLXHIDFilter.Value.Trim().Equals("") &&
                txtXLGGIDFilter.Value.Trim().Equals("") &&
                txtXLBZIDFilter.Value.Trim().Equals("") &&
                txtDYDJIDFilter.Value.Trim().Equals("") &&
                txtXLYSIDFilter.Value.Trim().Equals("") &&
                txtBJCPFilter.Value.Trim().Equals("") &&
                txtJGBBJFilter.Value.Trim().Equals("") &&
                txtZDXJJCLFilter.Value.Trim().Equals("") &&
                txtCPMLFilter.Value.Trim().Equals("") &&
                compositeCategoryFilterField.Value.Trim().Equals("") &&
                txtBZFilter.Value.Trim().Equals(""))
            {
                return false;
            }
            else return true;
        }
        /// <summary>
        /// Blanks the same twelve controls that IsFilterState checks, so IsFilterState returns
        /// false right after this call.
        /// </summary>
        private void ClearFilterCtrl()
        {
            txtXSSXFilter.Value = "";
            txtXLXHIDFilter.Value = "";
            txtXLGGIDFilter.Value = "";
            txtXLBZIDFilter.Value = "";
            txtDYDJIDFilter.Value = "";
            txtXLYSIDFilter.Value = "";
            txtBJCPFilter.Value = "";
            txtCPMLFilter.Value = "";
            compositeCategoryFilterField.Value = "";
            txtJGBBJFilter.Value = "";
            txtZDXJJCLFilter.Value = "";
            txtBZFilter.Value = "";
        }
    }

    /// <summary>
    /// Holds one material-list row: text ids and names, plus quantity, loss rate, price ratio and
    /// price, all starting at 0.
    /// </summary>
    public class XLCLQDLEntity
    {
        private string _CLQDL = string.Empty;
        private string _LMMC = string.Empty;
        private string _BJHQ = string.Empty;
        private string _BJCLID = string.Empty;
        private string _WLID = string.Empty;
        private double _CLSL = 0;
        private double _SHL = 0;
        private double _CLJGBL = 0;
        private double _CLJG = 0;

        public string MaterialListColumn
        {
            get { return _CLQDL; }
            set { _CLQDL = value; }
        }

        public string ItemName
        {
            get { return _LMMC; }
            set { _LMMC = value; }
        }

        public string QuoteSource
        {
            get { return _BJHQ; }
            set { _BJHQ = value; }
        }

        public string BJCLID
        {
            get { return _BJCLID; }
            set { _BJCLID = value; }
        }

        public string WLID
        {
            get { return _WLID; }
            set { _WLID = value; }
        }

        public double MaterialQuantity
        {
            get { return _CLSL; }
            set { _CLSL = value; }
        }

        public double LossRate
        {
            get { return _SHL; }
            set { _SHL = value; }
        }

        public double MaterialPriceRatio
        {
            get { return _CLJGBL; }
            set { _CLJGBL = value; }
        }

        public double MaterialPrice
        {
            get { return _CLJG; }
            set { _CLJG = value; }
        }
    }

    /// <summary>
    /// 实体类。
    /// </summary>
    public class TJYZEntity
    {
        /// <summary>
        /// Pairs a factor id with an upper and a lower limit; both limits start at 0, so a new
        /// instance with no values set has an empty range.
        /// </summary>
        private string _YZID = string.Empty;
        private double _TJBZDYZZ = 0;
        private double _TJBZXYZZ = 0;

        public string FactorId
        {
            get { return _YZID; }
            set { _YZID = value; }
        }

        public double UpperLimit
        {
            get { return _TJBZDYZZ; }
            set { _TJBZDYZZ = value; }
        }
        public double LowerLimit
        {
            get { return _TJBZXYZZ; }
            set { _TJBZXYZZ = value; }
        }
    }
    /// <summary>
    /// Query page for quotation profit; it supplies its query table and model to the single-query
    /// base and adds a summary-mode check.
    /// </summary>
    public class XLBJD_BJLRQuery : SingleQueryBase
    {
        /// <summary>
        /// Model instance handed to the base as CurQueryEntity on each load.
        /// </summary>
        private QuoteProfitModel queryentity = new QuoteProfitModel();
        protected Table QueryTalbe;
        protected gtLabel GtLabel2;
        protected gtComboBox cbxHZFS;
        protected TableCell TableCell1;
        protected gtCheckBox chkXSMX;
        protected TableCell TableCell2;
        protected gtCheckBox chkXSXJ;
        protected TableCell TableCell3;
        protected gtCheckBox chkXSWCXJ;
        public new MasterSingleQuery Master
        {
            get { return (MasterSingleQuery)this.Page.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Module fields are set before InitPage so the base can use them during
            // initialisation.
            this.UMID = 100860174;
            this.UMName = "线缆销售报价单价差 ";
            this.CurMaster = Master;
            this.CurQueryTable = QueryTalbe;
            this.CurQueryEntity = queryentity;
            InitPage();

            // The options are built only on the first request; rebuilding on postback would clear
            // them with ClearItems and lose the user's chosen summary mode.
            if (!IsPostBack)
            {
                // 初始化汇总方式.
                this.InitControl();
            }
        }

        /// <summary>
        /// Blocks the query with a message when the summary mode is blank after trimming; only when
        /// a mode is set do the base class's own checks run.
        /// </summary>
        protected override Boolean QueryLogicValid()
        {
            // The five options carry values "1" to "5", so this is blank only when no option is
            // selected or the list was never filled.
            if (cbxHZFS.SelectedValue.Trim().Equals(""))
            {
                this.ShowMessage("汇总方式不允许为空！");
                return false;
            }
            return base.QueryLogicValid();
        }

        /// <summary>
        /// 初始化汇总方式
        /// </summary>
        private void InitControl()
        {
            cbxHZFS.ClearItems();
            cbxHZFS.Items.Add(new ListItem("产品目录", "1"));
            cbxHZFS.Items.Add(new ListItem("产品用途", "2"));
            cbxHZFS.Items.Add(new ListItem("产品用途+铜铝产品", "3"));
            cbxHZFS.Items.Add(new ListItem("非外购品按产品目录汇总+外购品合并汇总", "4"));
            cbxHZFS.Items.Add(new ListItem("包号+产品目录", "5"));
        }
    }
}
