/*
 * Drives the cable price list query page, and keeps the structure size-weight table dropdown
 * (drpJGCZBID) consistent with the other filters. Page_Load passes the master page, query table
 * and PriceListQueryFields entity to the base class, fills four combo boxes on the first request,
 * and then calls InitPage. setCbxJGCZB rebuilds the dropdown from a parameterised query each time
 * SetComboxItems or a filter's change handler calls it. It restores the previous selection if that
 * value is still offered. QueryLogicValid adds one rule: several comma-separated specs need the
 * exact spec match box checked.
 */
using System;
using BraraRia.N_MODEL.Page;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MISPRO.Data;
using System.Data;
using System.Web.UI.WebControls;

namespace BraraRia.Records
{
	/// <summary>
	/// 线缆价格表 查询界面类
	/// </summary>
	public class XLJGB_PLDRQuery : SingleQueryBase
	{
		/// <summary>
		/// The table that holds the query controls, passed to the base class as CurQueryTable.
		/// </summary>
		protected System.Web.UI.WebControls.Table QueryTalbe;
		#region Control

		protected BraraRia.N_CONTROL.gtLabel ModelLabel;
		protected BraraRia.N_CONTROL.gtTextBox txtXLXHID;

		protected System.Web.UI.WebControls.TableCell TableCell3;
		protected BraraRia.N_CONTROL.gtCheckBox chkXLXHIDJQPP;
		protected BraraRia.N_CONTROL.gtLabel SpecLabel;
		protected BraraRia.N_CONTROL.gtTextBox txtXLGGID;

		protected System.Web.UI.WebControls.TableCell TableCell2;
		protected BraraRia.N_CONTROL.gtCheckBox chkXLGGIDJQPP;
		protected BraraRia.N_CONTROL.gtLabel GtLabel4;
		protected BraraRia.N_CONTROL.gtComboBox cbxCPMLID;
		protected BraraRia.N_CONTROL.gtLabel StandardLabel;
		protected BraraRia.N_CONTROL.gtComboBox cbxST;
		protected BraraRia.N_CONTROL.gtLabel StandardNameLabel;
		protected BraraRia.N_CONTROL.gtTextBox txtBZMC;
		protected BraraRia.N_CONTROL.gtLabel GtLabel1;
		protected BraraRia.N_CONTROL.gtComboBox cbxDYDJ;
		protected BraraRia.N_CONTROL.gtLabel GtLabel5;
		protected BraraRia.N_CONTROL.gtComboBox cbxGYFLSSGC;
		protected BraraRia.N_CONTROL.gtLabel GtLabel2;
		protected BraraRia.N_CONTROL.gtCheckedDropDownList drpJGCZBID;
		protected System.Web.UI.WebControls.TableCell TableCell1;
		protected BraraRia.N_CONTROL.gtCheckBox chkFJDDZB;
		protected System.Web.UI.WebControls.TableCell TableCell4;
		protected BraraRia.N_CONTROL.gtCheckBox chkJCXFDZBZ;

		#endregion

		#region PageEvent
		protected void Page_Load(object sender, System.EventArgs e)
		{
			//设置UMID
            UMID = 100860174;
            UMName = "线缆销售报价价格表";

			CurMaster = Master;
			CurQueryTable = QueryTalbe;
			CurQueryEntity = queryentity;
            
            if (!IsPostBack)
			{
				//{此处添加控件初始化脚本，该脚本仅被执行一次}
                InitControl();
			}

			//控制页面权限(模块权限)，在CurQueryEntity以及CurQueryTalbe必须设好的基础上执行。
			InitPage();
		}

