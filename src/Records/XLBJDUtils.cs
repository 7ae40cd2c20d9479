/*
 * Pricing helpers that read the ERP database through TContextDatabases and turn stored rows into
 * lookup values for a quote. GetCLZL finds a product's theoretical copper/aluminium weight per
 * kilometre, either directly or through a reference product taken from a structure. GetBJDYZZ0,
 * GetBJDYZZ1 and GetBJDYZZ2 each build a factor-ID to value dictionary for one package fee ID from
 * a different value table. All three apply the same scaling to "JJ" rows, using GetHSBL and the
 * session option BJU055. GetBJDYZZ1 and GetBJDYZZ2 use InitdicYZZ so that every configured factor
 * ID is present, at 0 when no row supplied a value.
 */
using System;
using System.Collections.Generic;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using System.Data;
using System.Data.Common;
using Newtonsoft.Json;

namespace BraraRia.Records
{
  public partial class XLBJDUtils
  {
    /// <summary>
    /// Each read calls GetXLXSBJPZXX(100860014) again and converts its XLXSBJPZ_CLJGXSWS field to
    /// an int, passing 3 as StrToInt's second argument; nothing is cached here.
    /// </summary>
    public static int BJCLPriceDecimal
    {
      get
      {
        return CMISproConvert.StrToInt(GetXLXSBJPZXX(100860014).XLXSBJPZ_CLJGXSWS, 3);
      }
    }

    /// <summary>
    /// Builds a new dictionary on every call, so callers may change it freely. Each value is the
    /// number of metres in one unit, e.g. "100Y/扎" is 100 yards = 91.44 m and "500Y/扎" is 457.20 m.
    /// GetBJDYZZ2 only tests whether a unit is a key and never reads the multiples.
    /// </summary>
    public static Dictionary<string, double> GetLenJLDWTD()//长度计量单位及其倍数的字典
    {
      return new Dictionary<string, double> { 
                { "百米", 100 },
                { "卷", 100 },
                { "100M/扎", 100 },
                { "100Y/扎", 91.44 },
                { "200M/扎", 200 },
                { "300M/扎", 300 },
                { "400M/扎", 400 },
                { "500M/扎", 500 },
                { "500Y/扎", 457.20 },
                { "50M/扎", 50 },
                { "90M/扎", 90 },
                { "600M/扎", 600 },
                { "100M/盘", 100 },
                { "100M/箱", 100 },
                { "120M/盘", 120 },
                { "305M/箱", 305 },
                { "500M/盘", 500 }
            };
    }

    /// <summary>
    /// Turns a comma-separated value list into a bracketed AND of not-equal tests. For example,
    /// field "A" with values "x,y" becomes "x' and A&lt;&gt;'y", then "A&lt;&gt;'x' and
    /// A&lt;&gt;'y'", then "(A&lt;&gt;'x' and A&lt;&gt;'y')". An empty list gives "(A&lt;&gt;'')",
    /// and a null list throws on the first Replace. Spaces around commas are kept as part of the
    /// values.
    /// </summary>
    public static string GetWhereNotEqual(string p_FieldName, string p_Values)
    {
      // Quotes are doubled before any quotes are inserted, so only quotes that came from the
      // values are escaped. A value cannot itself contain a comma, because every comma is treated
      // as a separator.
      p_Values = p_Values.Replace("'", "''");
      p_Values = p_Values.Replace(",", "' and " + p_FieldName + "<>'");
      p_Values = p_FieldName + "<>'" + p_Values + "'";
      p_Values = "(" + p_Values + ")";
      return p_Values;
    }

