using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;

namespace BraraRia.Records
{
  /// <summary>
  /// 报价单计算: the recalculations the quotation page runs after factor values, quantities or
  /// materials change. Parameters that every caller fills with a literal are named after the
  /// position they hold.
  /// </summary>
  public static class XLBJDCalcUtils
  {
    /// <summary>
    /// 因子值变更后重算报价单 (lines of sXHList, "" for all); on failure sErrMsg is not empty
    /// </summary>
    /// <remarks>
    /// The lines are reckoned by XLBJDUtils.UpdateBJDMX with the quotation's category (its rate
    /// types and decimals) and the page's decimals, the header's totals with them; the reckoned
    /// lines are stamped with the user as their maintainer.
    /// </remarks>
    public static void CalcAfterBJDYZZChange(TDatabase dberp, QueryBuilder SQL, string sBJDID, int iJSLX, string sXHList,
      bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption,
      string sBJU002, string sBJU003, string sUserId, string sUserName, ref string sErrMsg)
    {
      try
      {
        SQL.Clear();
        SQL.Add("select XLXSBJD_BJFLID from XLXSBJD where XLXSBJD_BJDID=:pBJDID");
        SQL.ParamByName("pBJDID").Value = sBJDID;
        DataTable head = dberp.OpenDataSet(SQL).Tables[0];
        string sBJFLID = head.Rows.Count > 0 ? head.Rows[0][0].ToString().Trim() : "";
        QuotationCategory category = XLBJDUtils.GetBJFLXX(sBJFLID);
        bool bByXHList = !(sXHList ?? "").Trim().Equals("");
        XLBJDUtils.UpdateBJDMX(dberp, SQL, sBJFLID, sBJDID, XLBJDInfo.DecimalPlaces, category.XLXSBJFL_BJJCLLX, category.XLXSBJFL_LJJCLLX,
          category.XLXSBJFL_CPBJMRXSWS, sXHList, iJSLX, bOption1, bOption2, bOption3, sOption, dtOption, bByXHList);
        SQL.Clear();
        SQL.Add("update XLXSBJDMX set XLXSBJDMX_WHR=:pWHR,XLXSBJDMX_WHRID=:pWHRID,XLXSBJDMX_WHSJ=:pWHSJ");
        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_BJSDBZ,'N')<>'Y'" + (bByXHList ? " and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", sXHList) : ""));
        SQL.ParamByName("pWHR").Value = sUserName;
        SQL.ParamByName("pWHRID").Value = sUserId;
        SQL.ParamByName("pWHSJ").Value = DateTime.Now;
        SQL.ParamByName("pBJDID").Value = sBJDID;
        dberp.ExecSQL(SQL);
      }
      catch (Exception ex)
      {
        sErrMsg = "重算报价单出错：" + ex.Message;
      }
    }

    /// <summary>
    /// 按报价数量校验因子值: the factor lists that need checking, under keys such as sTJYSList2,
    /// sTJYSList3, sTJYSList6; empty when nothing needs checking
    /// </summary>
    /// <remarks>
    /// The category's factors of the groups taken by quantity (XLXSTZYZ_TJYS 2, 3, 6, E, F, G, H,
    /// M) whose stored value on some line (XLXSBJDYZZ0) is not what the group gives for the line's
    /// quantity now, under "sTJYSList" + group as a comma list of factor IDs.
    /// </remarks>
    public static Dictionary<string, string> BJSLYZZCheck(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJFLID, string sBJU003)
    {
      Dictionary<string, List<string>> dicCheck = new Dictionary<string, List<string>>();
      SQL.Clear();
      SQL.Add("select XLXSTZYZ_YZID,XLXSTZYZ_TJYS from XLXSTZYZ where XLXSTZYZ_MXBH='BJD' and XLXSTZYZ_TJYS in ('2','3','6','E','F','G','H','M')");
      SQL.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
      SQL.Add(" order by XLXSTZYZ_YZID");
      SQL.ParamByName("pBJFLID").Value = sBJFLID;
      DataTable factors = dberp.OpenDataSet(SQL).Tables[0];
      if (factors.Rows.Count > 0)
      {
        DataRow head;
        DataTable lines = XLBJDUtils.GetBJDMXForYZZ(dberp, sBJDID, out head);
        foreach (DataRow line in lines.Rows)
        {
          double fSL = CMISproConvert.StrToFloat(line["XLXSBJDMX_BJSL"].ToString(), 0);
          Dictionary<string, Dictionary<string, double>> dicGroup = new Dictionary<string, Dictionary<string, double>>();
          foreach (DataRow factor in factors.Rows)
          {
            string sYZID = factor["XLXSTZYZ_YZID"].ToString().Trim(), sTJYS = factor["XLXSTZYZ_TJYS"].ToString().Trim();
            string sColumn = XLBJDUtils.YZZColumn(sYZID);
            if (sColumn == null) continue;
            if (!dicGroup.ContainsKey(sTJYS)) dicGroup[sTJYS] = XLBJDUtils.GetBJDYZZByTJYS(sTJYS, sYZID, sBJFLID, sBJU003, sBJDID, head, line, fSL);
            double fYZZ;
            if (!dicGroup[sTJYS].TryGetValue(sYZID, out fYZZ)) fYZZ = 0;
            if (Math.Abs(fYZZ - CMISproConvert.StrToFloat(line[sColumn].ToString(), 0)) < 0.000001) continue;
            if (!dicCheck.ContainsKey(sTJYS)) dicCheck[sTJYS] = new List<string>();
            if (!dicCheck[sTJYS].Contains(sYZID)) dicCheck[sTJYS].Add(sYZID);
          }
        }
      }
      return dicCheck.ToDictionary(g => "sTJYSList" + g.Key, g => string.Join(",", g.Value));
    }