        protected override bool QueryLogicValid()
        {
            string tmpXLGGID = txtXLGGID.Text.Trim();
            // RemoveEmptyEntries means stray commas are not counted. "3*4," is one spec, while
            // "1*2.5,3*4" is two and needs the exact-match box checked, because setCbxJGCZB always
            // matches several specs exactly.
            string[] tmpXLGGIDlist = tmpXLGGID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (tmpXLGGIDlist.Length >= 2 && chkXLGGIDJQPP.Checked == false)
            {
                ShowMessage("多规格查询时，规格精确匹配必须勾选！");
                return false;
            }
            return base.QueryLogicValid();
        }
		#endregion

		#region Method

        protected override void SetComboxItems()
        {
            // Rebuilds the structure table list whenever the base class asks for combo items.
            setCbxJGCZB();
        }

        private void InitControl()
        {
            TComboBox.SetComboBox("DBERP", cbxST, "select XLBZ_XLBZID,XLBZ_XLBZLXMC from XLBZ where 1=1 order by XLBZ_PX,XLBZ_XLBZID", true);
            TComboBox.SetComboBox("DBERP", cbxDYDJ, "select distinct XLDYDJB_DYDJID as ID,XLDYDJB_DYDJID as Name from XLDYDJB where 1=1 order by ID ", true);
            TComboBox.SetComboBox("DBERP", cbxCPMLID, "SELECT XLXSCPML_CPMLID,XLXSCPML_CPMLMC FROM XLXSCPML where 1=1 order by XLXSCPML_CPMLID ",true);
            // All four lists come from the DBERP database. Factories whose GC_TYBZ is 'Y' are left
            // out of the factory list.
            TComboBox.SetComboBox("DBERP", cbxGYFLSSGC, "SELECT GC_GCID,GC_GCMC FROM GC where 1=1 and ISNULL(GC_TYBZ,'N') <> 'Y' order by GC_GCID ", true);
		}

