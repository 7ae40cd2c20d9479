namespace BraraRia.Records
{
    /// <summary>
    /// 报价分类信息: one row of the quotation category table XLXSBJFL, read by
    /// XLBJDUtils.GetBJFLXX / GetBJFLXXByBJDID. Every column is held as trimmed text, "" when
    /// the column is null or the category does not exist. The XS*/JL* methods turn the
    /// category's Y/N switches into bools.
    /// </summary>
    public class QuotationCategory
    {
        /// <summary>明细编号: "JGE" lets the cost formula use the JZ factors</summary>
        public string XLXSBJFL_MXBH { get; set; } = "";
        /// <summary>厂价公式 (工价包); empty: no factory price</summary>
        public string XLXSBJFL_CJGS { get; set; } = "";
        /// <summary>报价单行情来源: "1" takes the material cost, otherwise the quotation's market cost</summary>
        public string XLXSBJFL_BJDHQLY { get; set; } = "";
        /// <summary>Caption for "报价"; empty: the default wording</summary>
        public string XLXSBJFL_BJBM { get; set; } = "";
        /// <summary>Caption of the price-list price</summary>
        public string XLXSBJFL_JGBBJBM { get; set; } = "";
        /// <summary>Caption of the quotation's market material price</summary>
        public string XLXSBJFL_BJDHQLJBM { get; set; } = "";
        /// <summary>表价价差率类型 (1, 2, 3)</summary>
        public string XLXSBJFL_BJJCLLX { get; set; } = "";
        /// <summary>料价价差率类型</summary>
        public string XLXSBJFL_LJJCLLX { get; set; } = "";
        /// <summary>最低限价价差率类型; empty hides the rate column</summary>
        public string XLXSBJFL_ZDXJJCLLX { get; set; } = "";
        /// <summary>产品报价默认小数位数</summary>
        public string XLXSBJFL_CPBJMRXSWS { get; set; } = "";
        /// <summary>显示调整产品报价 (Y/N)</summary>
        public string XLXSBJFL_XSTZCPBJ { get; set; } = "";
        /// <summary>显示调整最低限价 (Y/N)</summary>
        public string XLXSBJFL_XSTZZDXJ { get; set; } = "";
        /// <summary>显示调整报价金额 (Y/N)</summary>
        public string XLXSBJFL_XSTZBJJE { get; set; } = "";
        /// <summary>显示最低限价 (Y/N)</summary>
        public string XLXSBJFL_XSZDXJ { get; set; } = "";
        /// <summary>显示报价单行情料价 (Y/N)</summary>
        public string XLXSBJFL_XSBJDHQLJ { get; set; } = "";
        /// <summary>显示料价 (Y/N)</summary>
        public string XLXSBJFL_XSLJ { get; set; } = "";
        /// <summary>显示价格表基价 (Y/N)</summary>
        public string XLXSBJFL_XSJGBJJ { get; set; } = "";
        /// <summary>显示价差率 (Y/N)</summary>
        public string XLXSBJFL_XSJCL { get; set; } = "";
        /// <summary>显示料价价差率 (Y/N)</summary>
        public string XLXSBJFL_XSLJJCL { get; set; } = "";
        /// <summary>显示结算价 (Y/N)</summary>
        public string XLXSBJFL_XSJSJ { get; set; } = "";
        /// <summary>记录报价单行情 (Y/N): build the quotation's market prices from the price table</summary>
        public string XLXSBJFL_JLBJDHQ { get; set; } = "";
        /// <summary>Passed to the batch price dialog as JYF</summary>
        public string XLXSBJFL_JYF { get; set; } = "";
        /// <summary>运费物料ID</summary>
        public string XLXSBJFL_YFWLID { get; set; } = "";
        /// <summary>Passed to the dialogs as BJHYF</summary>
        public string XLXSBJFL_BJHYF { get; set; } = "";
        /// <summary>Factor ID of the 截面比公式 (section-ratio formula)</summary>
        public string XLXSBJFL_JMBGSYZID { get; set; } = "";
        /// <summary>Caption of the 截面比公式; empty: the default name</summary>
        public string XLXSBJFL_JMBGSBM { get; set; } = "";
        /// <summary>Y: the quotation's material market costs are updated after a batch price change</summary>
        public string XLXSBJFL_TZCLHQ { get; set; } = "";
        /// <summary>铜报价材料ID (copper)</summary>
        public string XLXSBJFL_TBJCLID { get; set; } = "";
        /// <summary>铝报价材料ID (aluminium)</summary>
        public string XLXSBJFL_LBJCLID { get; set; } = "";
        /// <summary>Weight rules passed to XLBJD_ZLGZCLList; empty hides that button</summary>
        public string XLXSBJFL_ZLGZCLS { get; set; } = "";
        /// <summary>Net-price column setting for the price-list price (ReBuildJJColByBJFL)</summary>
        public string XLXSBJFL_TZJGBBJ { get; set; } = "";
        /// <summary>Net-price column setting for the market material price (ReBuildJJColByBJFL)</summary>
        public string XLXSBJFL_TZBJDHQLJ { get; set; } = "";
        /// <summary>相同产品报价验证: "N" skips the check, otherwise its mode</summary>
        public string XLXSBJFL_XTCPBJYZ { get; set; } = "";
        /// <summary>WPIDs at which filed products may be entered (YXLRBJCP)</summary>
        public string XLXSBJFL_LRBJCPWPID { get; set; } = "";
        /// <summary>Profit factor whose columns show (checked against XLXSTZYZ_WPIDLIST)</summary>
        public string XLXSBJFL_XSYLRYZID { get; set; } = "";
        /// <summary>Comma list of WPIDs: the columns of XLXSBJFL_XSYKJJGLM show when one is at step 0010</summary>
        public string XLXSBJFL_XSYKJJGHJ { get; set; } = "";
        /// <summary>Comma list of XLXSBJDMX_ column suffixes shown then</summary>
        public string XLXSBJFL_XSYKJJGLM { get; set; } = "";

        private static bool IsY(string value)
        {
            return value != null && value.Trim().Equals("Y");
        }

        /// <summary>显示报价单行情料价</summary>
        public bool XSBJDHQLJ() { return IsY(XLXSBJFL_XSBJDHQLJ); }
        /// <summary>显示料价</summary>
        public bool XSLJ() { return IsY(XLXSBJFL_XSLJ); }
        /// <summary>显示价格表基价</summary>
        public bool XSJGBJJChecked() { return IsY(XLXSBJFL_XSJGBJJ); }
        /// <summary>显示价差率</summary>
        public bool XSJCL() { return IsY(XLXSBJFL_XSJCL); }
        /// <summary>显示料价价差率</summary>
        public bool XSLJJCL() { return IsY(XLXSBJFL_XSLJJCL); }
        /// <summary>显示结算价</summary>
        public bool XSJSJ() { return IsY(XLXSBJFL_XSJSJ); }
        /// <summary>显示调整报价金额 (the amount before and after adjustment)</summary>
        public bool XSTZBJJEChecked() { return IsY(XLXSBJFL_XSTZBJJE); }
        /// <summary>显示最低限价</summary>
        public bool XSZDXJ() { return IsY(XLXSBJFL_XSZDXJ); }
        /// <summary>记录报价单行情</summary>
        public bool JLBJDHQChecked() { return IsY(XLXSBJFL_JLBJDHQ); }
    }
}