    /// <summary>
    /// A fresh name-to-code map is built on each call. Several names share one code: "船用低压电力电缆" and
    /// "船用低压电力电缆工艺" both give "CYDYDL", and both "煤矿用通信电缆" entries give "MKTXDL", so the map cannot
    /// be inverted. The collection initializer uses Add, so a repeated key would throw
    /// ArgumentException.
    /// </summary>
    private static Dictionary<string, string> CreateDictionary()
    {
      return new Dictionary<string, string> 
            {  { "超高压线缆", "CGYDL" },
                 { "中压线缆", "ZYDL" },
                 { "低压线缆（无屏蔽）", "DYWPPDL" },
                 { "低压线缆（有屏蔽）", "DYYPPDL" },
                 { "不带护套布电线", "WHTBDX" },
                 { "对绞软电线工艺", "WHTDJRDX" },
                 { "不带护套软电线", "WHTRDX" },
                 { "带护套布电线", "YHTBDX" },
                 { "带护套软电线", "YHTRDX" },
                 { "扁形无护套电线", "BXWHTDX" },
                 { "光伏电缆", "GFDL" },
                 { "控制线缆", "KZDL" },
                 { "架空绝缘线", "JKJYDL" },
                 { "计算机线缆", "JSJDL" },
                 { "柔性防火电缆", "FHDL" },
                 { "高寿命低压电力电缆", "GSMDYDL" },
                 { "高寿命电线", "GSMDX" },
                 { "耐热交联聚烯烃电线", "NRJLDX" },
                 { "云母带矿物绝缘波纹铜护套电缆", "YMDKWJYDL" },
                 { "额定电压750V及以下矿物绝缘电缆", "KWJYDL" },
                 { "金属护套无机矿物绝缘电缆", "WJKWJYDL" },
                 { "铁路数字信号电缆", "TLSZXHDL" },
                 { "低压变频电缆", "DYBPDL" },
                 { "中压变频电缆", "ZYBPDL" },
                 { "铁路信号电缆", "TLXHDL" },
                 { "应答器数据传输电缆", "TLYDQDL" },
                 { "铁路列车计轴综合信号电缆", "TLJZDL" },
                 { "铁路综合屏蔽信号电缆", "TLZHDL" },
                 { "铁路长途对称通信电缆", "TLDCDL" },
                 { "数字通信用水平对绞电缆", "SZTXDL" },
                 { "通信电源用阻燃耐火软电缆", "TXZRNHDL" },
                 { "企业标准控制电缆", "KZDLQB" },
                 { "氟塑料控制电缆", "KZDLFSL" },
                 { "硅橡胶控制电缆", "KZDLGXJ" },
                 { "耐高温计算机电缆", "JSJDLNGW" },
                 { "电焊机电缆", "DHJDL" },
                 { "通用橡套软电缆", "TYXTRDL" },
                 { "铝绞线", "LJX001" },
                 { "钢芯铝绞线", "LJX002" },
                 { "防腐型钢芯铝绞线", "LJX003" },
                 { "煤矿用控制电缆", "MKKZDL" },
                 { "船用低压电力电缆", "CYDYDL" },
                 { "采煤机软电缆", "MKCMJRDL" },
                 { "采煤机屏蔽监视加强型软电缆", "MKCMJPBJSRDL" },
                 { "采煤机金属屏蔽软电缆", "MKCMJJSPBRDL" },
                 { "移动软电缆", "MKYDRDL" },
                 { "移动金属屏蔽监视型软电缆", "MKYDJSPBJSRDL" },
                 { "移动屏蔽软电缆", "MKYDPBRDL" },
                 { "煤矿用电钻电缆", "MKDZDL" },
                 { "煤矿用移动轻型软电缆", "MKYDQXRDL" },
                 { "煤矿用矿工帽灯线", "MKMDX" },
                 { "煤矿用中压电力电缆", "MKDLDL" },
                 { "车辆高压电缆", "CLGYDL" },
                 { "风能电缆", "FNDL" },
                 { "煤矿用低压电力电缆", "MKDYDLDL" },
                 { "潜油泵电缆", "QYBDL" },
                 { "德标汽车低压线", "DBQCDYX" },
                 { "电动汽车充电用电缆工艺", "DDQCCDYDL" },
                 { "低压轨道交通车辆电缆工艺", "DYGDJTDL" },
                 { "动车组第二类型低烟无卤标准壁电缆工艺", "DCZDEDL" },
                 { "铁路客车用电线电缆工艺", "TLKCYDL" },
                 { "低烟无卤标准壁电缆工艺", "DCZBZBDL" },
                 { "家装环保电线工艺", "JZHBDX" },
                 { "车辆高压电缆工艺", "CLGY001" },
                 { "升降机电缆工艺", "SJJDL" },
                 { "煤矿用通信电缆", "MKTXDL" },
                 { "铝合金光伏电缆工艺", "GFLHJDL" },
                 { "电机引接线工艺", "DJYJX" },
                 { "船用低压电力电缆工艺", "CYDYDL" },
                 { "煤矿用通信电缆工艺", "MKTXDL" },
                 { "拖链电缆工艺", "TLDL" },
                 { "扁电缆工艺", "BXYDRDL" },
                 { "移动橡套卷筒电缆工艺", "YDXTDL" },
                 { "盾构机用软电缆工艺", "DGJRDL" },
                 { "船用中压电力电缆工艺", "CYZYDL" },
                 { "船用控制电缆工艺", "CYKZDL" },
                 { "船用仪表电缆工艺", "CYYBDL" },
                 { "船用电线工艺", "CYBDX" },
                 { "舰用中压电力电缆工艺", "JYZYDL" },
                 { "舰用低压电力电缆工艺", "JYDYDL" },
                 { "舰用通信电缆工艺", "JYTXDL" },
                 { "舰用控制电缆工艺", "JYKZDL" },
                 { "船用中压变频电力电缆工艺", "CYZYBPDL" },
                 { "船用低压变频电力电缆工艺", "CYDYBPDL" },
                 { "海洋工程低压电力电缆工艺", "HYGCDYDL" },
                 { "海洋工程通信电缆工艺", "HYGCTXDL" },
                 { "铝合金绞线工艺", "LJX004" },
                 { "钢芯铝合金绞线工艺", "LJX005" },
                 { "铝合金芯铝绞线工艺", "LJX006" },
                 { "铝包钢芯铝绞线工艺", "LJX007" },
                 { "铝包钢芯铝合金绞线工艺", "LJX008" },
                 { "日标单芯汽车线工艺", "RBQC01" },
                 { "日标多芯汽车线工艺", "RBQC02" },
                 { "国标单芯汽车线工艺", "GBQC01" },
                 { "国标多芯汽车线工艺", "GBQC02" },
                 { "美标单芯汽车线工艺", "MBQC01" },
                 { "新能源单芯汽车线工艺", "XNYQC01" },
                 { "新能源多芯汽车线工艺", "XNYQC02" },
                 { "螺旋电缆工艺", "LXDL01" },
                 { "华通潜油泵电缆", "HTQYBDL" },
                 { "德标通讯及数据传输用电缆工艺", "DBTXSJCSDL" },
                 { "EN50525系列工艺", "EN50525" },
                 { "EN50214系列扁线工艺", "EN50214" },
                 { "EN50618系列光伏电缆工艺", "EN50618" },
                 { "EN50620电动汽车充电电缆工艺", "EN50620" },
                 { "欧标低压电力电缆工艺", "OBDYDL" },
                 { "欧标电源安装电线工艺", "OBDYAZX" },
                 { "澳标低压电力电缆工艺", "ABDYDL" },
                 { "澳标控制电缆工艺", "ABKZDL" },
                 { "美标UL758电器布线电线电缆工艺", "UL758" },
                 { "美标UL1277电源和控制托架电缆工艺", "UL1277" },
                 { "美标UL62软线及装置线工艺", "UL62" },
                 { "美标UL83热塑性绝缘电线电缆工艺", "UL83" },
                 { "美标UL44热固性绝缘电线电缆工艺", "UL44" },
                 { "埃因企标电缆工艺", "ANQBDL" },
                 { "安装用电线工艺", "DXAZ001" },
                 { "影视灯光电缆", "YSDGDL" },
                 { "音响线", "YXX" },
                 { "射频电缆工艺", "SPTZ001" },
                 { "移动电器用软电缆工艺", "YDDQYRDL" },
                 { "煤矿用变频橡套软电缆工艺", "MKBPXTRDL" },
                 { "汉缆低压乙丙橡胶软电缆", "HLDYYBXJRDL" },
                 { "汉缆中压乙丙橡胶软电缆", "HLZYYBXJRDL" },
                 { "梭车用金属屏蔽加强型橡套软电缆", "SCYXTRDL" },
                 { "铁路贯通地线", "TLGTDX" },
                 { "铁路通信漏泄同轴电缆", "TLLXTZDL" },
                 { "核电中压电缆", "HDZYDL" },
                 { "核电低压电缆", "HDDYDL" },
                 { "核电站用1E级控制电缆", "HD1EKZDL" },
                 { "核电测量电缆", "HDCLDL" },
                 { "核级补偿电缆", "HDBCDL" },
                 { "舰用核电低压电力电缆", "JYHDDYDL" },
                 { "舰用核电控制电缆", "JYHDKZDL" },
                 { "舰用核电通信电缆", "JYHDTXDL" },
                 { "氟塑料绝缘电力电缆", "FSLDYWPPDL" },
                 { "氟塑料绝缘有屏蔽电力电缆", "FSLDYYPPDL" },
                 { "硅橡胶绝缘电力电缆", "GXJDYWPPDL" },
                 { "硅橡胶绝缘有屏蔽电力电缆", "GXJDYYPPDL" },
                 { "核电用布电线", "HDYBDX" },
                 { "储能电缆工艺", "CNDL" },
                 { "钢绞线工艺", "LJX009" },
                 { "铝包钢绞线工艺", "LJX010" },
                 { "补偿电缆工艺", "BCDL" },
                 { "钢芯耐热铝合金绞线工艺", "LJX011" },
                 { "铝包钢芯耐热铝合金绞线工艺", "LJX012" },
                 { "钢芯高强度耐热铝合金绞线工艺", "LJX013" },
                 { "圆线同心绞铝包殷钢芯铝合金绞线工艺", "LJX014" },
                 { "钢芯耐热铝合金型线绞线工艺", "LJX015" },
                 { "凯布斯企标电缆工艺", "KBSQBDL" },
                 { "欧标直流充电用电缆工艺", "OBZLCDDL" },
                 { "欧标交流充电用电缆工艺", "OBJLCDDL" },
                 { "八益专用电缆工艺", "BYZYDL" },
                 { "核电仪表电缆工艺", "HDYBDL" },
                 { "核电通信电缆工艺", "HDTXDL" },
                 { "电气化铁路27.5kV单相交流交联聚乙烯绝缘电缆工艺", "DQDXDL" },
                 { "DC1500V直流电缆工艺", "DC1500DL" },
                 { "通信电缆工艺", "TXDL" },
                 { "核电同轴电缆工艺", "HDTZDL" },
                 { "氟塑料安装线", "FSLAZDL" },
                 { "东方电缆自研工艺", "DFDLZYGY" },
                 { "移动用丁腈聚氯乙烯电缆工艺", "YDYDJJLYXDL" },
                 { "移动用丁腈聚氯乙烯扁电缆工艺", "YDYDJJLYXBDL" },
                 { "移动用弹性体软电缆工艺", "YDYTXTRDL" },
                 { "航空航天用含氟聚合物绝缘电线电缆工艺", "HKHTYHFJHWJYDXDL" },
                 { "中压交流海底电缆工艺", "ZYJLHDDL" },
                 { "超高压交流海底电缆工艺", "CGYJLHDDL" },
                 { "直流海底电缆工艺", "ZLHDDL" },
                 { "铁路用铜及铜合金绞线工艺", "TLYTJX" },
                 { "易初专用工艺", "YCZYGY" },
                 { "防腐钢芯铝合金绞线工艺", "LJX016" },
                 { "防腐铝包钢芯铝合金绞线工艺", "LJX017" },
                 { "华菱专用工艺", "HLZYGY" },
                 { "工业机器人电缆工艺", "GYJQRDL" },
                 { "橡皮布电线工艺", "XPBDX" },
                 { "橡套卷筒电缆工艺", "XTJTDL" } 
            };
    }

