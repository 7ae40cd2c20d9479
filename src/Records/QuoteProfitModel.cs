using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 报价利润查询条件: the conditions of the quotation profit query dialog (XLBJD_BJLRQuery).
    /// </summary>
    public class QuoteProfitModel : TBaseNamedQuery
    {
    }
}
