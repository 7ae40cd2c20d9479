namespace BraraRia.Records
{
    /// <summary>
    /// 报价参数配置: the settings row of table XLXSBJPZ for one module (XLXSBJPZ_UMID), read by
    /// XLBJDUtils.GetXLXSBJPZXX. Every column is held as trimmed text, "" when the column is
    /// null or the module has no row.
    /// </summary>
    public class ParameterSettings
    {
        /// <summary>报价单完全复制: Y keeps a copied quotation's date and header price rows</summary>
        public string XLXSBJPZ_BJDWQFZ { get; set; } = "";
        /// <summary>材料价格小数位数</summary>
        public string XLXSBJPZ_CLJGXSWS { get; set; } = "";
        /// <summary>铜导体材料ID(s) for the packing fee (comma list)</summary>
        public string XLXSBJPZ_TDTGSCLID { get; set; } = "";
        /// <summary>铝导体材料ID(s) for the packing fee (comma list)</summary>
        public string XLXSBJPZ_LDTGSCLID { get; set; } = "";
        /// <summary>Y: the project-name rows are deleted and inserted again when the name changes</summary>
        public string XLXSBJPZ_XMMCCZCF { get; set; } = "";
        /// <summary>Y: payment lines are inserted at the first steps</summary>
        public string XLXSBJPZ_XSZBXX { get; set; } = "";
        /// <summary>WPIDs at which the automatic collision reminder shows</summary>
        public string XLXSBJPZ_ZDQRWPID { get; set; } = "";
        /// <summary>Y: the automatic collision analysis runs after saving</summary>
        public string XLXSBJPZ_ZDZD { get; set; } = "";
    }
}
