/*
 * Edits one MRDYWH row, whose key is a cable model plus a main-core cross-section range given as a
 * start and an end, and maps that row through the attribute-driven CableRatingEntity. The page
 * keeps the key the row was loaded or last saved under in three hidden fields. The entity binds
 * those fields to the OLD* parameters, so UpdateSql can change the key columns and still find the
 * stored row. LoadRecord takes the key to load from the page parameters on the first request and
 * from the hidden fields on postbacks. Before a save, DataLogicValid rejects a missing model,
 * negative or reversed bounds, and any range that meets another range of the same model.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
using System.Data;
using Newtonsoft.Json;
using System.Web;

namespace BraraRia.CableSpecImport
{
    public partial class CableImportInfoPage : SingleCardBase
    {
        public MasterSingleCard Master
        {
            get { return (MasterSingleCard)base.Master; }
        }
        /// <summary>
        /// Assigned to CurEntity in Page_Load; its TableMap SQL and ColumnMap bindings drive load,
        /// insert, update and delete.
        /// </summary>
        private CableRatingEntity entity = new CableRatingEntity();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The same module number appears in the TableMap of both entity classes and on the
            // list and query pages.
            UMID = 100860174;
            UMName = "外部线缆产品导入";
            CurMaster = Master;
            CurEntity = entity;
            PageHeight = 400;
            PageWidth = 500;
            Master.EnableAttachBtn = false;
            // InitPage is called only after every page setting above has been assigned.
            base.InitPage();
        }

        protected override void LoadRecord()
        {
            if (!IsPostBack)
            {
                // Keys come from the list page, which puts XLXHID, ZXJMS and ZXJMZ into each row's
                // link. An empty model becomes a single space and an empty bound becomes "0", so
                // no key parameter is an empty string; for example, ZXJMS="" is loaded as 0.
                CurEntity.Param.Add("XLXHID", (this.PageParam.GetRTrimString("XLXHID").Equals("") ? " " : this.PageParam.GetRTrimString("XLXHID")));
                CurEntity.Param.Add("ZXJMS", (this.PageParam.GetRTrimString("ZXJMS").Equals("") ? "0" : this.PageParam.GetRTrimString("ZXJMS")));
                CurEntity.Param.Add("ZXJMZ", (this.PageParam.GetRTrimString("ZXJMZ").Equals("") ? "0" : this.PageParam.GetRTrimString("ZXJMZ")));
            }
            else
            {
                // On postbacks the page reloads by the remembered key rather than by the edited
                // control values, which may already differ from what is stored.
                CurEntity.Param.Add("XLXHID", (this.txtOLDXLXHID.Value.Trim().Equals("") ? " " : this.txtOLDXLXHID.Value.Trim()));
                CurEntity.Param.Add("ZXJMS", (this.txtOLDZXJMS.Value.Trim().Equals("") ? "0" : this.txtOLDZXJMS.Value.Trim()));
                CurEntity.Param.Add("ZXJMZ", (this.txtOLDZXJMZ.Value.Trim().Equals("") ? "0" : this.txtOLDZXJMZ.Value.Trim()));
            }
            base.LoadRecord();
            // Refreshes the remembered key from what was just loaded. A blank model is stored as "
            // ", which trims to empty, so DataLogicValid treats the record as new and adds no
            // self-exclusion.
            this.txtOLDXLXHID.Value = (this.cbxXLXHID.SelectedValue.Trim().Equals("") ? " " : this.cbxXLXHID.SelectedValue.Trim());
            this.txtOLDZXJMS.Value = this.txtZXJMS.Value.ToString();
            this.txtOLDZXJMZ.Value = this.txtZXJMZ.Value.ToString();
        }

        /// <summary>
        /// With the remembered key cleared, DataLogicValid no longer excludes the source row, so a
        /// copy saved with the same model and range is rejected as a duplicate.
        /// </summary>
        protected override void OnCopyRecorder()
        {
            base.OnCopyRecorder();
            this.txtOLDXLXHID.Value = "";
            this.txtOLDZXJMS.Value = "";
            this.txtOLDZXJMZ.Value = "";
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which shows one message and returns
        /// false. The order is: model required, end not negative, start not negative, start not
        /// above end, then the overlap query. The base validation runs only when all of these pass.
        /// </summary>
        protected override bool DataLogicValid()
        {
            if (this.cbxXLXHID.SelectedValue.Trim().Equals(""))
            {
                ShowMessage("型号不允许为空！");
                return false;
            }
            else if (this.txtZXJMZ.Value < 0)
            {
                ShowMessage("主芯截面止不允许为负数！");
                return false;
            }
            else if (this.txtZXJMS.Value < 0)
            {
                ShowMessage("主芯截面始不允许为负数！");
                return false;
            }
            else if (this.txtZXJMS.Value > this.txtZXJMZ.Value)
            {
                ShowMessage("主芯截面始不允许大于主芯截面止！");
                return false;
            }
            else
            {
                // Two closed ranges [S,Z] and [a,b] meet unless Z < a or S > b, and the query
                // tests the negation of that. Example: stored 10–25 against new 25–35 gives 25<25
                // false and 10>35 false, so they overlap and the save is refused. Against new
                // 26–35, 25<26 holds, so there is no clash.
                double lvnum_ZXJMS = this.txtZXJMS.Value;
                double lvnum_ZXJMZ = this.txtZXJMZ.Value;
                string lvstr_WhereSql = "";
                // When an existing row is being edited, the query leaves out that row by its
                // remembered key so it cannot clash with itself. Trim makes the " " placeholder
                // count as no key.
                if (!this.txtOLDXLXHID.Value.Trim().Equals(""))
                {
                    // Single quotes are doubled inside the literals. The remembered bounds are
                    // parsed with a fallback of 0.
                    lvstr_WhereSql = string.Format(" and not (XLXHID='{0}' and ZXJMS={1} and ZXJMZ={2}) ", this.txtOLDXLXHID.Value.Trim().Replace("'", "''"), CMISproConvert.StrToFloat(this.txtOLDZXJMS.Value.Trim(), 0), CMISproConvert.StrToFloat(this.txtOLDZXJMZ.Value.Trim(), 0));
                }
                string lvstr_MRDYWHSql = string.Format(@"select top 1 XLXHID,ZXJMS,ZXJMZ from MRDYWH
                            where XLXHID='{0}' and not (ZXJMZ < {1} or ZXJMS > {2}) {3} ", this.cbxXLXHID.SelectedValue.Trim().Replace("'", "''"), lvnum_ZXJMS, lvnum_ZXJMZ, lvstr_WhereSql);
                TDatabase lvobj_DB = TContextDatabases.GetDatabase("DBERP");
                TSQL lvobj_SQL = new TSQL(lvobj_DB);
                lvobj_SQL.Add(lvstr_MRDYWHSql);
                DataSet lvobj_DS = lvobj_DB.OpenDataSet(lvobj_SQL);
                // Only the first conflicting row is fetched. An exact match of both bounds gets
                // the duplicate message; any other overlap gets the intersection message.
                if (lvobj_DS.Tables[0].Rows.Count > 0)
                {
                    double lvnum_DBZXJMS = CMISproConvert.StrToFloat(lvobj_DS.Tables[0].Rows[0]["ZXJMS"].ToString().Trim(), 0);
                    double lvnum_DBZXJMZ = CMISproConvert.StrToFloat(lvobj_DS.Tables[0].Rows[0]["ZXJMZ"].ToString().Trim(), 0);
                    if (lvnum_DBZXJMS == lvnum_ZXJMS && lvnum_DBZXJMZ == lvnum_ZXJMZ)
                    {
                        ShowMessage(string.Format("型号[{0}]已存在相同的主芯截面范围[{1}~{2}]，不允许重复保存！", this.cbxXLXHID.SelectedValue.Trim(), lvnum_DBZXJMS, lvnum_DBZXJMZ));
                    }
                    else
                    {
                        ShowMessage(string.Format("型号[{0}]已存在主芯截面范围[{1}~{2}]，相同型号的主芯截面范围不允许有交集！", this.cbxXLXHID.SelectedValue.Trim(), lvnum_DBZXJMS, lvnum_DBZXJMZ));
                    }
                    return false;
                }
            }
            return base.DataLogicValid();
        }

        /// <summary>
        /// In Edit state, each list is replaced by one entry built from its current value, so only
        /// that value is offered. Otherwise models come from XLXHB without rows flagged 'Y' in
        /// XLXHB_TYBZ. Voltage levels are distinct, non-blank IDs from XLDYDJB, also without rows
        /// flagged 'Y'.
        /// </summary>
        protected override void SetComboxItems()
        {
            if (this.ControlState == TControlState.Edit)
            {
                this.cbxXLXHID.ClearItems();
                this.cbxXLXHID.Items.Add(new ListItem(this.cbxXLXHID.SelectedValue.Trim(), this.cbxXLXHID.SelectedValue.Trim()));
                this.cbxDYDJID.ClearItems();
                this.cbxDYDJID.Items.Add(new ListItem(this.cbxDYDJID.SelectedValue.Trim(), this.cbxDYDJID.SelectedValue.Trim()));
            }
            else
            {
                TComboBox.SetComboBox("DBERP", this.cbxXLXHID, "select XLXHB_XLXHID as ID,XLXHB_XLXHID as Name from XLXHB where isnull(XLXHB_TYBZ,'N')<>'Y' order by ID ", false);
                TComboBox.SetComboBox("DBERP", this.cbxDYDJID, "select distinct XLDYDJB_DYDJID as ID,XLDYDJB_DYDJID as Name from XLDYDJB where isnull(XLDYDJB_TYBZ,' ')<>'Y' and isnull(XLDYDJB_DYDJID,' ')<>' ' order by ID", true);
            }
            base.SetComboxItems();
        }

        /// <summary>
        /// After a save, the remembered key takes the values just written. A second save from the
        /// same page then updates that row through UpdateSql's OLD* where clause, and the overlap
        /// check skips it.
        /// </summary>
        protected override bool Master_AfterSaveAction(object sender, EventArgs e)
        {
            this.txtOLDXLXHID.Value = (this.cbxXLXHID.SelectedValue.Trim().Equals("") ? " " : this.cbxXLXHID.SelectedValue.Trim());
            this.txtOLDZXJMS.Value = this.txtZXJMS.Value.ToString();
            this.txtOLDZXJMZ.Value = this.txtZXJMZ.Value.ToString();
            return base.Master_AfterSaveAction(sender, e);
        }
    }
    #region 数据与实体类
    /// <summary>
    /// Bound to the same MRDYWH table and module number, with no column mappings of its own.
    /// </summary>
    [TableMap(DB = "DBERP", DbTableName = "MRDYWH", Umid = 100860174, IsWorkFlow = false)]
    public class CableImportBulkEntity : EntityManager
    {
    }

    /// <summary>
    /// Parameters use the :name form. The select returns each key column twice, once under an OLD*
    /// alias, so the hidden fields receive the key as loaded. Update matches the old key and may
    /// rewrite all three key columns. Insert and update store a null voltage level as ' '. Delete
    /// matches the current key.
    /// </summary>
    [TableMap(DB = "DBERP",
        DbTableName = "MRDYWH", Umid = 100860174,
        IsWorkFlow = false, UseWhr = false,
        EntitySelSql = @"select XLXHID, XLXHID as OLDXLXHID,ZXJMS,ZXJMS as OLDZXJMS,ZXJMZ,ZXJMZ as OLDZXJMZ, DYDJID from MRDYWH where XLXHID=:XLXHID and ZXJMS =:ZXJMS and ZXJMZ =:ZXJMZ ",
        UpdateSql = @" update MRDYWH set XLXHID=:XLXHID,ZXJMS=:ZXJMS,ZXJMZ=:ZXJMZ,DYDJID=isnull(:DYDJID,' ') where XLXHID=:OLDXLXHID and ZXJMS = :OLDZXJMS and ZXJMZ = :OLDZXJMZ ",
        InsertSql = @" insert into MRDYWH(XLXHID,ZXJMS,ZXJMZ,DYDJID)  values(:XLXHID,:ZXJMS,:ZXJMZ,isnull(:DYDJID,' '))",
        DeleteSql = @" delete from MRDYWH where XLXHID=:XLXHID and ZXJMS=:ZXJMS and ZXJMZ=:ZXJMZ ")]
    public class CableRatingEntity : EntityManager
    {
        /// <summary>
        /// One of three IsKey columns, together with ZXJMS and ZXJMZ. All values are held as
        /// strings, numeric ones included.
        /// </summary>
        private string _XLXHID;
        [ColumnMap(DbField = "XLXHID",
            DbTitle = "线缆型号ID",
            DefaultValue = "",
            IsAllowNull = true, IsKey = true, Type = FieldType.ftString,
            Length = 40, CtrlName = "cbxXLXHID"
            )]
        public string XLXHID
        {
            get { return _XLXHID; }
            set { _XLXHID = value; }
        }
        /// <summary>
        /// ftKeyValue field with no table column. It is filled by the select alias and the
        /// txtOLDXLXHID hidden field, and read by UpdateSql as :OLDXLXHID.
        /// </summary>
        private string _OLDXLXHID;
        [ColumnMap(DbField = "OLDXLXHID",
            DbTitle = "原线缆型号ID",
            DefaultValue = "",
            IsAllowNull = true, IsKey = false, Type = FieldType.ftKeyValue,
            Length = 40, CtrlName = "txtOLDXLXHID"
            )]
        public string OLDXLXHID
        {
            get { return _OLDXLXHID; }
            set { _OLDXLXHID = value; }
        }

        /// <summary>
        /// Numeric key column defaulting to "0", bound to txtZXJMS; the range start.
        /// </summary>
        private string _ZXJMS;
        [ColumnMap(DbField = "ZXJMS",
            DbTitle = "主芯截面始",
            DefaultValue = "0",
            IsAllowNull = true, IsKey = true, Type = FieldType.ftNumeric,
            Length = 0, CtrlName = "txtZXJMS")]
        public string ZXJMS
        {
            get { return _ZXJMS; }
            set { _ZXJMS = value; }
        }
        /// <summary>
        /// Holds the start as it was stored, for UpdateSql's where clause.
        /// </summary>
        private string _OLDZXJMS;
        [ColumnMap(DbField = "OLDZXJMS",
            DbTitle = "原主芯截面始",
            DefaultValue = "",
            IsAllowNull = true, IsKey = false, Type = FieldType.ftKeyValue,
            Length = 0, CtrlName = "txtOLDZXJMS")]
        public string OLDZXJMS
        {
            get { return _OLDZXJMS; }
            set { _OLDZXJMS = value; }
        }
        /// <summary>
        /// Numeric key column for the range end, bound to txtZXJMZ.
        /// </summary>
        private string _ZXJMZ;
        [ColumnMap(DbField = "ZXJMZ", DbTitle = "主芯截面止", DefaultValue = "0", IsAllowNull = true, IsKey = true, Type = FieldType.ftNumeric, Length = 0, CtrlName = "txtZXJMZ")]
        public string ZXJMZ
        {
            get { return _ZXJMZ; }
            set { _ZXJMZ = value; }
        }
        private string _OLDZXJMZ;
        [ColumnMap(DbField = "OLDZXJMZ", DbTitle = "原主芯截面止", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftKeyValue, Length = 0, CtrlName = "txtOLDZXJMZ")]
        public string OLDZXJMZ
        {
            get { return _OLDZXJMZ; }
            set { _OLDZXJMZ = value; }
        }

        /// <summary>
        /// Not part of the key; nullable, and written as ' ' when null.
        /// </summary>
        private string _DYDJID;
        [ColumnMap(DbField = "DYDJID", DbTitle = "电压等级ID", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "cbxDYDJID")]
        public string DYDJID
        {
            get { return _DYDJID; }
            set { _DYDJID = value; }
        }

    }
    #endregion
}