    /// <summary>
    /// (通用)根据型号ID、规格ID、标准ID、电压等级ID获取每公里的铜铝理论总重量
    /// </summary>
    /// <param name="sXLXHID">型号ID</param>
    /// <param name="sXLGGID">规格ID</param>
    /// <param name="sXLBZID">标准ID</param>
    /// <param name="sDYDJID">电压等级ID</param>
    /// <returns>每公里的铜铝理论总重量</returns>
    public static double GetCLZL(string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID)
    {
      // Always asks for the value rounded to 6 decimal places.
      return GetCLZL(sXLXHID, sXLGGID, sXLBZID, sDYDJID, true);
    }

    /// <summary>
    /// 根据型号ID、规格ID、标准ID、电压等级ID获取每公里的铜铝理论总重量
    /// </summary>
    /// <param name="sXLXHID">型号ID</param>
    /// <param name="sXLGGID">规格ID</param>
    /// <param name="sXLBZID">标准ID</param>
    /// <param name="sDYDJID">电压等级ID</param>
    /// <param name="bXSWS">是否取小数位数</param>
    /// <returns>每公里的铜铝理论总重量</returns>
    public static double GetCLZL(string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, bool bXSWS)
    {
      // Looks up the single stored weight for the exact ID combination with bound parameters, and
      // returns 0 when no row matches. A stored weight of 0 therefore cannot be told apart from a
      // missing row.
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSCLQD_CLZL ");
      sql.Add("from XLXSCLQD ");
      sql.Add("where XLXSCLQD_XLXHID=:pXLXHID ");
      sql.Add("  and XLXSCLQD_XLGGID=:pXLGGID ");
      sql.Add("  and XLXSCLQD_XLBZID=:pXLBZID ");
      sql.Add("  and XLXSCLQD_DYDJID=:pDYDJID ");
      sql.Add("  and XLXSCLQD_WPID='ZZZZ' ");
      sql.ParamByName("pXLXHID").Value = sXLXHID;
      sql.ParamByName("pXLGGID").Value = sXLGGID;
      sql.ParamByName("pXLBZID").Value = sXLBZID;
      sql.ParamByName("pDYDJID").Value = sDYDJID;
      DataSet dt = DBERP.OpenDataSet(sql);
      // There is no ORDER BY, so if several rows match, which row's value is returned is up to the
      // database.
      if (dt.Tables[0].Rows.Count > 0)
      {
        // RoundX to 6 places, e.g. 12.3456789 becomes 12.345679. With bXSWS false, the value is
        // returned exactly as StrToFloat parses it.
        if (bXSWS)
          return NumberUtils.RoundX(CMISproConvert.StrToFloat(dt.Tables[0].Rows[0][0].ToString()), 6);
        else
          return CMISproConvert.StrToFloat(dt.Tables[0].Rows[0][0].ToString());
      }
      else
        return 0;
    }

