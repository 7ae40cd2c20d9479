namespace BraraRia.Records
{
    /// <summary>
    /// 价格表目录信息: one price table of the catalogue table XLXSJGB, read by
    /// XLBJDUtils.GetXLXSJGBXXList. Every column is held as trimmed text.
    /// </summary>
    public class JGBMLXX
    {
        /// <summary>价格表ID</summary>
        public string XLXSJGB_JGBID { get; set; } = "";
        /// <summary>调价因素 (adjustment type; "8" is the payment-term adjustment)</summary>
        public string XLXSJGB_TJYS { get; set; } = "";
    }
}