    /// <summary>
    /// 校验并更新按报价数量取值的因子值: the factors BJSLYZZCheck finds take the values their
    /// groups give (AddXLXSBJDYZZ0) and the quotation is recalculated (CalcAfterBJDYZZChange);
    /// an error is thrown, for the caller's transaction to roll back.
    /// </summary>
    public static void Check_UpdBJSLYZZ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJFLID, string sBJU002, string sBJU003)
    {
      Dictionary<string, string> dicTJYSList = BJSLYZZCheck(dberp, SQL, sBJDID, sBJFLID, sBJU003);
      if (dicTJYSList.Count == 0) return;
      string sErrMsg = "";
      XLBJDUtils.AddXLXSBJDYZZ0(dberp, sBJDID, sBJFLID, sBJU003, dicTJYSList, false, "", 0, false, false, false, ref sErrMsg);
      if (sErrMsg.Equals(""))
      {
        CMISproSession session = CMISproSessionManager.GetCurrentSession();
        CalcAfterBJDYZZChange(dberp, SQL, sBJDID, 1, "", false, false, false, "", DateTime.MinValue, sBJU002, sBJU003, session.UserId, session.UserName, ref sErrMsg);
      }
      if (!sErrMsg.Equals("")) throw new Exception(sErrMsg);
    }

    /// <summary>
    /// 更新材料损耗 (sSHLX: "QTCLSH" other losses, "DTCLSH" conductor losses): the material lists
    /// (XLXSCLQD, WPID 'ZZZZ') of the quotation's products take as the cost a loss is reckoned on
    /// (XLXSCLQD_JGBWSCB without tax, _JGBHSCB with tax) the cost of their conductor materials
    /// (XLXSCLQDMX_DTBZ "Y") or of their other materials: usage times the price table's material
    /// price (XLXSJGBCLHQ).
    /// </summary>
    public static void UpdateCLSH(TDatabase dberp, QueryBuilder SQL, string sJGBID, string sBJDID, string sSHLX)
    {
      string sCost = "(select isnull(sum(isnull(XLXSCLQDMX_CLYL,0)*isnull(XLXSJGBCLHQ_{0},0)),0) from XLXSCLQDMX"
        + " left join XLXSJGBCLHQ on XLXSJGBCLHQ_JGBID=:pJGBID and XLXSJGBCLHQ_BJCLID=XLXSCLQDMX_BJCLID"
        + " where XLXSCLQDMX_CLQDID=XLXSCLQD_ID and isnull(XLXSCLQDMX_DTBZ,'N')" + (sSHLX.Equals("DTCLSH") ? "=" : "<>") + "'Y')";
      SQL.Clear();
      SQL.Add("update XLXSCLQD set XLXSCLQD_JGBWSCB=" + string.Format(sCost, "WSJG") + ",XLXSCLQD_JGBHSCB=" + string.Format(sCost, "HSJG"));
      SQL.Add(" where XLXSCLQD_WPID='ZZZZ' and exists(select 1 from XLXSBJDMX where XLXSBJDMX_BJDID=:pBJDID and XLXSBJDMX_XLXHID=XLXSCLQD_XLXHID");
      SQL.Add("   and XLXSBJDMX_XLGGID=XLXSCLQD_XLGGID and XLXSBJDMX_XLBZID=XLXSCLQD_XLBZID and XLXSBJDMX_DYDJID=XLXSCLQD_DYDJID)");
      SQL.ParamByName("pJGBID").Value = (sJGBID ?? "").Trim();
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
    }

    /// <summary>
    /// 计算报价单合计: the quotation's total amount (XLXSBJD_ZJE) is the sum of its lines' amounts
    /// (XLXSBJDMX_BJJE), and its total weight follows them (CalBJDTLZL).
    /// </summary>
    public static void UpdateBJDHJ(TDatabase dberp, QueryBuilder SQL, string sBJDID)
    {
      SQL.Clear();
      SQL.Add("update XLXSBJD set XLXSBJD_ZJE=(select isnull(sum(isnull(XLXSBJDMX_BJJE,0)),0) from XLXSBJDMX where XLXSBJDMX_BJDID=XLXSBJD_BJDID)");
      SQL.Add(" where XLXSBJD_BJDID=:pBJDID");
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
      CalBJDTLZL(dberp, SQL, sBJDID);
    }

    /// <summary>
    /// 计算报价单铜铝重量: the quotation's total weight (XLXSBJD_ZZL) is the sum over its lines of
    /// the material weight per quotation unit (XLXSBJDMX_CLZL) times the quantity.
    /// </summary>
    public static void CalBJDTLZL(TDatabase dberp, QueryBuilder SQL, string sBJDID)
    {
      SQL.Clear();
      SQL.Add("update XLXSBJD set XLXSBJD_ZZL=(select isnull(sum(isnull(XLXSBJDMX_CLZL,0)*isnull(XLXSBJDMX_BJSL,0)),0) from XLXSBJDMX where XLXSBJDMX_BJDID=XLXSBJD_BJDID)");
      SQL.Add(" where XLXSBJD_BJDID=:pBJDID");
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
    }
  }
}