    /// <summary>
    /// 根据型号ID、规格ID、标准ID、电压等级ID、结构ID获取每公里的铜铝理论总重量
    /// </summary>
    /// <param name="sXLXHID">型号ID</param>
    /// <param name="sXLGGID">规格ID</param>
    /// <param name="sXLBZID">标准ID</param>
    /// <param name="sDYDJID">电压等级ID</param>
    /// <param name="sJGBID">结构ID</param>
    /// <returns>每公里的铜铝理论总重量</returns>
    public static double GetCLZL(string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sJGBID)
    {
      // A null or empty structure ID skips the structure lookup and gives the product's own
      // weight.
      if (string.IsNullOrEmpty(sJGBID))
        return GetCLZL(sXLXHID, sXLGGID, sXLBZID, sDYDJID);
      else
      {
        // The copies start equal to the inputs, so any ID that GetJGBMXBySYXH leaves unchanged
        // falls back to the product's own value.
        string vXLXHID = sXLXHID,
                        vXLGGID = sXLGGID,
                        vXLBZID = sXLBZID,
                        vDYDJID = sDYDJID;
        int vSYXH = 0;
        double vPXCD = 1, vPTCD = 1;
        // ExistedSYJGBMX reports whether the product appears in structure sJGBID and, through ref,
        // returns its sequence number vSYXH.
        bool vFound = ExistedSYJGBMX(sXLXHID, sXLGGID, sXLBZID, sDYDJID, sJGBID, ref vSYXH, ref vPXCD, ref vPTCD);
        if (!vFound) //若不存在产品所用结构，则返回产品的理论重量
          return GetCLZL(sXLXHID, sXLGGID, sXLBZID, sDYDJID);
        else
        {
          // Replaces the four IDs with those of the structure detail at vSYXH. The weight is then
          // read for that product instead, and is always rounded to 6 places through the
          // 4-argument overload.
          GetJGBMXBySYXH(sJGBID, vSYXH, ref vXLXHID, ref vXLGGID, ref vXLBZID, ref vDYDJID);
          return GetCLZL(vXLXHID, vXLGGID, vXLBZID, vDYDJID);
        }
      }
    }

