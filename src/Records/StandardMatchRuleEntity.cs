/*
 * Maps one row of dbo.StandardMatchRule in database DBERP to an entity whose properties are tied
 * to page controls through CtrlName. The TableMap attribute holds the select, insert, update and
 * delete statements, each keyed by ID. Each ColumnMap ties a property to a column with its title,
 * type, length and default. Every value, including the numeric flags and the timestamp, is carried
 * as a string.
 */
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 标准匹配规则: a standard named in a quotation's header (HeaderStd) matched to a standard of
    /// table XLBZ (DbStd). ID is generated on insert; CreateTime is set on insert.
    /// </summary>
    [TableMap(DB = "DBERP", DbTableName = "dbo.StandardMatchRule", Umid = 100860174, IsWorkFlow = false, UseWhr = false,
        EntitySelSql = @"select ID, HeaderStd, DbStd, Priority, IsActive, Remark, CreateTime from dbo.StandardMatchRule where ID=:ID",
        InsertSql = @"insert into dbo.StandardMatchRule(HeaderStd, DbStd, Priority, IsActive, Remark, CreateTime)
                      values(:HeaderStd, :DbStd, :Priority, :IsActive, :Remark, CURRENT_TIMESTAMP)",
        UpdateSql = @"update dbo.StandardMatchRule set HeaderStd=:HeaderStd, DbStd=:DbStd, Priority=:Priority, IsActive=:IsActive, Remark=:Remark where ID=:ID",
        DeleteSql = @"delete from dbo.StandardMatchRule where ID=:ID")]
    public class StandardMatchRuleEntity : EntityManager
    {
        /// <summary>
        /// ID may be empty because the insert statement leaves it out. The update, delete and
        /// single-row select all filter on it, so it must be filled before those run.
        /// </summary>
        [ColumnMap(DbField = "ID", DbTitle = "ID", DefaultValue = "", IsAllowNull = true, IsKey = true, Type = FieldType.ftKeyValue, Length = 0, CtrlName = "txtID")]
        public string ID { get; set; }

        [ColumnMap(DbField = "HeaderStd", DbTitle = "表头指定标准", DefaultValue = "", IsAllowNull = false, IsKey = false, Type = FieldType.ftString, Length = 100, CtrlName = "txtHeaderStd")]
        public string HeaderStd { get; set; }

        [ColumnMap(DbField = "DbStd", DbTitle = "匹配标准", DefaultValue = "", IsAllowNull = false, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtDbStd")]
        public string DbStd { get; set; }

        /// <summary>
        /// Priority and IsActive are numeric columns carried as text. The ColumnMap default for
        /// both is "1".
        /// </summary>
        [ColumnMap(DbField = "Priority", DbTitle = "优先级", DefaultValue = "1", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 0, CtrlName = "txtPriority")]
        public string Priority { get; set; }

        [ColumnMap(DbField = "IsActive", DbTitle = "启用", DefaultValue = "1", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 0, CtrlName = "chkIsActive")]
        public string IsActive { get; set; }

        [ColumnMap(DbField = "Remark", DbTitle = "备注", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtRemark")]
        public string Remark { get; set; }

        /// <summary>
        /// Only the insert statement writes this column, from CURRENT_TIMESTAMP. The update
        /// statement leaves it out, so changing this property does not change the stored value.
        /// </summary>
        [ColumnMap(DbField = "CreateTime", DbTitle = "创建时间", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 0, CtrlName = "datCreateTime")]
        public string CreateTime { get; set; }
    }
}
