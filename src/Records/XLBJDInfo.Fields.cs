/*
 * Declares the state and page controls for the XLBJDInfo page class, which derives from
 * BDOBillBase; this part holds no methods. The private fields are working values. Numeric totals
 * start at zero and most strings start empty. The sorYZZ and sorTZZDXJ strings are script text
 * that multiplies properties read from an object t into ten one-letter variables. The protected
 * fields are control references that ASP.NET Web Forms fills from page markup with matching IDs.
 * Because ASP.NET creates a new page instance for every request, each private field starts again
 * from its initializer on each request unless other code reloads it.
 */
using System.Data;

using System.Collections.Generic;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Newtonsoft.Json;
using BraraRia.N_MISPRO;
using BraraRia.N_MODEL.Page;
using BraraRia.N_CONTROL;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
    #region private data member field var
        /// <summary>
        /// Created together with the page object, so it is never null when page code first reads
        /// it, unlike the settings and database references further down.
        /// </summary>
        TControlState State = new TControlState();

        /// <summary>
        /// JJFirst and JgIsZero start true, while IsTZTJYZ and bBJSDBZ start false; these are the
        /// values every request begins with.
        /// </summary>
        bool JJFirst = true;
        bool JgIsZero = true;
        bool IsTZTJYZ = false;
        bool bBJSDBZ = false;
        /// <summary>
        /// Has no initializer, so it is null until assigned and needs a check before any member is
        /// read.
        /// </summary>
        private QuotationCategory quotationCategoryInfo;

        private string aJGBIDS = "";
        /// <summary>
        /// All these double fields start at 0, so a sum or product built from one that has not been
        /// loaded yields 0. Dividing by one that is still 0 gives Infinity or NaN instead of an
        /// exception, because double arithmetic does not throw.
        /// </summary>
        private double dBJDHQCLCB = 0;
        private double dBJJE = 0;
        private double dBJSL = 0;
        private double dBJU003_BJD_JLDWHSBL = 0;
        private double dCLCB = 0;
        private double dCLCBLRE = 0;
        private double dCLCBLRL = 0;
        private double dCPBJ = 0;
        private double dCPBJXJ = 0;
        private double dCPJE = 0;
        private double dCPJJ = 0;
        private double dJGBBJLJJCL = 0;
        private double dLRE = 0;
        private double dLRL = 0;
        private double dTZJE = 0;
        private double dTZJG = 0;
        private double dTZQBJJE = 0;
        private double dTZQCPBJ = 0;
        private double dTZQZDXJ = 0;
        private double dTmpBJSL = 0;
        /// <summary>
        /// Created empty. With Dictionary, Add throws ArgumentException on a key that is already
        /// present, while the indexer overwrites the old value.
        /// </summary>
        private Dictionary<string, string> dicChangedField = new Dictionary<string, string>();
        /// <summary>
        /// These four dictionaries have no initializer, unlike the rest of this group, so they are
        /// null until assigned; reading from or adding to them first throws NullReferenceException.
        /// </summary>
        private Dictionary<string, string> dicTJYZID;
        private Dictionary<string, double> dicTJYZIDValue;
        private Dictionary<string, string> dicTYZZYZID;
        private Dictionary<string, double> dicTYZZYZIDValue;
        private Dictionary<string, string> dicXLGGB = new Dictionary<string, string>();
        /// <summary>
        /// The dicYZZ dictionaries map string keys to doubles and are all created empty. Reading an
        /// absent key through the indexer throws KeyNotFoundException, while TryGetValue returns
        /// false and sets the value to 0.
        /// </summary>
        private Dictionary<string, double> dicYZZ2 = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZ3 = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZ6 = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZCPWJPF = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZD = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZE = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZM = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZF = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZG = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZH = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZK = new Dictionary<string, double>();
        private Dictionary<string, double> dicYZZL = new Dictionary<string, double>();
        private double dtmpCPJE = 0;
        private double dtmpLRE = 0;
        private double fCLZL = 0;
        /// <summary>
        /// Starts false on every request, so any change it records lasts only for the current
        /// request unless it is stored elsewhere.
        /// </summary>
        private bool isChanged = false;
        /// <summary>
        /// Most string fields start as empty strings rather than null, so they can be compared or
        /// concatenated without a null check.
        /// </summary>
        private string sBJDID = "";
        private string sXLBZID = "";
        private string sBJFLID = "";
        private string sChangeBJCP = "";
        private string sDYDJID = "";
        private string sFSYZ = "";
        private string sCPBJMRXSWS = "";
        private string sCPWJPFYZID = "";
        private string sBJCP = "";
        /// <summary>
        /// Has no initializer, so unlike its neighbours it is null, not empty, until assigned;
        /// calling a string method on it first throws NullReferenceException.
        /// </summary>
        private string sBJCPFZJS;
        private string pricingMode = "";
        private string sBTYZ = "";
        private string sDefaultDYDJID = "";
        private string sDefaultXLBZID = "";
        private string sJGBJJLY = "";
        private string measureUnit = "";
        private string sJMBGSYZID = "";
        private string sJMBYZJJFS = "";
        private string sMRJLDW = "";
        private string sTZQCPBJGS = "";
        private string sBJU060 = "";
        /// <summary>
        /// The sorYZZ strings come in ten pairs. Each odd-numbered one opens a script try block
        /// that assigns one single-letter variable (d, p, l, g, m, f, e, h, k, c), and the
        /// even-numbered one after it gives the right-hand side as a product of properties read
        /// from t.
        /// </summary>
        private string sorYZZ01 = "try{d= ";
        /// <summary>
        /// Each term shaped like (1+x/100) turns a percentage into a factor. For example, with EJJG
        /// = 100, QJJG2 = 10, ZHXS2, ZHGY2 and JJXS2 at 1, and ZHTZLV02, GYSZ02 and GYTZ02 at 0, d
        /// = 100 × 1.1 = 110.
        /// </summary>
        private string sorYZZ02 = "t.EJJG*(1+t.QJJG2/100)*t.ZHXS2*(1+t.ZHTZLV02/100)*t.ZHGY2*(1+t.GYSZ02/100)*(1+t.GYTZ02/100)*t.JJXS2;";
        private string sorYZZ03 = "try{p= ";
        private string sorYZZ04 = "t.EJJG*(1+t.QJJG3/100)*t.ZHXS3*(1+t.ZHTZLV03/100)*t.ZHGY3*(1+t.GYSZ03/100)*(1+t.GYTZ03/100)*t.JJXS3;";
        private string sorYZZ05 = "try{l=";
        private string sorYZZ06 = "t.EJJG*(1+t.QJJG6/100)*t.ZHXS6*(1+t.ZHTZLV06/100)*t.ZHGY6*(1+t.GYSZ06/100)*(1+t.GYTZ06/100)*t.JJXS6;";
        private string sorYZZ07 = "try{g= ";
        /// <summary>
        /// This pair adds TZLV11 as it stands, without dividing by 100, so a value of 0.05 (not 5)
        /// raises g by 5%. GYTZG and GYSZG appear here in the reverse order of the other pairs,
        /// which does not change the product.
        /// </summary>
        private string sorYZZ08 = "t.EJJG*(1+t.QJJGG/100)*t.ZHXSG*(1+t.TZLV11)*t.ZHGYG*(1+t.GYTZG/100)*(1+t.GYSZG/100)*t.JJXSG;";
        private string sorYZZ09 = "try{m= ";
        /// <summary>
        /// After assigning m, this fragment runs eval(v15), which evaluates as script the current
        /// value of a variable v15 that none of these strings declares. The f and k fragments end
        /// the same way.
        /// </summary>
        private string sorYZZ10 = "t.EJJG*(1+t.QJJGM/100)*t.ZHXSM*(1+t.ZHTZLVM/100)*t.ZHGYM*(1+t.GYSZM/100)*(1+t.GYTZM/100)*t.JJXSM;eval(v15);";
        private string sorYZZ11 = "try{f= ";
        /// <summary>
        /// f multiplies the thirty factors t.JG01 through t.JG30 and then (1+t.ZDXJJCL/100). If
        /// every JG factor is 1 and ZDXJJCL is 10, f = 1.1; any single JG factor of 0 makes f 0.
        /// </summary>
        private string sorYZZ12 = "t.JG01*t.JG02*t.JG03*t.JG04*t.JG05*t.JG06*t.JG07*t.JG08*t.JG09*t.JG10*t.JG11*t.JG12*t.JG13*t.JG14*t.JG15*t.JG16*t.JG17*t.JG18*t.JG19*t.JG20*t.JG21*t.JG22*t.JG23*t.JG24*t.JG25*t.JG26*t.JG27*t.JG28*t.JG29*t.JG30*(1+t.ZDXJJCL/100);eval(v15);";
        private string sorYZZ13 = "try{e= ";
        private string sorYZZ14 = "t.EJJG*(1+t.QJJGE/100)*t.ZHXSE*(1+t.ZHTZLVE/100)*t.ZHGYE*(1+t.GYSZE/100)*(1+t.GYTZE/100)*t.JJXSE;";
        private string sorYZZ15 = "try{h=";
        private string sorYZZ16 = "t.EJJG*(1+t.QJJGH/100)*t.ZHXSH*(1+t.ZHTZLVH/100)*t.ZHGYH*(1+t.GYSZH/100)*(1+t.GYTZH/100)*t.JJXSH;";
        private string sorYZZ17 = "try{k= ";
        /// <summary>
        /// The k product ends with two semicolons; the empty statement has no effect before
        /// eval(v15) runs.
        /// </summary>
        private string sorYZZ18 = "t.EJJG*(1+t.QJJGK/100)*t.ZHXSK*(1+t.ZHTZLVK/100)*t.ZHGYK*(1+t.GYSZK/100)*(1+t.GYTZK/100)*t.JJXSK;;eval(v15);";
        private string sorYZZ19 = "try{c=";
        /// <summary>
        /// Like the g pair, TZLV10 is added without division by 100. In this fragment eval(v15)
        /// runs only inside the if branch, that is, only when c first comes out as 0.
        /// </summary>
        private string sorYZZ20 = "t.EJJG*(1+t.QJJGC/100)*t.ZHXSC*(1+t.TZLV10)*t.ZHGYC*(1+t.GYTZC/100)*(1+t.GYSZC/100)*t.JJXSC;if(c==0){c=t.EJJG*(1+t.QJJGC/100)*t.ZHXSC*(1+t.TZLV10)*t.ZHGYC*(1+t.GYTZC/100)*(1+t.GYSZC/100)*t.JJXSC;;eval(v15);}";
        /// <summary>
        /// Script prelude in which the chained assignment sets all ten variables to 1, so any
        /// variable whose assignment is not reached still reads 1 in a later product rather than
        /// undefined. Adding the char '\n' to the string appends a newline character, so the next
        /// fragment starts on its own line.
        /// </summary>
        private string sorTZZDXJ = "try{var d=p=l=g=m=f=e=h=k=c=1; " + '\n';
        private string sOldBJFLID = "";
        private string sXLYSID = "";
        private string sYZID = "";
        private string sXSJEYZ = "";
        private string sXLGGID = "";
        private string sOldJGBID = "";
        private string sXLXHID = "";
        /// <summary>
        /// SQL and dberp start null, so database work in this class needs them assigned first;
        /// dsOLDBJD is likewise null until a DataSet is stored in it.
        /// </summary>
        private BraraRia.N_MISPRO.Data.QueryBuilder SQL = null;
        private BraraRia.N_MISPRO.Data.TDatabase dberp = null;
        private DataSet dsOLDBJD = null;
        /// <summary>
        /// Both settings references have no initializer and stay null until set, so member access
        /// before that throws NullReferenceException.
        /// </summary>
        private ParameterSettings parameterSettings;
        private ParameterSettings pzxx2;
        /// <summary>
        /// Fields without initializers take C# defaults: isSpecialCopy is false, iCountMX is 0, and
        /// sLogicValid is null, while sErrMsg is explicitly empty.
        /// </summary>
        private bool isSpecialCopy;
        private string sErrMsg = "";
        private string sLogicValid;
        private int iCountMX;
    #endregion

        /// <summary>
        /// None of the protected control fields has an initializer. ASP.NET assigns each one whose
        /// name matches a control ID in the page markup while it builds the control tree, so a
        /// field with no matching ID stays null and using it throws NullReferenceException.
        /// </summary>
        protected System.Web.UI.WebControls.Table CustomButton;
        protected BraraRia.N_CONTROL.gtToolButton btnMXOper;
        protected BraraRia.N_CONTROL.gtToolButton btnAIZXQK;
        protected BraraRia.N_CONTROL.gtToolButton btnBJCPJX;
        protected BraraRia.N_CONTROL.gtToolButton ProfitButton;
        protected BraraRia.N_CONTROL.gtToolButton MaterialCostButton;
        protected BraraRia.N_CONTROL.gtToolButton AccumulateButton;
        protected BraraRia.N_CONTROL.gtToolButton QuoteButton;
        protected BraraRia.N_CONTROL.gtButton btnRefresh1;
        protected BraraRia.N_CONTROL.gtToolButton MaterialUsageLinkButton;
        protected BraraRia.N_CONTROL.gtToolButton AllocateButton;
        protected BraraRia.N_CONTROL.gtToolButton AutoAnalysisButton;
        protected BraraRia.N_CONTROL.gtToolButton FeedbackButton;
        protected BraraRia.N_CONTROL.gtButton btnReLoad;
        protected BraraRia.N_CONTROL.gtButton btnRefreshOper;
        protected BraraRia.N_CONTROL.gtButton btnRefreshCLHQTZ;
        protected BraraRia.N_CONTROL.gtButton btnRefreshWBBJD;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJDYZ;
        protected BraraRia.N_CONTROL.gtButton btnRefreshYFYZ1;
        protected BraraRia.N_CONTROL.gtButton btnRefreshYFYZ2;
        protected BraraRia.N_CONTROL.gtButton btnRefreshYFYZ3;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJSL;
        protected BraraRia.N_CONTROL.gtButton btnRefreshJGBBJTZ;
        protected BraraRia.N_CONTROL.gtButton btnRefreshJGBBJSC;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJSF;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJXF;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJJCL;
        protected BraraRia.N_CONTROL.gtButton btnRefreshLJJCL;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJXJ;
        protected BraraRia.N_CONTROL.gtButton btnRefreshBJPLTJ;
        protected BraraRia.N_CONTROL.gtButton btnRefreshPLTZBZ;
        protected BraraRia.N_CONTROL.gtButton btnCODECLASS;
        protected BraraRia.N_CONTROL.gtButton btnRefreshYZZCheck;
        protected BraraRia.N_CONTROL.gtButton btnRefTLJ;
        protected BraraRia.N_CONTROL.gtButton btnPFZP;
        protected BraraRia.N_CONTROL.gtButton btnPFJE;
        protected BraraRia.N_CONTROL.gtButton btnShowFJXX;
        protected BraraRia.N_CONTROL.gtButton btnRefreshFKQXTJB;
        /// <summary>
        /// These are ordinary TextBox controls, not HiddenField controls; their Text is posted with
        /// the form and restored from the posted data on each postback.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox hidKH;
        protected System.Web.UI.WebControls.TextBox hidXM;
        protected System.Web.UI.WebControls.TextBox hidYZ;
        protected BraraRia.N_CONTROL.gtLabel GtLabel1;
        protected gtTextBox txtBJDID;
        protected BraraRia.N_CONTROL.gtButton lblBJDID;
        protected BraraRia.N_CONTROL.gtLabel lblBJRQ;
        protected gtDateTimeTextBox quotationDateBox;
        protected System.Web.UI.WebControls.LinkButton lblJGBID;
        protected gtLabel lblJGBIDMH;
        protected gtComboBox cbxJGBID;
        protected System.Web.UI.WebControls.LinkButton lblTJ;
        protected gtLabel lblTJMH;
        protected gtNumTextBox txtTJ;
        protected System.Web.UI.WebControls.LinkButton lblLJ;
        protected gtLabel lblLJMH;
        protected gtNumTextBox txtLJ;
        /// <summary>
        /// HtmlControls fields such as aRefTLJ and trHQJCJY are filled only for markup elements
        /// marked runat="server". Setting Visible to false on one leaves it out of the rendered
        /// HTML entirely, not just hidden by style.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlAnchor aRefTLJ;
        protected System.Web.UI.HtmlControls.HtmlTableRow trHQJCJY;
        protected gtLabel lblHQJCJY;
        protected gtLabel lblBJFL;
        protected gtComboBox categoryCombo;
        protected gtLabel lblXSQYID;
        protected gtComboBox SalesAreaCombo;
        protected System.Web.UI.WebControls.LinkButton TotalAmountLink;
        protected gtLabel TotalAmountLabel;
        protected gtNumTextBox TotalAmountBox;
        protected HtmlTableCell Td1;
        protected gtLabel lblZZL;
        protected System.Web.UI.WebControls.LinkButton linkZZL;
        protected gtLabel LinkZZLMH;
        protected gtNumTextBox txtZZL;
        protected BraraRia.N_CONTROL.gtButton QualityWorkButton;
        protected gtLabel KbLabel;
        protected gtLabel lblSYDWID;
        protected System.Web.UI.WebControls.LinkButton linkSYDWID;
        protected gtLabel linkSYDWIDMH;
        protected gtComboBox usageUnitCombo;
        protected gtComboBox customerCombo;
        protected gtLabel lblXSJL;
        protected gtComboBox cbxXSJLMC;
        protected gtLabel lblKH;
        protected System.Web.UI.WebControls.LinkButton linkKH;
        protected gtLabel linkKHMH;
        protected gtTextBox txtKHID;
        protected gtTextBox txtKH;
        protected gtLabel lblXSBMID;
        protected gtComboBox cbxXSBMID;
        protected gtLabel lblTXY;
        protected gtComboBox cbxTXY;
        protected gtTextBox txtTXY;
        protected gtLabel lblKHLXR;
        protected gtTextBox txtKHLXR;
        protected gtLabel lblLXDH;
        protected gtTextBox txtLXDH;
        protected gtLabel lblFKQXNR;
        protected System.Web.UI.WebControls.LinkButton linkFKQXNR;
        protected gtLabel linkFKQXNRMH;
        protected gtTextBox paymentTermsBox;
        protected gtComboBox paymentTermsCombo;
        protected gtButton lblFKQXTJB;
        protected gtLabel lblKHDH;
        protected System.Web.UI.WebControls.LinkButton linkKHDH;
        protected gtLabel linkKHDHMH;
        protected gtTextBox txtKHDH;
        protected gtLabel lblXM;
        protected System.Web.UI.WebControls.LinkButton linkXM;
        protected gtLabel linkXMMH;
        protected gtComboBox customerProvinceCombo;
        protected gtComboBox customerCityCombo;
        protected gtComboBox customerCountyCombo;
        protected gtTextBox txtXM;
        protected System.Web.UI.WebControls.LinkButton lblPJLX;
        protected gtLabel lblPJLXMH;
        protected System.Web.UI.WebControls.LinkButton lblFKSM;
        protected gtLabel lblFKSMMH;
        protected gtComboBox cbxPJLX;
        protected gtTextBox txtFKSM;
        protected gtLabel lblXXDZ;
        protected gtTextBox txtXXDZ;
        protected gtLabel lblWPID;
        protected gtTextBox workflowStatusBox;
        protected gtLabel lblLRL;
        protected gtNumTextBox txtLRL;
        protected HtmlTableRow trYSDW;
        protected gtLabel lblYSJDID;
        protected gtComboBox cbxYSJDID;
        protected gtLabel lblGYSID;
        protected gtComboBox cbxGYSID;
        protected gtLabel lblYSFY;
        protected gtNumTextBox txtYSFY;
        protected System.Web.UI.WebControls.LinkButton RemarkLink;
        protected gtLabel RemarkLabel;
        protected gtTextBox RemarkBox;
        protected gtLabel lblCZJSXY;
        protected gtComboBox cbxCZJSXY;
        protected gtCheckBox chkKQZYZDBS;
        protected gtLabel lblFJS;
        protected gtNumTextBox txtFJS;
        protected gtCheckBox includeTaxCheck;
        protected gtLabel lblWHR;
        protected gtTextBox txtWHR;
        protected gtLabel lblWHSJ;
        /// <summary>
        /// gtDateTime fields such as modifiedTime and txtDRSJ are separate from the
        /// gtDateTimeTextBox used for quotationDateBox; each is typed by its own control class.
        /// </summary>
        protected gtDateTime modifiedTime;
        protected gtTextBox txtBJDYZ;
        protected gtTextBox txtJZBJHS;
        protected gtTextBox txtTJYSList;
        protected gtTextBox txtJGBIDS;
        protected gtTextBox txtJGCIDS;
        protected gtTextBox txtBJLY;
        protected gtTextBox txtYZWPIDList;
        protected gtTextBox txtJGBTJYS;
        protected gtTextBox calcRatioMethodBox;
        protected gtTextBox txtReadOnlyYZ;
        protected gtTextBox SupplementValueBox;
        protected gtTextBox salesAmountFilterBox;
        protected gtTextBox NegativeValueBox;
        protected gtTextBox txtZDWPIDList;
        protected gtTextBox AdjustPriceBox;
        protected gtTextBox txtTZBJDHQLJ;
        protected gtNumTextBox txtZDXJJCL;
        protected gtNumTextBox txtLJJCL;
        protected gtTextBox ScoreValueIdBox;
        protected gtTextBox StandardScoreIdBox;
        protected gtDateTime txtDRSJ;
        protected gtTextBox txtFirstBJSL;
        protected gtTextBox txtFirstJLDW;
        protected HtmlGenericControl divFJXXLabel;
        protected gtLabel lblFJXX;
        protected HtmlGenericControl attachmentPanel;
        protected gtPager pgBar;
        protected gtAjaxGridView detailGrid;
        /// <summary>
        /// HiddenField values travel to the browser and back as strings in the posted form. An
        /// unset Value reads as an empty string, so numbers kept in these fields must be parsed,
        /// and an empty value handled, before numeric use.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField txtWHRID;
        protected System.Web.UI.WebControls.HiddenField txtZDZDLX;
        protected System.Web.UI.WebControls.HiddenField txtTXYold;
        protected System.Web.UI.WebControls.HiddenField txtWFID;
        protected System.Web.UI.WebControls.HiddenField txtWPID;
        protected System.Web.UI.WebControls.HiddenField txtWFINST;
        protected System.Web.UI.WebControls.HiddenField txtHANDLER;
        protected System.Web.UI.WebControls.HiddenField txtAWAITER;
        protected System.Web.UI.WebControls.HiddenField maxXH;
        /// <summary>
        /// Like the other HiddenField controls, it keeps only a string; any structured state placed
        /// in it must be turned into text to store it and parsed again when it is read.
        /// </summary>
        protected HiddenField ctrlState;
        protected System.Web.UI.WebControls.HiddenField txtCLJGBID;
        protected System.Web.UI.WebControls.HiddenField txtNEWBJDID;
        protected System.Web.UI.WebControls.HiddenField IsXjyFlag;
        protected System.Web.UI.WebControls.HiddenField IsSjyFlag;
        protected System.Web.UI.WebControls.HiddenField IsHjyFlag;
        protected System.Web.UI.WebControls.HiddenField CanCopyMX;
        protected System.Web.UI.WebControls.HiddenField txtXSSXFilter;
        protected System.Web.UI.WebControls.HiddenField txtXLXHIDFilter;
        protected System.Web.UI.WebControls.HiddenField txtXLGGIDFilter;
        protected System.Web.UI.WebControls.HiddenField txtXLBZIDFilter;
        protected System.Web.UI.WebControls.HiddenField txtDYDJIDFilter;
        protected System.Web.UI.WebControls.HiddenField txtXLYSIDFilter;
        protected System.Web.UI.WebControls.HiddenField txtBJCPFilter;
        protected System.Web.UI.WebControls.HiddenField txtCPMLFilter;
        protected System.Web.UI.WebControls.HiddenField compositeCategoryFilterField;
        protected System.Web.UI.WebControls.HiddenField txtJGBBJFilter;
        protected System.Web.UI.WebControls.HiddenField txtZDXJJCLFilter;
        protected System.Web.UI.WebControls.HiddenField txtBZFilter;
        protected System.Web.UI.WebControls.HiddenField txtPLSZYZList;
        protected System.Web.UI.WebControls.HiddenField txtPLSZAll;
        protected System.Web.UI.WebControls.HiddenField txtPLSZJMBGS;
        protected System.Web.UI.WebControls.HiddenField txtBJSL;
        protected System.Web.UI.WebControls.HiddenField txtJGBBJTZ;
        protected System.Web.UI.WebControls.HiddenField txtBJSF;
        protected System.Web.UI.WebControls.HiddenField txtBJXF;
        protected System.Web.UI.WebControls.HiddenField txtTZZ;
        protected System.Web.UI.WebControls.HiddenField txtOLDTJ;
        protected System.Web.UI.WebControls.HiddenField txtOLDLJ;
        protected System.Web.UI.WebControls.HiddenField txtOLDBJDID;
        protected System.Web.UI.WebControls.HiddenField txtOLDBJDID2;
        protected System.Web.UI.WebControls.HiddenField txtPLSZBZID;
        protected System.Web.UI.WebControls.HiddenField regionIdField;
        protected System.Web.UI.WebControls.HiddenField oldRegionIdField;
        protected System.Web.UI.WebControls.HiddenField txtXMID;
        protected System.Web.UI.WebControls.HiddenField txtOLDXM;
        protected System.Web.UI.WebControls.HiddenField txtZDM;
        protected System.Web.UI.WebControls.HiddenField txtSMID;
        protected System.Web.UI.WebControls.HiddenField txtSQR;
        protected System.Web.UI.WebControls.HiddenField txtSQRGH;
        protected System.Web.UI.WebControls.HiddenField txtZDQRRGH;
        protected System.Web.UI.WebControls.HiddenField txtSQRID;
        protected System.Web.UI.WebControls.HiddenField applyDateField;
        protected System.Web.UI.WebControls.HiddenField txtYBJDIDS;
        protected System.Web.UI.WebControls.HiddenField txtZT;
        protected System.Web.UI.WebControls.HiddenField txtLogicValid;
        protected System.Web.UI.WebControls.HiddenField txtOldJGBID;
        protected System.Web.UI.WebControls.HiddenField txtRefOldJGBBJ;
        protected System.Web.UI.WebControls.HiddenField txtPTBB;
        protected System.Web.UI.WebControls.HiddenField txtBGQKHID;
        protected System.Web.UI.WebControls.HiddenField txtBGQKH;
        protected System.Web.UI.WebControls.HiddenField txtFZBZ;
        protected System.Web.UI.WebControls.HiddenField ApplicantRequestNoField;
        protected System.Web.UI.WebControls.HiddenField txtHidKHID;
        protected System.Web.UI.WebControls.HiddenField txtIsWebCtrl;
        /// <summary>
        /// As an HtmlGenericControl, it can stand for any server-side element such as a div; its
        /// attributes and inline styles are set through the Attributes and Style collections.
        /// </summary>
        protected HtmlGenericControl divAiButton;
    }
}
