namespace BraraRia.Records
{
	/// <summary>
    /// 计算类型
    /// </summary>
    public enum CalcAction
    {
        /// <summary>
        /// 新增
        /// </summary>
        Insert,
        /// <summary>
        /// 重算
        /// </summary>
        ReCalc,
        /// <summary>
        /// 换算比改变
        /// </summary>
        HSBZChange,

        /// <summary>
        /// 复制
        /// </summary>
        Copy
    }

}
