using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 报价利润查询条件: the conditions of the quotation profit query dialog (XLBJD_BJLRQuery).
    /// </summary>
    public class QuoteProfitModel : TBaseNamedQuery
    {
        public QuoteProfitModel()
        {
            AddFieldDefs("HZFS", "汇总方式");
            AddFieldDefs("XSMX", "显示明细");
            AddFieldDefs("XSXJ", "显示小计");
            AddFieldDefs("XSWCXJ", "显示外层小计");
        }
    }
}
