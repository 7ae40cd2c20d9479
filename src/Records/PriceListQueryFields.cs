/*
 * Defines the named query fields for the cable price list query. The constructor registers each
 * field key with its display label through AddFieldDefs, and the query page uses an instance of
 * this class as its query entity.
 */
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 线缆价格表查询条件实体类
    /// </summary>
    public class PriceListQueryFields : TBaseNamedQuery
    {
        public PriceListQueryFields()
        {
            // Several keys match the suffixes of control names on the query page, for example
            // XLXHID with txtXLXHID and XLXHIDJQPP with chkXLXHIDJQPP.
            AddFieldDefs("JGCZBID", "结构尺重表编码");
            AddFieldDefs("JGCZBBBID", "结构尺重表版本号");
            AddFieldDefs("JGCZBID2", "结构尺重表号");
            AddFieldDefs("CPMLID", "产品目录");
            AddFieldDefs("XLXHID", "型号");
            AddFieldDefs("XLXHIDJQPP", "型号精确匹配");
            AddFieldDefs("XLGGID", "规格");
            AddFieldDefs("XLGGIDJQPP", "规格精确匹配");
            AddFieldDefs("ST", "标准");
            AddFieldDefs("BZMC", "标准名称");
            AddFieldDefs("DYDJ", "电压等级");
            AddFieldDefs("PXFS", "排序方式");
            AddFieldDefs("XSBJCLWL", "显示报价材料物料");
            AddFieldDefs("FJDDZB", "非加点对照表");
            AddFieldDefs("JCXFDZBZ", "仅查询非定制标准");
            AddFieldDefs("GYFLSSGC", "工艺分类所属工厂");
        }
    }
}