    #region 移植自MIS平台中PriceItem的方法和属性

    /// <summary>
    /// 根据包件费用ID和同价因子，同减特征来获取该包件下特定类型的预算要素及其公式值
    /// </summary>
    /// <param name="sBJFLID">包件费用ID</param>
    /// <param name="sTJYS">同减因子 1:正价 2:负价</param>
    /// <returns>包件下特定类型的预算要素及其公式值</returns>
    public static Dictionary<string, double> InitdicYZZ(string sBJFLID, string sTJYS)
    {
      // Returns only keys, each with value 0, which callers use as a seed or to fill gaps. Trim is
      // called on both arguments, so a null argument throws before any query runs.
      Dictionary<string, double> dicYZZ = new Dictionary<string, double>();
      dicYZZ.Clear();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Clear();
      sql.Add("select XLXSTZYZ_YZID ");
      sql.Add(" from XLXSTZYZ");
      // Only 'BJD' factors with the requested sign flag that are linked to the package fee ID are
      // returned, ordered by ID.
      sql.Add(" where XLXSTZYZ_MXBH='BJD' and XLXSTZYZ_TJYS = :pTJYS");
      sql.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:sBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
      sql.Add(" order by XLXSTZYZ_YZID");
      sql.ParamByName("pTJYS").Value = sTJYS.Trim();
      sql.ParamByName("sBJFLID").Value = sBJFLID.Trim();
      DataSet myData = DBERP.OpenDataSet(sql);
      for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
      {
        // The query's EXISTS filter does not remove duplicate XLXSTZYZ_YZID rows (a factor
        // defined for several structures); each ID is kept once.
        dicYZZ[myData.Tables[0].Rows[i]["XLXSTZYZ_YZID"].ToString().Trim()] = 0;
      }
      return dicYZZ;
    }