        private void setCbxJGCZB()
        {
            //缓存已选择的结构尺重表
            string tmpJGCZBValue = drpJGCZBID.SelectedValue.Trim();
            // Set to 1 when the cached value is found among the rebuilt items.
            int tmpJGCZBFlag = 0;
            // After the list is cleared, it holds only tables that match the current filters. The
            // old selection survives only in tmpJGCZBValue.
            drpJGCZBID.ClearItems();

            //获取报价结构尺重表
            TDatabase DB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(DB);

            sql.Clear();
            // Each result is a distinct table ID, name and version. A table qualifies when at
            // least one XLXSCLQD row with WPID 'ZZZZ' and the same ID and version passes the
            // model, spec, standard, standard name and voltage filters added inside the EXISTS.
            // The catalogue and factory filters that follow it apply to the table row itself.
            sql.Add("select distinct XLJGCZBML_JGCZBID as JGCZBID,XLJGCZBML_JGCZBMC as JGCZBMC,XLJGCZBML_JGCZBBBID as JGCZBBBID ");
            sql.Add("from XLJGCZBML ");
            sql.Add("left join XLGYFL on XLJGCZBML_GYFLBM = XLGYFL_GYFLBM ");
            sql.Add("where exists ");
            sql.Add("( ");
            sql.Add("select 1 ");
            sql.Add(" from XLXSCLQD ");
            sql.Add(" left join XLXSBJXLGGTHB on XLXSBJXLGGTHB_XLGGID = XLXSCLQD_XLGGID ");
            // The standard join takes only XLBZ IDs shorter than 10 characters. Rows with longer
            // standard IDs get a null name and fail any standard-name filter.
            sql.Add(" left join XLBZ on XLBZ_XLBZID=XLXSCLQD_XLBZID and len(XLBZ_XLBZID) < 10 ");
            sql.Add(" where 1 = 1 and XLXSCLQD_WPID ='ZZZZ' and XLXSCLQD_JGCZBID=XLJGCZBML_JGCZBID  and XLXSCLQD_JGCZBBBID=XLJGCZBML_JGCZBBBID  ");
            if (!txtXLXHID.Text.Trim().Equals(""))
            {
                // Checked means exact equality. Unchecked matches the text anywhere in the model
                // ID, so "YJV" becomes "%YJV%".
                if (chkXLXHIDJQPP.Checked)
                {
                    sql.Add("  and XLXSCLQD_XLXHID = :pXLXHID");
                    sql.ParamByName("pXLXHID").Value = txtXLXHID.Text.Trim();
                }
                else
                {
                    sql.Add("  and XLXSCLQD_XLXHID like :pXLXHID");
                    sql.ParamByName("pXLXHID").Value = "%" + txtXLXHID.Text.Trim() + "%";
                }
            }
            if (!txtXLGGID.Text.Trim().Equals(""))
            {
                string tmpXLGGID = txtXLGGID.Text.Trim();
                string[] tmpXLGGIDlist = tmpXLGGID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // With two or more specs, the checkbox is ignored and an IN list is used. Example:
                // "1*2.5, 3*4" becomes the trimmed values "1×2.5" and "3×4" and the clause "in
                // (:pXLGGID0,:pXLGGID1)". In both branches, '*' is replaced by '×' before
                // comparing.
                if (tmpXLGGIDlist.Length >= 2)
                {
                    string[] tmpXLGGIDValues = tmpXLGGID.Replace('*', '×').Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string tmpInList = "";
                    for (int j = 0; j < tmpXLGGIDValues.Length; j++)
                    {
                        if (j > 0)
                        {
                            tmpInList += ",";
                        }
                        // One named parameter is created per value, so only generated parameter
                        // names are concatenated into the SQL text, never the user's spec text.
                        tmpInList += ":pXLGGID" + j.ToString();
                    }
                    sql.Add("  and XLXSBJXLGGTHB_XLGGIDCH in (" + tmpInList + ") ");
                    for (int j = 0; j < tmpXLGGIDValues.Length; j++)
                    {
                        sql.ParamByName("pXLGGID" + j.ToString()).Value = tmpXLGGIDValues[j].Trim();
                    }
                }
                else
                {
                    if (chkXLGGIDJQPP.Checked)
                    {
                        sql.Add("  and XLXSBJXLGGTHB_XLGGIDCH = :pXLGGID ");
                        sql.ParamByName("pXLGGID").Value = txtXLGGID.Text.Trim().Replace('*', '×');
                    }
                    else
                    {
                        sql.Add("  and XLXSBJXLGGTHB_XLGGIDCH like :pXLGGID ");
                        sql.ParamByName("pXLGGID").Value = "%" + txtXLGGID.Text.Trim().Replace('*', '×') + "%";
                    }
                }
            }
            if (!cbxST.SelectedValue.Trim().Equals(""))
            {
                sql.Add("  and XLXSCLQD_XLBZID = :pXLBZID");
                sql.ParamByName("pXLBZID").Value = cbxST.SelectedValue.Trim();
            }
            if (!txtBZMC.Text.Trim().Equals(""))
            {
                sql.Add("  and XLBZ_XLBZLXMC like :pBZMC ");
                sql.ParamByName("pBZMC").Value = "%" + txtBZMC.Text.Trim() + "%";
            }
            if (!cbxDYDJ.SelectedValue.Trim().Equals(""))
            {
                sql.Add("  and XLXSCLQD_DYDJID = :pDYDJID");
                sql.ParamByName("pDYDJID").Value = cbxDYDJ.SelectedValue.Trim();
            }
            // Closes the EXISTS subquery. The filters below apply to XLJGCZBML and XLGYFL.
            sql.Add(")  ");
            if (!cbxCPMLID.SelectedValue.Trim().Equals(""))
            {
                sql.Add("  and XLJGCZBML_CPMLID = :pCPMLID");
                sql.ParamByName("pCPMLID").Value = cbxCPMLID.SelectedValue.Trim();
            }
            if (!cbxGYFLSSGC.SelectedValue.Trim().Equals(""))
            {
                // Wrapping the factory list in commas makes this a whole-item match. Factory "01"
                // matches ",01,02," but not ",101,". A null list becomes ",," and matches no
                // factory.
                sql.Add("  and (',' + isnull(XLGYFL_GCLIST,'') + ',') like :pGYFLSSGC");
                sql.ParamByName("pGYFLSSGC").Value = "%," + cbxGYFLSSGC.SelectedValue.Trim() + ",%";
            }
            sql.Add("order by XLJGCZBML_JGCZBID");

            DataSet ds = DB.OpenDataSet(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string tmpJGCZBBBID = ds.Tables[0].Rows[i]["JGCZBBBID"].ToString().Trim();
                    // Item text is ID|name|version and the item value is ID|version. The same
                    // table ID with two versions therefore gives two items.
                    drpJGCZBID.Items.Add(new ListItem(ds.Tables[0].Rows[i]["JGCZBID"].ToString().Trim() + "|" + ds.Tables[0].Rows[i]["JGCZBMC"].ToString().Trim() + "|" + tmpJGCZBBBID, ds.Tables[0].Rows[i]["JGCZBID"].ToString().Trim() + "|" + tmpJGCZBBBID));
                    //恢复已选择的结构尺重表
                    if (tmpJGCZBValue.Equals(ds.Tables[0].Rows[i]["JGCZBID"].ToString().Trim() + "|" + tmpJGCZBBBID))
                    {
                        tmpJGCZBFlag = 1;
                    }
                }
                // If the previous value is not among the new items, no selection is restored.
                if (1 == tmpJGCZBFlag)
                {
                    drpJGCZBID.SelectedValue = tmpJGCZBValue;
                }
            }
        }
		#endregion
		
