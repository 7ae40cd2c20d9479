/*
 * Declares two entity classes that map, by attribute, to the WXXLCJD and WXXLCJDMX tables in DBERP
 * under the same Umid; any behaviour comes from the EntityManager base.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;



namespace BraraRia.Records
{
	#region WXXLCJDInfo业务对象
	/// <summary>
	/// UseWhr is true here but false for RecordDetail.
	/// </summary>
	[BraraRia.N_MODEL.Page.TableMapAttribute(DB="DBERP",DbTableName="WXXLCJD",Umid=100860174,IsWorkFlow=false,UseWhr=true)]
	public class RecordHeader : BraraRia.N_MODEL.Page.EntityManager
	{
		public RecordHeader() : base() { }
	}
	#endregion WXXLCJDInfo业务对象
	#region WXXLCJDMXInfo业务对象
	[BraraRia.N_MODEL.Page.TableMapAttribute(DB="DBERP",DbTableName="WXXLCJDMX",Umid=100860174,IsWorkFlow=false,UseWhr=false)]
	public class RecordDetail : BraraRia.N_MODEL.Page.EntityManager
	{
		public RecordDetail() : base() { }
	}
	#endregion WXXLCJDMXInfo业务对象
}