    /// <summary>
    /// 根据包件费用ID获取该包件下含税正价预算要素及其对应的值(报价方案--通用预算要素表)
    /// </summary>
    /// <param name="sBJFLID">包件费用ID</param>
    /// <param name="bWGCP">含税标志</param>
    /// <param name="bWGCPBZChanged">是否修改含税标志界面中的含税标志值</param>
    /// <returns>表示含税预算要素值的字典</returns>
    public static Dictionary<string, double> GetBJDYZZ0(string sBJFLID, bool bWGCP, bool bWGCPBZChanged, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      // Joins the stored factor values to their factor definitions on both structure ID and factor
      // ID, keeping only factors linked to the package fee ID.
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJDYZZ_YZZ,XLXSBJDYZZ_YZID,XLXSTZYZ_MRTJFW,XLXSTZYZ_JJFS from XLXSBJDYZZ,XLXSTZYZ");
      sql.Add(" where XLXSTZYZ_JGBID=XLXSBJDYZZ_JGBID and XLXSTZYZ_YZID=XLXSBJDYZZ_YZID and XLXSTZYZ_MXBH='BJD'");
      sql.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
      sql.Add(" order by XLXSBJDYZZ_YZID");
      sql.ParamByName("pBJFLID").Value = sBJFLID.Trim();
      DataSet myData = DBERP.OpenDataSet(sql);

      Dictionary<string, double> dicBJDYZZ = new Dictionary<string, double>();

      CMISproSession mis = CMISproSessionManager.GetCurrentSession();
      // The option is read as a percentage, e.g. "13" gives 0.13. A non-numeric option makes
      // double.Parse throw, and an empty one gives 0.
      double ratio = string.IsNullOrEmpty(mis.GetOption(100860000, "BJU055")) ? 0 : double.Parse(mis.GetOption(100860000, "BJU055")) / 100;
      // An exact comparison is fine here because ratio is either the literal 0 or a parsed value
      // divided by 100.
      bool zero = ratio == 0.0;
      // GetBJDHSBZ returns a flag for the quote sheet, and when it is true no division by 1 +
      // ratio happens.
      bool vHS = GetBJDHSBZ(sBJDID);
      for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
      {
        // Only the first row for each factor ID counts, and later duplicates are skipped. Rows are
        // ordered by ID only, so the database decides which duplicate comes first.
        if (!dicBJDYZZ.ContainsKey(myData.Tables[0].Rows[i]["XLXSBJDYZZ_YZID"].ToString().Trim()))
        {
          double dBJDYZZ = CMISproConvert.StrToFloat(myData.Tables[0].Rows[i]["XLXSBJDYZZ_YZZ"].ToString());
          if (myData.Tables[0].Rows[i]["XLXSTZYZ_JJFS"].ToString().Trim() == "JJ")
          {
            // Only factors whose JJFS is "JJ" are scaled by GetHSBL, which is built from the unit
            // and product IDs; other factors keep their stored value.
            dBJDYZZ = dBJDYZZ * GetHSBL(sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID);
            if (!vHS && !zero)
            {
              // The divisor is rounded before dividing. With a value of 100, GetHSBL = 1, ratio =
              // 0.13 and vHS false, the result is 100 / 1.13 ≈ 88.495575.
              dBJDYZZ = dBJDYZZ / NumberUtils.RoundX(1 + ratio, 6);
            }
          }
          // The range list is wrapped in commas so that whole tokens are matched, e.g. "2,3"
          // becomes ",2,3,", and a token such as "12" never matches ",2,".
          string strMRTJFW = "," + myData.Tables[0].Rows[i]["XLXSTZYZ_MRTJFW"].ToString().Trim() + ",";
          // A range containing 2 zeroes the value when bWGCP is false, and a range containing 3
          // zeroes it when bWGCP is true. A range with both is always 0.
          if (strMRTJFW.Contains(",2,") && (!bWGCP))
          {
            dBJDYZZ = 0;
          }
          if (strMRTJFW.Contains(",3,") && (bWGCP))
          {
            dBJDYZZ = 0;
          }

          // When the flag has not changed, every factor is returned. When it has changed, only
          // factors whose range mentions 2 or 3 are returned, even if their value was just set to
          // 0.
          if (!bWGCPBZChanged)
          {
            dicBJDYZZ.Add(myData.Tables[0].Rows[i]["XLXSBJDYZZ_YZID"].ToString().Trim(), dBJDYZZ);
          }
          else
          {
            // Factors with neither token are left out of the dictionary here, not added as 0.
            if (strMRTJFW.Contains(",2,") || strMRTJFW.Contains(",3,"))
            {
              dicBJDYZZ.Add(myData.Tables[0].Rows[i]["XLXSBJDYZZ_YZID"].ToString().Trim(), dBJDYZZ);
            }
          }
        }
      }

      return dicBJDYZZ;
    }



    /// <summary>
    /// 根据包件费用ID获取该包件下预算要素及其对应的值(抑或正价又或负价)(报价方案--未知预算要素表)
    /// </summary>
    /// <param name="sBJFLID">包件费用ID</param>
    /// <param name="sPJLX">品级类型 1：正价 2：负价</param>
    /// <returns>包件下特定类型的预算要素及其公式值</returns>
    public static Dictionary<string, double> GetBJDYZZ1(string sBJFLID, string sPJLX, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      // Reads from the XLXSBJDYZZ1 table, filtered by the grade type as well as the package fee
      // ID. sPJLX is bound without Trim, unlike sBJFLID.
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJDYZZ1_YZZ,XLXSBJDYZZ1_YZID,XLXSTZYZ_JJFS from XLXSBJDYZZ1,XLXSTZYZ");
      sql.Add(" where XLXSTZYZ_JGBID=XLXSBJDYZZ1_JGBID and XLXSTZYZ_YZID=XLXSBJDYZZ1_YZID and XLXSTZYZ_MXBH='BJD'");
      sql.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
      sql.Add("   and XLXSBJDYZZ1_PJLX =:pPJLX  ");
      sql.Add(" order by XLXSBJDYZZ1_YZID");
      sql.ParamByName("pBJFLID").Value = sBJFLID.Trim();
      sql.ParamByName("pPJLX").Value = sPJLX;
      DataSet myData = DBERP.OpenDataSet(sql);

      // The seed always comes from InitdicYZZ with "1", so each sign-1 factor of the package is
      // present at 0 even when no row below supplies it.
      Dictionary<string, double> dicBJDYZZ = InitdicYZZ(sBJFLID, "1");
      CMISproSession mis = CMISproSessionManager.GetCurrentSession();
      double ratio = string.IsNullOrEmpty(mis.GetOption(100860000, "BJU055")) ? 0 : double.Parse(mis.GetOption(100860000, "BJU055")) / 100;
      bool zero = ratio == 0.0;
      bool vHS = GetBJDHSBZ(sBJDID);
      for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
      {
        // The same JJ scaling as in GetBJDYZZ0 is applied, dividing by the rounded 1 + ratio.
        double dBJDYZZ = CMISproConvert.StrToFloat(myData.Tables[0].Rows[i]["XLXSBJDYZZ1_YZZ"].ToString());
        if (myData.Tables[0].Rows[i]["XLXSTZYZ_JJFS"].ToString().Trim() == "JJ")
        {
          dBJDYZZ = dBJDYZZ * GetHSBL(sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID);
          if (!vHS && !zero)
          {
            dBJDYZZ = dBJDYZZ / NumberUtils.RoundX(1 + ratio, 6);
          }
        }
        // Unlike GetBJDYZZ0, a later row for the same factor ID overwrites an earlier one, so the
        // last row in ID order wins.
        if (!dicBJDYZZ.ContainsKey(myData.Tables[0].Rows[i]["XLXSBJDYZZ1_YZID"].ToString().Trim()))
        {
          dicBJDYZZ.Add(myData.Tables[0].Rows[i]["XLXSBJDYZZ1_YZID"].ToString().Trim(), dBJDYZZ);
        }
        else
        {
          dicBJDYZZ[myData.Tables[0].Rows[i]["XLXSBJDYZZ1_YZID"].ToString().Trim()] = dBJDYZZ;
        }
      }
      return dicBJDYZZ;
    }

