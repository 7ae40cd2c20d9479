using System;
using System.Collections.Generic;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using System.Data;
using System.Linq;

namespace BraraRia.Records
{
  /// <summary>
  /// XLBJDUtils members that the quotation page calls and no other part declares. Most land as
  /// NotImplementedException until the job that reaches them (save and copy, category change,
  /// quote menu) gives them their work; InsertFKMX already does its work. Parameters that every
  /// caller fills with a literal (false, "", 0, DateTime.MinValue) are named after the position
  /// they hold, not after a meaning the callers show.
  /// </summary>
  public partial class XLBJDUtils
  {
    #region 报价分类所用因子ID

    /// <summary>
    /// 根据报价分类ID获取该分类所用的运费因子 ("因子ID|因子名称"; "" when the category uses none)
    /// </summary>
    public static string GetBJFLSYYFYZID(string sBJFLID)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 根据报价分类ID获取该分类所用的标准评分因子 ("因子ID|因子名称"; "" when the category uses none)
    /// </summary>
    public static string GetBJFLSYBZPFYZID(string sBJFLID)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 根据报价分类ID获取该分类所用的产品(CPWJ)评分因子 ("因子ID|因子名称"; "" when the category uses none)
    /// </summary>
    public static string GetBJFLSYCPWJPFYZID(string sBJFLID)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 根据报价分类ID获取报价单因子列表: keys BJDYZ, TJYSList, YZWPIDList, ReadOnlyYZ, ZDWPIDList,
    /// PFYZ, BZPFYZ, BTYZ, XSJEYZ, FSYZ (every key present, "" when empty)
    /// </summary>
    public static Dictionary<string, string> GetBJDYZ(string sBJFLID)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region 报价单因子值

    /// <summary>
    /// 按调整因子列表(dicTJYSList: "sTJYSList…" -> 因子ID)重写报价单的因子值(XLXSBJDYZZ0)；出错时 sErrMsg 非空
    /// </summary>
    public static void AddXLXSBJDYZZ0(TDatabase dberp, string sBJDID, string sBJFLID, string sBJU003, Dictionary<string, string> dicTJYSList,
      bool bByXHList, string sXHList, double fBJSL, bool bOption1, bool bOption2, bool bOption3, ref string sErrMsg)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 为报价单的一行明细(iXH)插入因子值(XLXSBJDYZZ0)
    /// </summary>
    public static void InsertXLXSBJDYZZ0(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXH, double fBJSL,
      string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sXSQYID, string sPJLX,
      string sFKQXNR, string sSYDWID, string sJLDW, string sBJU003, string sWGCPBZ, string sXLYSID)
    {
      throw new NotImplementedException();
    }