		#region ControlEvent
		/// <summary>
		/// A change to the model filter rebuilds the structure table list so that it offers only
		/// matching tables.
		/// </summary>
		protected void txtXLXHID_OnTextChanged(object Sender, System.EventArgs e)
		{
			if (!IsPostBack) return;
            //设置下拉框内容
            setCbxJGCZB();
		}
		/// <summary>
		/// A change to the spec filter rebuilds the list in the same way.
		/// </summary>
		protected void txtXLGGID_OnTextChanged(object Sender, System.EventArgs e)
		{
			if (!IsPostBack) return;
            //设置下拉框内容
            setCbxJGCZB();
		}
		
		/// <summary>
		/// Switching exact model matching changes the LIKE or equality test, so the list is
		/// rebuilt.
		/// </summary>
		protected void chkXLXHIDJQPP_OnCheckedChanged(object Sender, System.EventArgs e)
		{
			if (!IsPostBack) return;
            //设置下拉框内容
            setCbxJGCZB();
		}

        /// <summary>
        /// A change to the factory filter rebuilds the list.
        /// </summary>
        protected void cbxGYFLSSGC_OnCheckedChanged(object Sender, System.EventArgs e)
        {
            if (!IsPostBack) return;
            //设置下拉框内容
            setCbxJGCZB();
        }
		protected void chkXLGGIDJQPP_OnCheckedChanged(object Sender, System.EventArgs e)
		{
            string tmpXLGGID = txtXLGGID.Text.Trim();
            string[] tmpXLGGIDlist = tmpXLGGID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // With several specs, the list uses IN matching whatever the checkbox says, so nothing
            // needs rebuilding. Otherwise the spec text handler is reused, and its IsPostBack
            // check still applies.
            if (tmpXLGGIDlist.Length >= 2)//多规格询价
            {
            }
            else
            {
                txtXLGGID_OnTextChanged(null, null);
            }
		}
		#endregion

		public MasterSingleQuery Master
		{
			get
			{
				// Casts the page's master. This throws InvalidCastException if the page uses a
				// different master type.
				return (MasterSingleQuery)this.Page.Master;
			}
		}
		/// <summary>
		/// The query entity, passed to the base class as CurQueryEntity in Page_Load.
		/// </summary>
		private PriceListQueryFields queryentity = new PriceListQueryFields();
	}
}