    /// <summary>
    /// 根据包件费用ID获取该包件下预算要素及其对应的值(报价方案--铜铝合重预算要素表)
    /// </summary>
    /// <param name="sBJFLID">包件费用ID</param>
    /// <returns>包件下特定类型的预算要素及其公式值</returns>
    public static Dictionary<string, double> GetBJDYZZ2(string sBJFLID, string sDYDJID, double fBJSL, string sXLXHID, string sBJDJLDW, string sBJU003, string sXLGGID,string sXLBZID, string sBJDID)
    {
     
      // GetsJSDW gives the unit used below. Values are kept only when that unit is "M", "Km" or a
      // key of GetLenJLDWTD, and are otherwise stored as 0.
      string sJSDW = GetsJSDW(sBJDJLDW, sBJU003);//获取原材料计算单位，主要是计算米单位
      Dictionary<string, double> vLenJLDWTD = GetLenJLDWTD();//获取米计量单位与其倍数的字典集合
      Dictionary<string, double> dicBJDYZZ = new Dictionary<string, double>();
      // If the model's product use appears in XLXSBJDYZZ2BSY1, the whole lookup is skipped and the
      // result holds only the zero entries added at the end. The ID is quote-doubled because this
      // check builds its SQL text by string formatting, and a null ID is treated as "".
      if (!CMISproDataBase.ExistsRecord("DBERP", string.Format(@"select XLXHB_CPYT from XLXHB where XLXHB_XLXHID ='{0}' and XLXHB_CPYT in (select XLXSBJDYZZ2BSY1_CPYT from XLXSBJDYZZ2BSY1)", (sXLXHID ?? "").Replace("'", "''"))))
      {
        // Stays empty when the model has no row, and in that case no priority-1 row can match
        // below.
        string strDTCLID = "";//电铜材料id
        TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
        QueryBuilder sql = new QueryBuilder(DBERP);
        sql.Clear();
        sql.Add(" select XLXHB_DTCLID from XLXHB WHERE XLXHB_XLXHID =:pXLXHID ");
        sql.ParamByName("pXLXHID").Value = sXLXHID;
        DataSet myData = DBERP.OpenDataSet(sql);
        if (myData.Tables[0].Rows.Count > 0)
        {
          //电铜材料ID,去型号表里获得型号的电铜材料ID
          strDTCLID = myData.Tables[0].Rows[0][0].ToString().Trim();
        }
        //以上的查询主要是为了获得电铜材料的ID strDTCLID,方便下面的查询
        sql.Clear();
        // PX marks rows that name a material (1) or leave it as a single space (2). Ordering by PX
        // puts every material-specific row ahead of every generic one.
        sql.Add("select XLXSBJDYZZ2_YZZ,XLXSBJDYZZ2_YZID,XLXSBJDYZZ2_DTCLID,XLXSTZYZ_JJFS, ");
        sql.Add("   case  WHEN XLXSBJDYZZ2_DTCLID<>' '  then 1 "); //为了让预算要素电铜材料优先显示 
        sql.Add("   WHEN XLXSBJDYZZ2_DTCLID=' '  then 2 ");
        sql.Add("end as PX ");
        sql.Add(" from XLXSBJDYZZ2,XLXSTZYZ,");
        sql.Add("(");
        // The voltage used is the larger of the two stored voltages, scaled to volts. For example,
        // 0.6 and 1 with unit kV give 1 × 1000 = 1000. Any unit other than 'V' is multiplied by
        // 1000.
        sql.Add("select (case when XLDYDJB_XXLXDY>XLDYDJB_XXXXDY then XLDYDJB_XXLXDY else XLDYDJB_XXXXDY end)");
        sql.Add("      *(case XLDYDJB_DYJLDW when 'V' then 1 else 1000 end) as DY");
        sql.Add(" from XLDYDJB");
        // If the voltage ID matches no row, the derived table is empty, the cross join returns
        // nothing, and only the zero entries added at the end remain.
        sql.Add(" where XLDYDJB_DYDJID=:pDYDJID");
        //bug1376用分级单价计算
        sql.Add(") DYDJB ");
        sql.Add(" where XLXSTZYZ_JGBID=XLXSBJDYZZ2_JGBID and XLXSTZYZ_YZID=XLXSBJDYZZ2_YZID and XLXSTZYZ_MXBH='BJD'");
        sql.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
        // Each band is half-open, with lower ≤ DY < upper, and an upper limit of 0 means no upper
        // bound. The quantity band on the next line follows the same rule for fBJSL: with bands
        // [0,500) and [500,0), a quantity of 500 falls in the second band.
        sql.Add("   and XLXSBJDYZZ2_DYXX<=DY and ((XLXSBJDYZZ2_DYSX<>0 and XLXSBJDYZZ2_DYSX>DY) or XLXSBJDYZZ2_DYSX=0)");
        //bug1376用产品重量条件计算
        sql.Add("   and XLXSBJDYZZ2_BJSLXX<=:pBJSL and ((XLXSBJDYZZ2_BJSLSX<>0 and XLXSBJDYZZ2_BJSLSX>:pBJSL) or XLXSBJDYZZ2_BJSLSX=0)");
        sql.Add(" order by PX,XLXSBJDYZZ2_YZID");
        sql.ParamByName("pBJFLID").Value = sBJFLID.Trim();
        sql.ParamByName("pDYDJID").Value = sDYDJID.Trim();
        // fBJSL is bound once and used in both comparisons of the quantity band.
        sql.ParamByName("pBJSL").Value = fBJSL;
        DataSet myData1 = DBERP.OpenDataSet(sql);
        CMISproSession mis = CMISproSessionManager.GetCurrentSession();
        // Same option handling as in GetBJDYZZ0, but below the division uses the unrounded 1 +
        // ratio and then rounds the result: 100 / 1.13 = 88.49557… becomes 88.495575.
        double ratio = string.IsNullOrEmpty(mis.GetOption(100860000, "BJU055")) ? 0 : double.Parse(mis.GetOption(100860000, "BJU055")) / 100;
        bool zero = ratio == 0.0;
        bool vHS = GetBJDHSBZ(sBJDID);
        for (int i = 0; i < myData1.Tables[0].Rows.Count; i++)
        {
          double dBJDYZZ = CMISproConvert.StrToFloat(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZZ"].ToString());
          if (myData1.Tables[0].Rows[i]["XLXSTZYZ_JJFS"].ToString().Trim() == "JJ")
          {
            dBJDYZZ = dBJDYZZ * GetHSBL(sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID);
            if( !vHS && !zero )
            {
              dBJDYZZ = dBJDYZZ / ( 1 + ratio );
              dBJDYZZ = NumberUtils.RoundX(dBJDYZZ, 6) ;
            }
          }
          // A priority-1 row is used only when its material equals the model's material, and only
          // the first such row per factor ID is kept.
          if (myData1.Tables[0].Rows[i]["PX"].ToString().Trim().Equals("1"))//如果是优先项
          {
            if (myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_DTCLID"].ToString().Trim().Equals(strDTCLID))//如果没有加优先项进去，则赋值
            {
              if (!dicBJDYZZ.ContainsKey(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim()))
              {
                if (sJSDW.Equals("M") || sJSDW.Equals("Km") || vLenJLDWTD.ContainsKey(sJSDW))//2015-1-14  长度单位是米的情况  
                  dicBJDYZZ.Add(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim(), dBJDYZZ);
                else
                  dicBJDYZZ.Add(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim(), 0);
              }
            }
          }
          // Generic rows arrive after all material rows, so they only fill factor IDs that no
          // matching material row has supplied, and again only the first one counts.
          if (myData1.Tables[0].Rows[i]["PX"].ToString().Trim().Equals("2"))//如果是次优先项
          {
            if (!dicBJDYZZ.ContainsKey(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim()))//且没有优先项的话
            {
              if (sJSDW.Equals("M") || sJSDW.Equals("Km") || vLenJLDWTD.ContainsKey(sJSDW))//2015-1-14  长度单位是米的情况  
                dicBJDYZZ.Add(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim(), dBJDYZZ);//则添加 次优先项
              else
                dicBJDYZZ.Add(myData1.Tables[0].Rows[i]["XLXSBJDYZZ2_YZID"].ToString().Trim(), 0);
            }
          }
        }
      }
      //1143 某些产品里面有预算要素2BS中不存在，在报价方案中不显示，会导致计算不全的问题，需要增加所有未显示的预算要素在此处的计算
      Dictionary<string, double> dicYZZ = InitdicYZZ(sBJFLID, "2");
      // Every sign-2 factor linked to the package is added at 0 if it is still missing, so callers
      // always see the full set of keys.
      foreach (string item in dicYZZ.Keys)
      {
        if (!dicBJDYZZ.ContainsKey(item))
        {
          dicBJDYZZ.Add(item, 0);
        }
      }
      return dicBJDYZZ;
    }

    #endregion
  }

}