    /// <summary>3：标准产品_优惠控制</summary>
    public static Dictionary<string, double> GetBJDYZZ3(string sBJFLID, double fBJSL, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>4：折扣及优惠控制</summary>
    public static Dictionary<string, double> GetBJDYZZ4(string sBJFLID, string sXLXHID, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>5：标准产品_通知单折扣</summary>
    public static Dictionary<string, double> GetBJDYZZ5(string sBJFLID, string sXSQYID, string sXLXHID, string sXLBZID, string sDYDJID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>6：标准产品_其他备件小计</summary>
    public static Dictionary<string, double> GetBJDYZZ6(string sBJFLID, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>7：标准产品_估计毛利率</summary>
    public static Dictionary<string, double> GetBJDYZZ7(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>8：标准产品_反馈区选内容 (by the payment terms sFKQXNR)</summary>
    public static Dictionary<string, double> GetBJDYZZ8(string sBJFLID, string sFKQXNR, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>9：标准产品_估计成本系数</summary>
    public static Dictionary<string, double> GetBJDYZZ9(string sBJFLID, string sXLXHID, string sDYDJID, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>A：标准备件_价格系数</summary>
    public static Dictionary<string, double> GetBJDYZZA(string sBJFLID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>B：标准配置件_价格 (by the sales unit sSYDWID)</summary>
    public static Dictionary<string, double> GetBJDYZZB(string sBJFLID, string sSYDWID, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>C：标准产品_分摊价 (the quotation ID comes first here)</summary>
    public static Dictionary<string, double> GetBJDYZZC(string sBJDID, string sBJFLID, string sXLXHID, string sDYDJID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID)
    {
      throw new NotImplementedException();
    }

    /// <summary>D：标准产品_成本 (by the colour sXLYSID)</summary>
    public static Dictionary<string, double> GetBJDYZZD(string sBJFLID, string sXLYSID, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>E：标准产品_折现毛利</summary>
    public static Dictionary<string, double> GetBJDYZZE(string sBJFLID, string sXLXHID, string sDYDJID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>F：标准产品_配置毛利率</summary>
    public static Dictionary<string, double> GetBJDYZZF(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>G：标准产品_安调比</summary>
    public static Dictionary<string, double> GetBJDYZZG(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>H：标准产品_反向折现标杆</summary>
    public static Dictionary<string, double> GetBJDYZZH(string sBJFLID, string sXLXHID, string sDYDJID, string sXLYSID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>K：标准产品_成本系数</summary>
    public static Dictionary<string, double> GetBJDYZZK(string sBJFLID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>L：标准产品_特殊服务费</summary>
    public static Dictionary<string, double> GetBJDYZZL(string sBJFLID, string sXLBZID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sDYDJID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>M</summary>
    public static Dictionary<string, double> GetBJDYZZM(string sBJFLID, string sXLXHID, string sDYDJID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>B：标准备件_评分值 (by the standard scoring scheme sBZPFFAID)</summary>
    public static Dictionary<string, double> GetBJDBZPFYZZ(string sBZPFFAID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>C：标准产品_其他备件评分值 (by the product scoring scheme sPFFAID)</summary>
    public static Dictionary<string, double> GetBJDCPWJPFYZZ(string sPFFAID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID, double fBJSL)
    {
      throw new NotImplementedException();
    }

    /// <summary>D：差旅/运费因子 by the freight scheme, the region (行政区划) and the copper and aluminium prices</summary>
    public static Dictionary<string, double> GetYFYZZ(string sYFFAID, string sXZQHID, string sXLXHID, double fTJ, double fLJ)
    {
      throw new NotImplementedException();
    }

    /// <summary>报价单是否含税 (XLXSBJD_JZBJHS)</summary>
    public static bool GetBJDHSBZ(string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>计量单位的换算比例, by the quotation unit and the calculation unit option BJU003</summary>
    public static double GetHSBL(string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID)
    {
      throw new NotImplementedException();
    }

    /// <summary>原材料计算单位 (M, Km or a key of GetLenJLDWTD for length units)</summary>
    public static string GetsJSDW(string sBJDJLDW, string sBJU003)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region 产品信息

    /// <summary>按规格和型号取系列结构: keys XXJGID and ZXJM (主芯截面)</summary>
    public static Dictionary<string, string> GetXXJGIDByXLGGID(string sXLGGID, string sXLXHID)
    {
      throw new NotImplementedException();
    }

    /// <summary>按规格和型号取主芯截面</summary>
    public static string GetZXJMByXLGGID(string sXLGGID, string sXLXHID)
    {
      throw new NotImplementedException();
    }

    /// <summary>产品所用结构是否存在; on true iSYXH, fPXCD and fPTCD are filled</summary>
    public static bool ExistedSYJGBMX(string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sJGBID, ref int iSYXH, ref double fPXCD, ref double fPTCD)
    {
      throw new NotImplementedException();
    }

    /// <summary>取结构表明细(iSYXH)的型号、规格、标准、电压等级</summary>
    public static void GetJGBMXBySYXH(string sJGBID, int iSYXH, ref string sXLXHID, ref string sXLGGID, ref string sXLBZID, ref string sDYDJID)
    {
      throw new NotImplementedException();
    }

    /// <summary>组合报价产品 (the product text of a model, spec and voltage)</summary>
    public static string GroupBJCPXX(string sXLXHID, string sXLGGID, string sDYDJID)
    {
      throw new NotImplementedException();
    }

    /// <summary>是否写工艺卡号 (XLXSBJDMX_GYKH); false: the callers write ""</summary>
    public static bool ExistGYKH()
    {
      throw new NotImplementedException();
    }

    /// <summary>按标准取工艺卡号 (XLXSBJDMX_GYKH)</summary>
    public static string GetGYKH(string sXLBZID)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region 报价单

    /// <summary>价格表是否为 JGE 价格表 (chooses the JGE material pages and price headers)</summary>
    public static bool IsJGEJGB(string sJGBID)
    {
      throw new NotImplementedException();
    }

    /// <summary>生成报价单号; on failure sErrMsg is not empty</summary>
    public static void GetBJDID(string sXZQHID, string sBJFLID, string sSYDWID, int umid, double fTJ, ref string sNewID, ref string sErrMsg)
    {
      throw new NotImplementedException();
    }

    /// <summary>取报价单的原(根)报价单号, the root a branch copy is numbered under</summary>
    public static string GetYBJDID(string sBJDID)
    {
      throw new NotImplementedException();
    }

    /// <summary>报价扩展信息设置 (XLXSBJKZXXSZ rows: DYZD, XSBZ, SYBJFLID ...)</summary>
    public static DataSet GetKZXX()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 隐藏计算列名列表: the columns, and the buttons named in SetProfitColumnVisibility, that a
    /// category hides (XLXSBJFL_YCJSLM), with those it hides from inquiry, review and approval
    /// clerks (XLXSBJFL_XJYYCLM, _SJYYCLM, _HJYYCLM) when the matching flag is set; comma list.
    /// </summary>
    public static string GetHidJSLMList(string sBJFLID, bool bXjy, bool bSjy, bool bHjy)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJFL_YCJSLM, XLXSBJFL_XJYYCLM, XLXSBJFL_SJYYCLM, XLXSBJFL_HJYYCLM from XLXSBJFL where XLXSBJFL_BJFLID = :pBJFLID");
      sql.ParamByName("pBJFLID").Value = sBJFLID;
      DataSet ds = DBERP.OpenDataSet(sql);
      if (ds.Tables[0].Rows.Count == 0) return "";
      DataRow dr = ds.Tables[0].Rows[0];
      List<string> lists = new List<string> { dr["XLXSBJFL_YCJSLM"].ToString().Trim() };
      if (bXjy) lists.Add(dr["XLXSBJFL_XJYYCLM"].ToString().Trim());
      if (bSjy) lists.Add(dr["XLXSBJFL_SJYYCLM"].ToString().Trim());
      if (bHjy) lists.Add(dr["XLXSBJFL_HJYYCLM"].ToString().Trim());
      return string.Join(",", lists.Where(l => l != ""));
    }

    /// <summary>
    /// 插入付款明细: gives the quotation its payment line (XLXSBJDFKMX) from its header's payment
    /// terms (XLXSBJD_FKQXNR), payment method (XLXSBJD_PJLX), payment note (XLXSBJD_FKSM) and
    /// total amount (XLXSBJD_ZJE), stamped with the session's user. Only when the quotation
    /// exists and has no payment line yet, so calling it again changes nothing.
    /// </summary>
    /// <param name="CurSession">当前会话 (maintainer)</param>
    /// <param name="sBJDID">报价单号</param>
    public static void InsertFKMX(CMISproSession CurSession, string sBJDID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("insert into XLXSBJDFKMX(XLXSBJDFKMX_BJDID,XLXSBJDFKMX_XH,XLXSBJDFKMX_FKQXNR,XLXSBJDFKMX_FKFS,XLXSBJDFKMX_FKSM,XLXSBJDFKMX_FKJE,");
      sql.Add("                        XLXSBJDFKMX_WHR,XLXSBJDFKMX_WHRID,XLXSBJDFKMX_WHSJ)");
      sql.Add("select XLXSBJD_BJDID,1,XLXSBJD_FKQXNR,XLXSBJD_PJLX,XLXSBJD_FKSM,isnull(XLXSBJD_ZJE,0),");
      sql.Add("       :pWHR,:pWHRID,:pWHSJ ");
      sql.Add("  from XLXSBJD ");
      sql.Add(" where XLXSBJD_BJDID=:pBJDID ");
      sql.Add("   and not exists(select 1 from XLXSBJDFKMX where XLXSBJDFKMX_BJDID=:pBJDID)");
      sql.ParamByName("pBJDID").Value = (sBJDID ?? "").Trim();
      sql.ParamByName("pWHR").Value = CurSession.UserName;
      sql.ParamByName("pWHRID").Value = CurSession.UserId;
      sql.ParamByName("pWHSJ").Value = DateTime.Now;
      DBERP.ExecSQL(sql);
    }

    /// <summary>更新调价标志 (sLX: "Insert" after saving a copied quotation)</summary>
    public static void UpdateTJBZ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sLX)
    {
      throw new NotImplementedException();
    }

    /// <summary>按报价单明细批量同步规格替换表(XLXSBJXLGGTHB)</summary>
    public static void SyncXLXSBJXLGGTHB_ByXLXSBJDMX_Batch(TDatabase dberp, CMISproSession CurSession, string sBJDID)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region 报价单明细计算

    /// <summary>
    /// 重算一行明细的价格表报价、基价、材料成本、行情材料成本、重量和厂价; dicJZ gets JZ01..JZ20
    /// when it is filled. dicParam: sXH, fBJSL, sJLDW, iXSWS, sXSQYID, sBJFLID, sJGBID, sBJDHQLY,
    /// sBJRQ, sJGBIDS, fJZBJHS, sLJJCLLX, sJCLLX, sBJLY, sJSBLFS, sTZCLHQ, sJGCIDS, sJGBTJYS,
    /// sTBJCLID, sLBJCLID, sTJ, sLJ, sBJU003, sBJU018.
    /// </summary>
    public static void UpdateXLXSBJDMX_JGBBJ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID,
      Dictionary<string, string> dicParam, ref double fJGBBJ, ref double fJGBJJ, ref double fCLCB, ref double fBJDHQCLCB, ref double fCLZL, ref double fCJ,
      ref Dictionary<string, double> dicJZ, ref string sWGCPBZ, ref string sJGBZ)
    {
      throw new NotImplementedException();
    }

    /// <summary>更新修订标准ID for the lines listed under iVBJDXH in V_BJDXH; sXH is the caller's step marker</summary>
    public static void UpdateXDXLBZID(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sXHList, int iXH, int iVBJDXH, ref string sXH)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 重算报价单明细: the lines of sXHList when bByXHList, else those listed under iVBJDXH in V_BJDXH
    /// </summary>
    public static void UpdateBJDMX(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXSWS, string sBJJCLLX, string sLJJCLLX, string sCPBJMRXSWS,
      string sXHList, int iJSLX, bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption, bool bByXHList, int iVBJDXH)
    {
      throw new NotImplementedException();
    }

    /// <summary>重算报价单明细 for the lines of sXHList (no V_BJDXH set)</summary>
    public static void UpdateBJDMX(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXSWS, string sBJJCLLX, string sLJJCLLX, string sCPBJMRXSWS,
      string sXHList, int iJSLX, bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption, bool bByXHList)
    {
      UpdateBJDMX(dberp, SQL, sBJFLID, sBJDID, iXSWS, sBJJCLLX, sLJJCLLX, sCPBJMRXSWS, sXHList, iJSLX, bOption1, bOption2, bOption3, sOption, dtOption, bByXHList, 0);
    }

    #endregion

    #region 报价单行情 (材料、物料)

    /// <summary>插入报价单材料行情(XLXSBJDCLHQ)和物料行情(XLXSBJDWLHQ) from the price table sJGBID</summary>
    public static void InsertXLXSBJDCLHQ_WLHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, bool bHS, string sTBJCLID, string sLBJCLID,
      double fTJ, double fLJ, string sWHR, string sWHRID, string sJGBID)
    {
      throw new NotImplementedException();
    }

    /// <summary>插入报价单材料行情和物料行情, without a price table</summary>
    public static void InsertXLXSBJDCLHQ_WLHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, bool bHS, string sTBJCLID, string sLBJCLID,
      double fTJ, double fLJ, string sWHR, string sWHRID)
    {
      throw new NotImplementedException();
    }

    /// <summary>插入报价单材料行情和物料行情 from the price table's own market prices</summary>
    public static void InsertXLXSBJDCLHQ_WLHQ_WithJGBHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, string sWHR, string sWHRID, string sJGBID)
    {
      throw new NotImplementedException();
    }

    /// <summary>按铜价、铝价更新报价单的材料行情</summary>
    public static void UpdateBJDHQByTLJ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sTBJCLID, string sLBJCLID, double fTJ, double fLJ, bool bHS, string sWHRID, string sWHR)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
