using System;
using System.Collections.Generic;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.Records
{
  /// <summary>
  /// 报价单计算: the recalculations the quotation page runs after factor values, quantities or
  /// materials change. The members land as NotImplementedException until the jobs that reach
  /// them (save and copy, quote menu) give them their work. Parameters that every caller fills
  /// with a literal are named after the position they hold.
  /// </summary>
  public static class XLBJDCalcUtils
  {
    /// <summary>
    /// 因子值变更后重算报价单 (lines of sXHList, "" for all); on failure sErrMsg is not empty
    /// </summary>
    public static void CalcAfterBJDYZZChange(TDatabase dberp, QueryBuilder SQL, string sBJDID, int iJSLX, string sXHList,
      bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption,
      string sBJU002, string sBJU003, string sUserId, string sUserName, ref string sErrMsg)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// 按报价数量校验因子值: the factor lists that need checking, under keys such as sTJYSList2,
    /// sTJYSList3, sTJYSList6; empty when nothing needs checking
    /// </summary>
    public static Dictionary<string, string> BJSLYZZCheck(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJFLID, string sBJU003)
    {
      throw new NotImplementedException();
    }

    /// <summary>校验并更新按报价数量取值的因子值</summary>
    public static void Check_UpdBJSLYZZ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJFLID, string sBJU002, string sBJU003)
    {
      throw new NotImplementedException();
    }

    /// <summary>更新材料损耗 (sSHLX: "QTCLSH" other losses, "DTCLSH" conductor losses)</summary>
    public static void UpdateCLSH(TDatabase dberp, QueryBuilder SQL, string sJGBID, string sBJDID, string sSHLX)
    {
      throw new NotImplementedException();
    }

    /// <summary>计算报价单铜铝重量</summary>
    public static void CalBJDTLZL(TDatabase dberp, QueryBuilder SQL, string sBJDID)
    {
      throw new NotImplementedException();
    }
  }
}
