namespace BraraRia.Records
{
    /// <summary>
    /// 调整因子信息: one factor of table XLXSTZYZ, read by XLBJDUtils.GetYZXXByYZID. Every
    /// column is held as trimmed text; XLXSTZYZ_YZID is "" when the factor does not exist.
    /// </summary>
    public class TZYZXX
    {
        /// <summary>因子ID</summary>
        public string XLXSTZYZ_YZID { get; set; } = "";
        /// <summary>因子名称</summary>
        public string XLXSTZYZ_YZMC { get; set; } = "";
        /// <summary>计价方式: JJ an amount, JD/KD/DD/MD a percentage</summary>
        public string XLXSTZYZ_JJFS { get; set; } = "";
        /// <summary>价格表ID of the factor</summary>
        public string XLXSTZYZ_JGBID { get; set; } = "";
    }
}
