/*
 * Query page for the 标准匹配规则 module. On each load it gives SingleQueryBase its module ID and name,
 * the master page, QueryTable and a query entity that declares the HeaderStd and DbStd fields,
 * then calls InitPage.
 */
using System;
using System.Web.UI.WebControls;
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 标准匹配规则_查询: the conditions of StandardMatchRuleList.
    /// </summary>
    public partial class StandardMatchRuleQueryPage : SingleQueryBase
    {
        protected Table QueryTable;
        protected BraraRia.N_CONTROL.gtLabel lblHeaderStd;
        protected BraraRia.N_CONTROL.gtTextBox txtHeaderStd;
        protected BraraRia.N_CONTROL.gtLabel lblDbStd;
        protected BraraRia.N_CONTROL.gtTextBox txtDbStd;

        /// <summary>
        /// base.Master is cast, so this property throws InvalidCastException if the page runs under
        /// a master that is not a MasterSingleQuery.
        /// </summary>
        public MasterSingleQuery Master
        {
            get { return (MasterSingleQuery)base.Master; }
        }
        /// <summary>
        /// The entity is created with the page, so each request starts from a fresh entity holding
        /// only the two field definitions.
        /// </summary>
        private StandardMatchRuleQueryEntity queryentity = new StandardMatchRuleQueryEntity();

        protected void Page_Load(object sender, EventArgs e)
        {
            UMID = 100860174;
            UMName = "标准匹配规则";
            CurMaster = Master;
            CurQueryTable = QueryTable;
            CurQueryEntity = queryentity;
            InitPage();
        }
    }

    /// <summary>
    /// Field names here have to match those read by the list page's GetQuerySelSQL: HeaderStd and DbStd.
    /// </summary>
    public class StandardMatchRuleQueryEntity : TBaseNamedQuery
    {
        /// <summary>
        /// Each field is registered with its Chinese caption.
        /// </summary>
        public StandardMatchRuleQueryEntity()
        {
            this.AddFieldDefs("HeaderStd", "表头指定标准");
            this.AddFieldDefs("DbStd", "匹配标准");
        }
    }
}
