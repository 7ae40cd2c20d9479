using System;
using System.Collections.Generic;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using System.Data;
using System.Linq;

namespace BraraRia.Records
{
  /// <summary>
  /// XLBJDUtils members that the quotation page calls and no other part declares. Parameters that every
  /// caller fills with a literal (false, "", 0, DateTime.MinValue) are named after the position
  /// they hold, not after a meaning the callers show.
  /// </summary>
  public partial class XLBJDUtils
  {
    #region 报价分类所用因子ID

    /// <summary>
    /// 根据报价分类ID获取该分类所用的运费因子 ("因子ID|因子名称"; "|" when the category uses none)
    /// </summary>
    public static string GetBJFLSYYFYZID(string sBJFLID)
    {
      return GetBJFLSYYZ(sBJFLID, "XLXSBJFL_YFYZID");
    }

    /// <summary>
    /// 根据报价分类ID获取该分类所用的标准评分因子 ("因子ID|因子名称"; "|" when the category uses none)
    /// </summary>
    public static string GetBJFLSYBZPFYZID(string sBJFLID)
    {
      return GetBJFLSYYZ(sBJFLID, "XLXSBJFL_BZPFYZID");
    }

    /// <summary>
    /// 根据报价分类ID获取该分类所用的产品(CPWJ)评分因子 ("因子ID|因子名称"; "|" when the category uses none)
    /// </summary>
    public static string GetBJFLSYCPWJPFYZID(string sBJFLID)
    {
      return GetBJFLSYYZ(sBJFLID, "XLXSBJFL_CPWJPFYZID");
    }

    /// <summary>The factor that the category's column sYZIDField names, as "因子ID|因子名称"; "|" when none.</summary>
    private static string GetBJFLSYYZ(string sBJFLID, string sYZIDField)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSTZYZ_YZID,XLXSTZYZ_YZMC from XLXSBJFL,XLXSTZYZ");
      sql.Add(" where XLXSBJFL_BJFLID=:pBJFLID and XLXSTZYZ_YZID=" + sYZIDField + " and XLXSTZYZ_MXBH='BJD'");
      sql.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      if (table.Rows.Count == 0) return "|";
      return table.Rows[0]["XLXSTZYZ_YZID"].ToString().Trim() + "|" + table.Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim();
    }

    /// <summary>
    /// 根据报价分类ID获取报价单因子列表: keys BJDYZ, TJYSList, YZWPIDList, ReadOnlyYZ, ZDWPIDList,
    /// PFYZ, BZPFYZ, BTYZ, XSJEYZ, FSYZ (every key present, "" when empty)
    /// </summary>
    /// <remarks>
    /// From the category's factors (XLXSBJFLYZ with XLXSTZYZ), in factor order: BJDYZ every factor
    /// as "因子ID|因子名称"; TJYSList the groups (XLXSTZYZ_TJYS, "空" for none) wrapped in commas,
    /// ",空,3,"; YZWPIDList "因子ID|step;step" for a factor shown only at the steps of its
    /// XLXSTZYZ_WPIDLIST, ZDWPIDList the same for the steps of XLXSBJFLYZ_ZDWPIDLIST at which it is
    /// read-only; ReadOnlyYZ the factors read-only at every step (XLXSBJFLYZ_ZDBZ); PFYZ the scoring
    /// factors (adjusted by module 100860080); BZPFYZ the category's standard scoring factor;
    /// BTYZ, XSJEYZ and FSYZ those the category flags (XLXSBJFLYZ_BTBZ, _XSJEBZ, _FSBZ).
    /// </remarks>
    public static Dictionary<string, string> GetBJDYZ(string sBJFLID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSTZYZ_YZID,XLXSTZYZ_YZMC,XLXSTZYZ_TJYS,XLXSTZYZ_WPIDLIST,XLXSTZYZ_TJMDID,");
      sql.Add("       XLXSBJFLYZ_ZDBZ,XLXSBJFLYZ_ZDWPIDLIST,XLXSBJFLYZ_BTBZ,XLXSBJFLYZ_XSJEBZ,XLXSBJFLYZ_FSBZ");
      sql.Add("  from XLXSBJFLYZ,XLXSTZYZ");
      sql.Add(" where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSTZYZ_YZID=XLXSBJFLYZ_YZID and XLXSTZYZ_MXBH='BJD'");
      sql.Add(" order by XLXSTZYZ_YZID");
      sql.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];

      Dictionary<string, List<string>> lists = new Dictionary<string, List<string>>();
      foreach (string key in new[] { "BJDYZ", "TJYSList", "YZWPIDList", "ReadOnlyYZ", "ZDWPIDList", "PFYZ", "BTYZ", "XSJEYZ", "FSYZ" })
        lists.Add(key, new List<string>());
      foreach (DataRow dr in table.Rows)
      {
        string sYZ = dr["XLXSTZYZ_YZID"].ToString().Trim() + "|" + dr["XLXSTZYZ_YZMC"].ToString().Trim();
        string sYZID = dr["XLXSTZYZ_YZID"].ToString().Trim();
        string sTJYS = dr["XLXSTZYZ_TJYS"].ToString().Trim().Equals("") ? "空" : dr["XLXSTZYZ_TJYS"].ToString().Trim();
        lists["BJDYZ"].Add(sYZ);
        if (!lists["TJYSList"].Contains(sTJYS)) lists["TJYSList"].Add(sTJYS);
        if (!dr["XLXSTZYZ_WPIDLIST"].ToString().Trim().Equals(""))
          lists["YZWPIDList"].Add(sYZID + "|" + dr["XLXSTZYZ_WPIDLIST"].ToString().Trim().Replace(",", ";"));
        if (!dr["XLXSBJFLYZ_ZDWPIDLIST"].ToString().Trim().Equals(""))
          lists["ZDWPIDList"].Add(sYZID + "|" + dr["XLXSBJFLYZ_ZDWPIDLIST"].ToString().Trim().Replace(",", ";"));
        if (dr["XLXSBJFLYZ_ZDBZ"].ToString().Trim().Equals("Y")) lists["ReadOnlyYZ"].Add(sYZ);
        if (dr["XLXSTZYZ_TJMDID"].ToString().Trim().Equals("100860080")) lists["PFYZ"].Add(sYZ);
        if (dr["XLXSBJFLYZ_BTBZ"].ToString().Trim().Equals("Y")) lists["BTYZ"].Add(sYZ);
        if (dr["XLXSBJFLYZ_XSJEBZ"].ToString().Trim().Equals("Y")) lists["XSJEYZ"].Add(sYZ);
        if (dr["XLXSBJFLYZ_FSBZ"].ToString().Trim().Equals("Y")) lists["FSYZ"].Add(sYZ);
      }
      Dictionary<string, string> dicBJDYZ = lists.ToDictionary(l => l.Key, l => string.Join(",", l.Value));
      if (!dicBJDYZ["TJYSList"].Equals("")) dicBJDYZ["TJYSList"] = "," + dicBJDYZ["TJYSList"] + ",";
      dicBJDYZ.Add("BZPFYZ", GetBJFLSYBZPFYZID(sBJFLID));
      return dicBJDYZ;
    }

    #endregion

    #region 报价单因子值

    /// <summary>
    /// 按调整因子列表(dicTJYSList: "sTJYSList…" -> 因子ID)重写报价单的因子值(XLXSBJDYZZ0)；出错时 sErrMsg 非空
    /// </summary>
    /// <remarks>
    /// Each key names a factor group after "sTJYSList" (空 or 0, 1..9, A..M, PFBZ, PFCPWJ, YF), its
    /// value the factor IDs (comma list, "ID|name" allowed; for PFBZ, PFCPWJ and YF the factor ID
    /// is also the scheme). For every line (those of sXHList when bByXHList) each listed factor
    /// BJnn gets, in XLXSBJDYZZ0_YZZnn, the value its group gives for the line as the page gives
    /// it to new lines, 0 when the group gives none. A non-zero fBJSL stands for the lines'
    /// quantities. The line's factor row is added when missing.
    /// </remarks>
    public static void AddXLXSBJDYZZ0(TDatabase dberp, string sBJDID, string sBJFLID, string sBJU003, Dictionary<string, string> dicTJYSList,
      bool bByXHList, string sXHList, double fBJSL, bool bOption1, bool bOption2, bool bOption3, ref string sErrMsg)
    {
      try
      {
        QueryBuilder sql = new QueryBuilder(dberp);
        DataRow head;
        DataTable lines = GetBJDMXForYZZ(dberp, sBJDID, out head);
        string sXHs = "," + (sXHList ?? "").Replace(" ", "") + ",";
        foreach (DataRow line in lines.Rows)
        {
          string sXH = line["XLXSBJDMX_XH"].ToString().Trim();
          if (bByXHList && !sXHs.Contains("," + sXH + ",")) continue;
          double fSL = fBJSL != 0 ? fBJSL : CMISproConvert.StrToFloat(line["XLXSBJDMX_BJSL"].ToString(), 0);
          Dictionary<string, double> dicYZZ = new Dictionary<string, double>();
          foreach (KeyValuePair<string, string> item in dicTJYSList)
          {
            string sTJYS = item.Key.StartsWith("sTJYSList") ? item.Key.Substring("sTJYSList".Length) : item.Key;
            foreach (string sYZ in (item.Value ?? "").Split(','))
            {
              string sYZID = sYZ.Split('|')[0].Trim();
              if (YZZColumn(sYZID) == null) continue;
              double fYZZ;
              dicYZZ[sYZID] = GetBJDYZZByTJYS(sTJYS, sYZID, sBJFLID, sBJU003, sBJDID, head, line, fSL).TryGetValue(sYZID, out fYZZ) ? fYZZ : 0;
            }
          }
          SaveXLXSBJDYZZ0(dberp, sql, sBJDID, CMISproConvert.StrToInt(sXH), dicYZZ);
        }
      }
      catch (Exception ex)
      {
        sErrMsg = "更新因子值出错：" + ex.Message;
      }
    }

    /// <summary>
    /// A quotation's lines with their factor values (XLXSBJDYZZ0_YZZ01..20) and, in head, its
    /// header row as GetBJDYZZByTJYS reads it; no lines when the quotation does not exist.
    /// </summary>
    internal static DataTable GetBJDMXForYZZ(TDatabase dberp, string sBJDID, out DataRow head)
    {
      QueryBuilder sql = new QueryBuilder(dberp);
      sql.Add("select XLXSBJD_PJLX,XLXSBJD_FKQXNR,XLXSBJD_SYDWID,XLXSBJD_XSQYID,XLXSBJD_XZQHID,isnull(XLXSBJD_TJ,0) as XLXSBJD_TJ,isnull(XLXSBJD_LJ,0) as XLXSBJD_LJ");
      sql.Add("  from XLXSBJD where XLXSBJD_BJDID=:pBJDID");
      sql.ParamByName("pBJDID").Value = sBJDID;
      DataTable table = dberp.OpenDataSet(sql).Tables[0];
      head = table.Rows.Count > 0 ? table.Rows[0] : null;
      sql.Clear();
      sql.Add("select XLXSBJDMX_XH,XLXSBJDMX_XLXHID,XLXSBJDMX_XLGGID,XLXSBJDMX_XLBZID,XLXSBJDMX_DYDJID,XLXSBJDMX_XLYSID,XLXSBJDMX_JLDW,");
      sql.Add("       isnull(XLXSBJDMX_BJSL,0) as XLXSBJDMX_BJSL,XLXSBJDMX_WGCPBZ");
      for (int i = 1; i <= 20; i++) sql.Add(string.Format("      ,isnull(XLXSBJDYZZ0_YZZ{0},0) as XLXSBJDYZZ0_YZZ{0}", i.ToString().PadLeft(2, '0')));
      sql.Add("  from XLXSBJDMX left join XLXSBJDYZZ0 on XLXSBJDYZZ0_BJDID=XLXSBJDMX_BJDID and XLXSBJDYZZ0_XH=XLXSBJDMX_XH");
      sql.Add(" where XLXSBJDMX_BJDID=:pBJDID and exists(select 1 from XLXSBJD where XLXSBJD_BJDID=:pBJDID) order by XLXSBJDMX_XH");
      sql.ParamByName("pBJDID").Value = sBJDID;
      return dberp.OpenDataSet(sql).Tables[0];
    }

    /// <summary>The XLXSBJDYZZ0 column of a quotation factor: BJnn -> XLXSBJDYZZ0_YZZnn (01..20); null for another ID.</summary>
    internal static string YZZColumn(string sYZID)
    {
      int n;
      if (sYZID.Length == 4 && sYZID.StartsWith("BJ") && int.TryParse(sYZID.Substring(2), out n) && n >= 1 && n <= 20)
        return "XLXSBJDYZZ0_YZZ" + sYZID.Substring(2);
      return null;
    }

    /// <summary>
    /// The values a factor group (XLXSTZYZ_TJYS; PFBZ, PFCPWJ, YF with the factor as scheme) gives
    /// for a quotation line, with the arguments the page passes for a new line; head is the
    /// quotation's row (PJLX, FKQXNR, SYDWID, XSQYID, XZQHID, TJ, LJ). Like the page, groups 2, 3, 6,
    /// E, F, G, H, K, L and M give nothing for a zero quantity.
    /// </summary>
    internal static Dictionary<string, double> GetBJDYZZByTJYS(string sTJYS, string sYZID, string sBJFLID, string sBJU003, string sBJDID, DataRow head, DataRow line, double fSL)
    {
      string XH = line["XLXSBJDMX_XLXHID"].ToString().Trim(), GG = line["XLXSBJDMX_XLGGID"].ToString().Trim();
      string BZ = line["XLXSBJDMX_XLBZID"].ToString().Trim(), DY = line["XLXSBJDMX_DYDJID"].ToString().Trim();
      string YS = line["XLXSBJDMX_XLYSID"].ToString().Trim(), JLDW = line["XLXSBJDMX_JLDW"].ToString().Trim();
      if (fSL == 0 && new[] { "2", "3", "6", "E", "F", "G", "H", "K", "L", "M" }.Contains(sTJYS)) return new Dictionary<string, double>();
      Dictionary<string, string> xxjg = new[] { "7", "C", "E", "F", "G", "H" }.Contains(sTJYS) ? GetXXJGIDByXLGGID(GG, XH) : null;
      double fZXJM = xxjg == null ? 0 : CMISproConvert.StrToFloat(xxjg["ZXJM"]);
      switch (sTJYS)
      {
        case "": case "空": case "0": return GetBJDYZZ0(sBJFLID, line["XLXSBJDMX_WGCPBZ"].ToString().Trim().Equals("Y"), false, JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "1": return GetBJDYZZ1(sBJFLID, head["XLXSBJD_PJLX"].ToString().Trim(), JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "2": return GetBJDYZZ2(sBJFLID, DY, fSL, XH, JLDW, sBJU003, GG, BZ, sBJDID);
        case "3": return GetBJDYZZ3(sBJFLID, fSL, XH, GG, BZ, DY, JLDW, sBJU003, sBJDID);
        case "4": return GetBJDYZZ4(sBJFLID, XH, JLDW, sBJU003, GG, BZ, DY, sBJDID);
        case "5": return GetBJDYZZ5(sBJFLID, head["XLXSBJD_XSQYID"].ToString().Trim(), XH, BZ, DY, CMISproConvert.StrToFloat(GetZXJMByXLGGID(GG, XH)), JLDW, sBJU003, GG, sBJDID);
        case "6": return GetBJDYZZ6(sBJFLID, fSL, JLDW, sBJU003, sBJDID);
        case "7": return GetBJDYZZ7(sBJFLID, XH, DY, xxjg["XXJGID"], fZXJM, JLDW, sBJU003, GG, BZ, sBJDID);
        case "8": return GetBJDYZZ8(sBJFLID, head["XLXSBJD_FKQXNR"].ToString().Trim(), JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "9": return GetBJDYZZ9(sBJFLID, XH, DY, JLDW, sBJU003, GG, BZ, sBJDID);
        case "A": return GetBJDYZZA(sBJFLID, XH, GG, BZ, DY, JLDW, sBJU003, sBJDID);
        case "B": return GetBJDYZZB(sBJFLID, head["XLXSBJD_SYDWID"].ToString().Trim(), JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "C": return GetBJDYZZC(sBJDID, sBJFLID, XH, DY, fZXJM, JLDW, sBJU003, GG, BZ);
        case "D": return GetBJDYZZD(sBJFLID, YS, JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "E": return GetBJDYZZE(sBJFLID, XH, DY, fZXJM, fSL, JLDW, sBJU003, GG, BZ, sBJDID);
        case "F": return GetBJDYZZF(sBJFLID, XH, DY, xxjg["XXJGID"], fSL, JLDW, sBJU003, sBJDID);
        case "G": return GetBJDYZZG(sBJFLID, XH, DY, xxjg["XXJGID"], fZXJM, fSL, JLDW, sBJU003, sBJDID);
        case "H": return GetBJDYZZH(sBJFLID, XH, DY, YS, fZXJM, fSL, JLDW, sBJU003, sBJDID);
        case "K": return GetBJDYZZK(sBJFLID, fSL, JLDW, sBJU003, XH, GG, BZ, DY, sBJDID);
        case "L": return GetBJDYZZL(sBJFLID, BZ, fSL, JLDW, sBJU003, XH, GG, DY, sBJDID);
        case "M": return GetBJDYZZM(sBJFLID, XH, DY, fSL, JLDW, sBJU003, GG, BZ, sBJDID);
        case "PFBZ": return GetBJDBZPFYZZ(sYZID, XH, GG, BZ, DY, JLDW, sBJU003, sBJDID);
        case "PFCPWJ": return GetBJDCPWJPFYZZ(sYZID, XH, GG, BZ, DY, JLDW, sBJU003, sBJDID, fSL);
        case "YF": return GetYFYZZ(sYZID, head["XLXSBJD_XZQHID"].ToString().Trim(), XH, CMISproConvert.StrToFloat(head["XLXSBJD_TJ"].ToString()), CMISproConvert.StrToFloat(head["XLXSBJD_LJ"].ToString()));
        default: return new Dictionary<string, double>();
      }
    }

    /// <summary>
    /// 为报价单的一行明细(iXH)插入因子值(XLXSBJDYZZ0): every factor BJnn of the category takes the
    /// value its group gives for the line the arguments describe, as AddXLXSBJDYZZ0 reckons it (the
    /// category's standard and product scoring and freight factors by groups PFBZ, PFCPWJ and YF,
    /// the others by XLXSTZYZ_TJYS); the region and the copper and aluminium prices come from the
    /// quotation's header. The line's factor row is added when missing.
    /// </summary>
    public static void InsertXLXSBJDYZZ0(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXH, double fBJSL,
      string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sXSQYID, string sPJLX,
      string sFKQXNR, string sSYDWID, string sJLDW, string sBJU003, string sWGCPBZ, string sXLYSID)
    {
      DataRow head;
      GetBJDMXForYZZ(dberp, sBJDID, out head);
      DataTable table = new DataTable();
      foreach (string column in new[] { "XLXSBJD_PJLX", "XLXSBJD_FKQXNR", "XLXSBJD_SYDWID", "XLXSBJD_XSQYID", "XLXSBJD_XZQHID", "XLXSBJD_TJ", "XLXSBJD_LJ",
        "XLXSBJDMX_XLXHID", "XLXSBJDMX_XLGGID", "XLXSBJDMX_XLBZID", "XLXSBJDMX_DYDJID", "XLXSBJDMX_XLYSID", "XLXSBJDMX_JLDW", "XLXSBJDMX_WGCPBZ" })
        table.Columns.Add(column);
      // one row serves as both the header and the line
      DataRow line = table.Rows.Add(sPJLX, sFKQXNR, sSYDWID, sXSQYID, head == null ? "" : head["XLXSBJD_XZQHID"], head == null ? 0 : head["XLXSBJD_TJ"],
        head == null ? 0 : head["XLXSBJD_LJ"], sXLXHID, sXLGGID, sXLBZID, sDYDJID, sXLYSID, sJLDW, sWGCPBZ);
      string sPFBZ = GetBJFLSYBZPFYZID(sBJFLID).Split('|')[0], sPFCPWJ = GetBJFLSYCPWJPFYZID(sBJFLID).Split('|')[0], sYF = GetBJFLSYYFYZID(sBJFLID).Split('|')[0];
      SQL.Clear();
      SQL.Add("select XLXSTZYZ_YZID,XLXSTZYZ_TJYS from XLXSTZYZ where XLXSTZYZ_MXBH='BJD'");
      SQL.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID) order by XLXSTZYZ_YZID");
      SQL.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
      Dictionary<string, Dictionary<string, double>> groups = new Dictionary<string, Dictionary<string, double>>();
      Dictionary<string, double> dicYZZ = new Dictionary<string, double>();
      foreach (DataRow factor in dberp.OpenDataSet(SQL).Tables[0].Rows)
      {
        string sYZID = factor["XLXSTZYZ_YZID"].ToString().Trim();
        if (YZZColumn(sYZID) == null) continue;
        string sTJYS = sYZID.Equals(sPFBZ) ? "PFBZ" : sYZID.Equals(sPFCPWJ) ? "PFCPWJ" : sYZID.Equals(sYF) ? "YF" : factor["XLXSTZYZ_TJYS"].ToString().Trim();
        string sKey = sTJYS.StartsWith("PF") || sTJYS.Equals("YF") ? sTJYS + sYZID : sTJYS;
        if (!groups.ContainsKey(sKey)) groups[sKey] = GetBJDYZZByTJYS(sTJYS, sYZID, sBJFLID, sBJU003, sBJDID, line, line, fBJSL);
        double fYZZ;
        dicYZZ[sYZID] = groups[sKey].TryGetValue(sYZID, out fYZZ) ? fYZZ : 0;
      }
      SaveXLXSBJDYZZ0(dberp, SQL, sBJDID, iXH, dicYZZ);
    }

    /// <summary>Stores a line's factor values (BJnn -> value) in XLXSBJDYZZ0, adding the line's row when missing; none: nothing.</summary>
    public static void SaveXLXSBJDYZZ0(TDatabase dberp, QueryBuilder sql, string sBJDID, int iXH, Dictionary<string, double> dicYZZ)
    {
      if (dicYZZ.Count == 0) return;
      sql.Clear();
      sql.Add("insert into XLXSBJDYZZ0(XLXSBJDYZZ0_BJDID,XLXSBJDYZZ0_XH) select :pBJDID,:pXH");
      sql.Add(" where not exists(select 1 from XLXSBJDYZZ0 where XLXSBJDYZZ0_BJDID=:pBJDID and XLXSBJDYZZ0_XH=:pXH)");
      sql.ParamByName("pBJDID").Value = sBJDID;
      sql.ParamByName("pXH").Value = iXH;
      dberp.ExecSQL(sql);
      sql.Clear();
      sql.Add("update XLXSBJDYZZ0 set " + string.Join(",", dicYZZ.Keys.Select(k => YZZColumn(k) + "=:p" + k)));
      sql.Add(" where XLXSBJDYZZ0_BJDID=:pBJDID and XLXSBJDYZZ0_XH=:pXH");
      foreach (KeyValuePair<string, double> yzz in dicYZZ) sql.ParamByName("p" + yzz.Key).Value = yzz.Value;
      sql.ParamByName("pBJDID").Value = sBJDID;
      sql.ParamByName("pXH").Value = iXH;
      dberp.ExecSQL(sql);
    }

    /// <summary>3：标准产品_优惠控制</summary>
    public static Dictionary<string, double> GetBJDYZZ3(string sBJFLID, double fBJSL, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ3", sBJFLID, "3", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "BJSL", fBJSL);
    }

    /// <summary>4：折扣及优惠控制</summary>
    public static Dictionary<string, double> GetBJDYZZ4(string sBJFLID, string sXLXHID, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ4", sBJFLID, "4", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID);
    }

    /// <summary>5：标准产品_通知单折扣</summary>
    public static Dictionary<string, double> GetBJDYZZ5(string sBJFLID, string sXSQYID, string sXLXHID, string sXLBZID, string sDYDJID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ5", sBJFLID, "5", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XSQYID", sXSQYID, "XLXHID", sXLXHID, "ZXJM", fZXJM);
    }

    /// <summary>6：标准产品_其他备件小计</summary>
    public static Dictionary<string, double> GetBJDYZZ6(string sBJFLID, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ6", sBJFLID, "6", "", sBJDJLDW, sBJU003, "", "", "", "", sBJDID, "BJSL", fBJSL);
    }

    /// <summary>7：标准产品_估计毛利率</summary>
    public static Dictionary<string, double> GetBJDYZZ7(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ7", sBJFLID, "7", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XXJGID", sXXJGID, "ZXJM", fZXJM);
    }

    /// <summary>8：标准产品_反馈区选内容 (by the payment terms sFKQXNR)</summary>
    public static Dictionary<string, double> GetBJDYZZ8(string sBJFLID, string sFKQXNR, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ8", sBJFLID, "8", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "FKQXNR", sFKQXNR);
    }

    /// <summary>9：标准产品_估计成本系数</summary>
    public static Dictionary<string, double> GetBJDYZZ9(string sBJFLID, string sXLXHID, string sDYDJID, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZ9", sBJFLID, "9", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "DY", sDYDJID);
    }

    /// <summary>A：标准备件_价格系数</summary>
    public static Dictionary<string, double> GetBJDYZZA(string sBJFLID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZA", sBJFLID, "A", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "XLGGID", sXLGGID);
    }

    /// <summary>B：标准配置件_价格 (by the sales unit sSYDWID)</summary>
    public static Dictionary<string, double> GetBJDYZZB(string sBJFLID, string sSYDWID, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZB", sBJFLID, "B", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "SYDWID", sSYDWID);
    }

    /// <summary>C：标准产品_分摊价 (the quotation ID comes first here)</summary>
    public static Dictionary<string, double> GetBJDYZZC(string sBJDID, string sBJFLID, string sXLXHID, string sDYDJID, double fZXJM, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID)
    {
      return GetGroupYZZ("XLXSBJDYZZC", sBJFLID, "C", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "ZXJM", fZXJM);
    }

    /// <summary>D：标准产品_成本 (by the colour sXLYSID)</summary>
    public static Dictionary<string, double> GetBJDYZZD(string sBJFLID, string sXLYSID, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZD", sBJFLID, "D", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLYSID", sXLYSID);
    }

    /// <summary>E：标准产品_折现毛利</summary>
    public static Dictionary<string, double> GetBJDYZZE(string sBJFLID, string sXLXHID, string sDYDJID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZE", sBJFLID, "E", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "ZXJM", fZXJM, "BJSL", fBJSL);
    }

    /// <summary>F：标准产品_配置毛利率</summary>
    public static Dictionary<string, double> GetBJDYZZF(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZF", sBJFLID, "F", "", sBJDJLDW, sBJU003, sXLXHID, "", "", sDYDJID, sBJDID, "XXJGID", sXXJGID, "BJSL", fBJSL);
    }

    /// <summary>G：标准产品_安调比</summary>
    public static Dictionary<string, double> GetBJDYZZG(string sBJFLID, string sXLXHID, string sDYDJID, string sXXJGID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZG", sBJFLID, "G", "", sBJDJLDW, sBJU003, sXLXHID, "", "", sDYDJID, sBJDID, "XXJGID", sXXJGID, "ZXJM", fZXJM, "BJSL", fBJSL);
    }

    /// <summary>H：标准产品_反向折现标杆</summary>
    public static Dictionary<string, double> GetBJDYZZH(string sBJFLID, string sXLXHID, string sDYDJID, string sXLYSID, double fZXJM, double fBJSL, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZH", sBJFLID, "H", "", sBJDJLDW, sBJU003, sXLXHID, "", "", sDYDJID, sBJDID, "XLXHID", sXLXHID, "XLYSID", sXLYSID, "ZXJM", fZXJM);
    }

    /// <summary>K：标准产品_成本系数</summary>
    public static Dictionary<string, double> GetBJDYZZK(string sBJFLID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZK", sBJFLID, "K", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "BJSL", fBJSL);
    }

    /// <summary>L：标准产品_特殊服务费</summary>
    public static Dictionary<string, double> GetBJDYZZL(string sBJFLID, string sXLBZID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sDYDJID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZL", sBJFLID, "L", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLBZID", sXLBZID, "BJSL", fBJSL);
    }

    /// <summary>M</summary>
    public static Dictionary<string, double> GetBJDYZZM(string sBJFLID, string sXLXHID, string sDYDJID, double fBJSL, string sBJDJLDW, string sBJU003, string sXLGGID, string sXLBZID, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDYZZM", sBJFLID, "M", "", sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "DY", sDYDJID, "BJSL", fBJSL);
    }

    /// <summary>B：标准备件_评分值 (by the standard scoring scheme sBZPFFAID)</summary>
    public static Dictionary<string, double> GetBJDBZPFYZZ(string sBZPFFAID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID)
    {
      return GetGroupYZZ("XLXSBJDBZPFYZZ", "", "", sBZPFFAID, sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "XLBZID", sXLBZID);
    }

    /// <summary>C：标准产品_其他备件评分值 (by the product scoring scheme sPFFAID)</summary>
    public static Dictionary<string, double> GetBJDCPWJPFYZZ(string sPFFAID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDJLDW, string sBJU003, string sBJDID, double fBJSL)
    {
      return GetGroupYZZ("XLXSBJDCPWJPFYZZ", "", "", sPFFAID, sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID, sBJDID, "XLXHID", sXLXHID, "BJSL", fBJSL);
    }

    /// <summary>
    /// Reads a factor group's table sTable (its rows: _JGBID, _YZID, _YZZ and the conditions) for
    /// the category's factors (sBJFLID; the group sTJYS gives every one of them 0 first) or, with
    /// sYZID, for that one factor. conds are pairs (condition, value): a text value matches the
    /// column of that name or a blank one, the more specific row first; a number falls in the tier
    /// [_&lt;name&gt;XX, _&lt;name&gt;SX) (upper bound 0: none); "DY" puts the voltage grade's
    /// voltage in the tier [_DYXX, _DYSX) as GetBJDYZZ2 does. Each factor takes its first row; a
    /// JJ factor is converted like GetBJDYZZ0's.
    /// </summary>
    private static Dictionary<string, double> GetGroupYZZ(string sTable, string sBJFLID, string sTJYS, string sYZID, string sBJDJLDW, string sBJU003,
      string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sBJDID, params object[] conds)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select " + sTable + "_YZZ as YZZ," + sTable + "_YZID as YZID,XLXSTZYZ_JJFS from " + sTable + ",XLXSTZYZ");
      sql.Add(" where XLXSTZYZ_JGBID=" + sTable + "_JGBID and XLXSTZYZ_YZID=" + sTable + "_YZID and XLXSTZYZ_MXBH='BJD'");
      if (sYZID.Equals(""))
      {
        sql.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID)");
        sql.ParamByName("pBJFLID").Value = sBJFLID.Trim();
      }
      else
      {
        sql.Add("   and XLXSTZYZ_YZID=:pYZID");
        sql.ParamByName("pYZID").Value = sYZID.Trim();
      }
      string sOrder = "0";
      for (int i = 0; i + 1 < conds.Length; i += 2)
      {
        string sCol = sTable + "_" + conds[i], sPar = "p" + conds[i];
        if (conds[i].Equals("DY"))
        {
          string sDY = "(select (case when XLDYDJB_XXLXDY>XLDYDJB_XXXXDY then XLDYDJB_XXLXDY else XLDYDJB_XXXXDY end)*(case XLDYDJB_DYJLDW when 'V' then 1 else 1000 end)"
            + " from XLDYDJB where XLDYDJB_DYDJID=:pDY)";
          sql.Add("   and " + sCol + "XX<=" + sDY + " and (" + sCol + "SX=0 or " + sCol + "SX>" + sDY + ")");
          sql.ParamByName(sPar).Value = ((string)conds[i + 1] ?? "").Trim();
        }
        else if (conds[i + 1] is double)
        {
          sql.Add("   and " + sCol + "XX<=:" + sPar + " and (" + sCol + "SX=0 or " + sCol + "SX>:" + sPar + ")");
          sql.ParamByName(sPar).Value = conds[i + 1];
        }
        else
        {
          sql.Add("   and (" + sCol + "=:" + sPar + " or isnull(" + sCol + ",' ')=' ')");
          sql.ParamByName(sPar).Value = ((string)conds[i + 1] ?? "").Trim();
          sOrder += "+case when isnull(" + sCol + ",' ')=' ' then 1 else 0 end";
        }
      }
      sql.Add(" order by " + sTable + "_YZID," + sOrder);
      DataSet myData = DBERP.OpenDataSet(sql);

      Dictionary<string, double> dicBJDYZZ = sYZID.Equals("") ? InitdicYZZ(sBJFLID, sTJYS) : new Dictionary<string, double> { { sYZID.Trim(), 0 } };
      CMISproSession mis = CMISproSessionManager.GetCurrentSession();
      double ratio = string.IsNullOrEmpty(mis.GetOption(100860000, "BJU055")) ? 0 : double.Parse(mis.GetOption(100860000, "BJU055")) / 100;
      bool vHS = GetBJDHSBZ(sBJDID);
      List<string> done = new List<string>();
      foreach (DataRow dr in myData.Tables[0].Rows)
      {
        string sID = dr["YZID"].ToString().Trim();
        if (done.Contains(sID)) continue;
        done.Add(sID);
        double dBJDYZZ = CMISproConvert.StrToFloat(dr["YZZ"].ToString());
        if (dr["XLXSTZYZ_JJFS"].ToString().Trim() == "JJ")
        {
          dBJDYZZ = dBJDYZZ * GetHSBL(sBJDJLDW, sBJU003, sXLXHID, sXLGGID, sXLBZID, sDYDJID);
          if (!vHS && ratio != 0.0) dBJDYZZ = dBJDYZZ / NumberUtils.RoundX(1 + ratio, 6);
        }
        dicBJDYZZ[sID] = dBJDYZZ;
      }
      return dicBJDYZZ;
    }

    /// <summary>
    /// D：差旅/运费因子 by the freight scheme, the region (行政区划) and the copper and aluminium
    /// prices: the value of factor sYFFAID (XLXSBJDYFYZZ) for the region and the model, a row of
    /// the exact region and model before one that leaves them blank; 0 when none. The prices do
    /// not enter the value.
    /// </summary>
    public static Dictionary<string, double> GetYFYZZ(string sYFFAID, string sXZQHID, string sXLXHID, double fTJ, double fLJ)
    {
      return GetGroupYZZ("XLXSBJDYFYZZ", "", "", sYFFAID, "", "", sXLXHID, "", "", "", "", "XZQHID", sXZQHID, "XLXHID", sXLXHID);
    }

    /// <summary>报价单是否含税 (XLXSBJD_JZBJHS "Y"); a quotation not saved yet has the header's default, tax included</summary>
    public static bool GetBJDHSBZ(string sBJDID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJD_JZBJHS from XLXSBJD where XLXSBJD_BJDID=:pBJDID");
      sql.ParamByName("pBJDID").Value = (sBJDID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      return table.Rows.Count == 0 || table.Rows[0][0].ToString().Trim().Equals("Y");
    }

    /// <summary>
    /// 计量单位的换算比例, by the quotation unit and the calculation unit option BJU003: a factor
    /// given per BJU003 unit is worth this many times as much per quotation unit, e.g. 100 from
    /// 米 to 百米, 0.001 from 千米 to 米. 1 when either unit is not a length.
    /// </summary>
    public static double GetHSBL(string sBJDJLDW, string sBJU003, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID)
    {
      double fBJDDW = GetLenM(GetsJSDW(sBJDJLDW, sBJU003)), fJSDW = GetLenM(GetsJSDW(sBJU003, ""));
      return fBJDDW > 0 && fJSDW > 0 ? fBJDDW / fJSDW : 1;
    }

    /// <summary>Metres in a unit of GetsJSDW ("M", "Km" or a key of GetLenJLDWTD); 0 for any other unit.</summary>
    private static double GetLenM(string sJSDW)
    {
      if (sJSDW.Equals("M")) return 1;
      if (sJSDW.Equals("Km")) return 1000;
      return GetLenJLDWTD().ContainsKey(sJSDW) ? GetLenJLDWTD()[sJSDW] : 0;
    }

    /// <summary>
    /// 原材料计算单位 (M, Km or a key of GetLenJLDWTD for length units): the quotation unit, or BJU003
    /// when it is blank; 米 and M give "M", 千米, 公里 and KM give "Km", any other unit is itself.
    /// </summary>
    public static string GetsJSDW(string sBJDJLDW, string sBJU003)
    {
      string sDW = (sBJDJLDW ?? "").Trim().Equals("") ? (sBJU003 ?? "").Trim() : sBJDJLDW.Trim();
      if (sDW.Equals("米") || sDW.ToUpper().Equals("M")) return "M";
      if (sDW.Equals("千米") || sDW.Equals("公里") || sDW.ToUpper().Equals("KM")) return "Km";
      return sDW;
    }

    #endregion

    #region 产品信息

    /// <summary>按规格和型号取系列结构: keys XXJGID and ZXJM (主芯截面)</summary>
    /// <remarks>
    /// The spec's form (XLXSBJXLGGTHB_XLGGIDCH) read by the model's spec rule (XLXHB_XLGGJDGZ, '0'
    /// when none) in XLGGB: its structure XLGGB_XXJGID and its first conductor section
    /// (XLDTJMZHB_DTJM1); "" and "0" when the spec is not there.
    /// </remarks>
    public static Dictionary<string, string> GetXXJGIDByXLGGID(string sXLGGID, string sXLXHID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLGGB_XXJGID,isnull(XLDTJMZHB_DTJM1,0) as ZXJM from XLXSBJXLGGTHB");
      sql.Add("  join XLGGB on XLGGB_XLGGID=XLXSBJXLGGTHB_XLGGIDCH");
      sql.Add("   and XLGGB_XLGGJDGZ=isnull((select XLXHB_XLGGJDGZ from XLXHB where XLXHB_XLXHID=:pXLXHID),'0')");
      sql.Add("  left join XLDTJMZHB on XLDTJMZHB_DTJMZHID=XLGGB_DTJMZHID");
      sql.Add(" where XLXSBJXLGGTHB_XLGGID=:pXLGGID");
      sql.ParamByName("pXLXHID").Value = (sXLXHID ?? "").Trim();
      sql.ParamByName("pXLGGID").Value = (sXLGGID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      Dictionary<string, string> dicXXJG = new Dictionary<string, string> { { "XXJGID", "" }, { "ZXJM", "0" } };
      if (table.Rows.Count > 0)
      {
        dicXXJG["XXJGID"] = table.Rows[0]["XLGGB_XXJGID"].ToString().Trim();
        dicXXJG["ZXJM"] = CMISproConvert.StrToFloat(table.Rows[0]["ZXJM"].ToString(), 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      return dicXXJG;
    }

    /// <summary>按规格和型号取主芯截面 (as GetXXJGIDByXLGGID's ZXJM)</summary>
    public static string GetZXJMByXLGGID(string sXLGGID, string sXLXHID)
    {
      return GetXXJGIDByXLGGID(sXLGGID, sXLXHID)["ZXJM"];
    }

    /// <summary>
    /// 产品所用结构是否存在: true when the product's line of price table sJGBID uses the structure
    /// of another of its lines (XLXSJGBMX_SYXH, by XLXSJGBMX_XH); iSYXH, fPXCD and fPTCD are then filled
    /// </summary>
    public static bool ExistedSYJGBMX(string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID, string sJGBID, ref int iSYXH, ref double fPXCD, ref double fPTCD)
    {
      DataTable table = JGBMX("XLXSJGBMX_SYXH,isnull(XLXSJGBMX_PXCD,0) as XLXSJGBMX_PXCD,isnull(XLXSJGBMX_PTCD,0) as XLXSJGBMX_PTCD",
        "XLXSJGBMX_XLXHID=:pXLXHID and XLXSJGBMX_XLGGID=:pXLGGID and XLXSJGBMX_XLBZID=:pXLBZID and XLXSJGBMX_DYDJID=:pDYDJID and isnull(XLXSJGBMX_SYXH,0)<>0",
        sJGBID, "pXLXHID", sXLXHID, "pXLGGID", sXLGGID, "pXLBZID", sXLBZID, "pDYDJID", sDYDJID);
      if (table.Rows.Count == 0) return false;
      iSYXH = CMISproConvert.StrToInt(table.Rows[0]["XLXSJGBMX_SYXH"].ToString());
      fPXCD = CMISproConvert.StrToFloat(table.Rows[0]["XLXSJGBMX_PXCD"].ToString());
      fPTCD = CMISproConvert.StrToFloat(table.Rows[0]["XLXSJGBMX_PTCD"].ToString());
      return true;
    }

    /// <summary>取结构表明细(iSYXH)的型号、规格、标准、电压等级: those of line XLXSJGBMX_XH = iSYXH of sJGBID; unchanged when there is none</summary>
    public static void GetJGBMXBySYXH(string sJGBID, int iSYXH, ref string sXLXHID, ref string sXLGGID, ref string sXLBZID, ref string sDYDJID)
    {
      DataTable table = JGBMX("XLXSJGBMX_XLXHID,XLXSJGBMX_XLGGID,XLXSJGBMX_XLBZID,XLXSJGBMX_DYDJID", "XLXSJGBMX_XH=:pXH", sJGBID, "pXH", iSYXH);
      if (table.Rows.Count == 0) return;
      sXLXHID = table.Rows[0]["XLXSJGBMX_XLXHID"].ToString().Trim();
      sXLGGID = table.Rows[0]["XLXSJGBMX_XLGGID"].ToString().Trim();
      sXLBZID = table.Rows[0]["XLXSJGBMX_XLBZID"].ToString().Trim();
      sDYDJID = table.Rows[0]["XLXSJGBMX_DYDJID"].ToString().Trim();
    }

    /// <summary>The columns of price table sJGBID's lines (XLXSJGBMX) that pass the condition; pars are (name, value) pairs.</summary>
    private static DataTable JGBMX(string sColumns, string sWhere, string sJGBID, params object[] pars)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select " + sColumns + " from XLXSJGBMX where XLXSJGBMX_JGBID=:pJGBID and " + sWhere);
      sql.ParamByName("pJGBID").Value = (sJGBID ?? "").Trim();
      for (int i = 0; i + 1 < pars.Length; i += 2) sql.ParamByName((string)pars[i]).Value = pars[i + 1] is string ? ((string)pars[i + 1] ?? "").Trim() : pars[i + 1];
      return DBERP.OpenDataSet(sql).Tables[0];
    }

    /// <summary>
    /// 组合报价产品 (the product text of a model, spec and voltage): model-voltage and the spec's
    /// display form, "YJV-0.6/1kV 4×10"; the spec itself with '*' as '×' when it has no display form
    /// </summary>
    public static string GroupBJCPXX(string sXLXHID, string sXLGGID, string sDYDJID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJXLGGTHB_XLGGIDCH from XLXSBJXLGGTHB where XLXSBJXLGGTHB_XLGGID=:pXLGGID");
      sql.ParamByName("pXLGGID").Value = (sXLGGID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      string sGG = table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : (sXLGGID ?? "").Trim().Replace('*', '×');
      string sXH = (sXLXHID ?? "").Trim() + ((sDYDJID ?? "").Trim().Equals("") ? "" : "-" + sDYDJID.Trim());
      return (sXH + " " + sGG).Trim();
    }

    /// <summary>是否写工艺卡号 (XLXSBJDMX_GYKH): true when some standard carries one (XLBZ_GYKH); false: the callers write ""</summary>
    public static bool ExistGYKH()
    {
      return CMISproDataBase.ExistsRecord("DBERP", "select 1 from XLBZ where isnull(XLBZ_GYKH,' ')<>' '");
    }

    /// <summary>按标准取工艺卡号 (XLXSBJDMX_GYKH): the standard's XLBZ_GYKH, "" when it has none</summary>
    public static string GetGYKH(string sXLBZID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLBZ_GYKH from XLBZ where XLBZ_XLBZID=:pXLBZID");
      sql.ParamByName("pXLBZID").Value = (sXLBZID ?? "").Trim();
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      return table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : "";
    }

    #endregion

    #region 报价单

    /// <summary>价格表是否为 JGE 价格表 (XLXSJGB_MXBH 'JGE'; chooses the JGE material pages and price headers)</summary>
    public static bool IsJGEJGB(string sJGBID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select 1 from XLXSJGB where XLXSJGB_JGBID=:pJGBID and XLXSJGB_MXBH='JGE'");
      sql.ParamByName("pJGBID").Value = (sJGBID ?? "").Trim();
      return DBERP.OpenDataSet(sql).Tables[0].Rows.Count > 0;
    }

    /// <summary>
    /// 生成报价单号: prefix + year + running number by the category's numbering rule
    /// (XLXSBJDBHGZ) for the region, else for its parent regions, else for region ' '; the
    /// running number goes on per prefix and year (XLXSBJDBHLSH). The usage unit, module and
    /// copper price do not enter the number. On failure sErrMsg is not empty.
    /// </summary>
    public static void GetBJDID(string sXZQHID, string sBJFLID, string sSYDWID, int umid, double fTJ, ref string sNewID, ref string sErrMsg)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      DataTable rule = null;
      string sXZQH = (sXZQHID ?? "").Trim();
      for (int i = 0; i < 10; i++)
      {
        sql.Clear();
        sql.Add("select XLXSBJDBHGZ_QZ, isnull(XLXSBJDBHGZ_LSHWS,4) as XLXSBJDBHGZ_LSHWS from XLXSBJDBHGZ where XLXSBJDBHGZ_BJFLID=:pBJFLID and XLXSBJDBHGZ_XZQHID=:pXZQHID");
        sql.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
        sql.ParamByName("pXZQHID").Value = sXZQH.Equals("") ? " " : sXZQH;
        rule = DBERP.OpenDataSet(sql).Tables[0];
        if (rule.Rows.Count > 0 || sXZQH.Equals("")) break;
        sql.Clear();
        sql.Add("select XZQH_FID from XZQH where XZQH_XZQHID=:pXZQHID");
        sql.ParamByName("pXZQHID").Value = sXZQH;
        DataTable parent = DBERP.OpenDataSet(sql).Tables[0];
        sXZQH = parent.Rows.Count > 0 ? parent.Rows[0][0].ToString().Trim() : "";
      }
      if (rule.Rows.Count == 0)
      {
        sErrMsg = string.Format("报价分类【{0}】在所在地【{1}】没有报价单编号规则，无法生成报价单号！", (sBJFLID ?? "").Trim(), (sXZQHID ?? "").Trim());
        return;
      }

      string sQZ = rule.Rows[0]["XLXSBJDBHGZ_QZ"].ToString().Trim() + DateTime.Now.Year.ToString();
      // The running number is raised and read in one transaction, so two saves never get the same one.
      DBERP.BeginTrans();
      try
      {
        sql.Clear();
        sql.Add("update XLXSBJDBHLSH set XLXSBJDBHLSH_LSH=XLXSBJDBHLSH_LSH+1 where XLXSBJDBHLSH_QZ=:pQZ");
        sql.ParamByName("pQZ").Value = sQZ;
        if (DBERP.ExecSQL(sql) == 0)
        {
          sql.Clear();
          sql.Add("insert into XLXSBJDBHLSH(XLXSBJDBHLSH_QZ,XLXSBJDBHLSH_LSH) values(:pQZ,1)");
          sql.ParamByName("pQZ").Value = sQZ;
          DBERP.ExecSQL(sql);
        }
        sql.Clear();
        sql.Add("select XLXSBJDBHLSH_LSH from XLXSBJDBHLSH where XLXSBJDBHLSH_QZ=:pQZ");
        sql.ParamByName("pQZ").Value = sQZ;
        string sLSH = DBERP.OpenDataSet(sql).Tables[0].Rows[0][0].ToString().Trim();
        DBERP.CommitTrans();
        sNewID = sQZ + sLSH.PadLeft(CMISproConvert.StrToInt(rule.Rows[0]["XLXSBJDBHGZ_LSHWS"].ToString(), 4), '0');
      }
      catch (Exception ex)
      {
        DBERP.RollbackTrans();
        sErrMsg = "生成报价单号出错：" + ex.Message;
      }
    }

    /// <summary>
    /// 取报价单的原(根)报价单号, the root a branch copy is numbered under: the root a branch keeps
    /// in XLXSBJD_YBJDIDS, else the number before a branch suffix "-NN" ("R-07" -> "R"), else
    /// the number itself.
    /// </summary>
    public static string GetYBJDID(string sBJDID)
    {
      string sID = (sBJDID ?? "").Trim();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJD_YBJDIDS from XLXSBJD where XLXSBJD_BJDID=:pBJDID and isnull(XLXSBJD_YBJDIDS,' ')<>' '");
      sql.ParamByName("pBJDID").Value = sID;
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      if (table.Rows.Count > 0) return table.Rows[0][0].ToString().Trim();
      int i = sID.LastIndexOf('-');
      if (i > 0 && i < sID.Length - 1 && sID.Substring(i + 1).All(char.IsDigit)) return sID.Substring(0, i);
      return sID;
    }

    /// <summary>报价扩展信息设置 (XLXSBJKZXXSZ rows: DYZD, XSBZ, SYBJFLID ...)</summary>
    public static DataSet GetKZXX()
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJKZXXSZ_XH,XLXSBJKZXXSZ_DYZD,XLXSBJKZXXSZ_XSBZ,XLXSBJKZXXSZ_SYBJFLID from XLXSBJKZXXSZ order by XLXSBJKZXXSZ_XH");
      return DBERP.OpenDataSet(sql);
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

    /// <summary>
    /// 更新调价标志 (sLX: "Insert" after saving a copied quotation): the lines' price-adjustment
    /// operation (XLXSBJDMX_BJTJCZ) becomes sLX.
    /// </summary>
    public static void UpdateTJBZ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sLX)
    {
      SQL.Clear();
      SQL.Add("update XLXSBJDMX set XLXSBJDMX_BJTJCZ=:pLX where XLXSBJDMX_BJDID=:pBJDID");
      SQL.ParamByName("pLX").Value = sLX;
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
    }

    /// <summary>
    /// 按报价单明细批量同步规格替换表(XLXSBJXLGGTHB): each spec of the lines that the table lacks
    /// is added with its display form, '*' shown as '×' ("3*2.5" -> "3×2.5").
    /// </summary>
    public static void SyncXLXSBJXLGGTHB_ByXLXSBJDMX_Batch(TDatabase dberp, CMISproSession CurSession, string sBJDID)
    {
      QueryBuilder sql = new QueryBuilder(dberp);
      sql.Add("insert into XLXSBJXLGGTHB(XLXSBJXLGGTHB_XLGGID,XLXSBJXLGGTHB_XLGGIDCH)");
      sql.Add("select distinct XLXSBJDMX_XLGGID,replace(rtrim(XLXSBJDMX_XLGGID),'*','×') from XLXSBJDMX");
      sql.Add(" where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_XLGGID,' ')<>' '");
      sql.Add("   and not exists(select 1 from XLXSBJXLGGTHB where XLXSBJXLGGTHB_XLGGID=XLXSBJDMX_XLGGID)");
      sql.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(sql);
    }

    #endregion

    #region 报价单明细计算

    /// <summary>
    /// 重算一行明细的价格表报价、基价、材料成本、行情材料成本、重量和厂价; dicJZ gets JZ01..JZ20
    /// when it is filled. dicParam: sXH, fBJSL, sJLDW, iXSWS, sXSQYID, sBJFLID, sJGBID, sBJDHQLY,
    /// sBJRQ, sJGBIDS, fJZBJHS, sLJJCLLX, sJCLLX, sBJLY, sJSBLFS, sTZCLHQ, sJGCIDS, sJGBTJYS,
    /// sTBJCLID, sLBJCLID, sTJ, sLJ, sBJU003, sBJU018.
    /// </summary>
    /// <remarks>
    /// fJGBBJ: the product's price (XLXSJGBMX_BJ) in the first of sJGBID and sJGCIDS that lists it,
    /// else 0. fCLZL: the copper and aluminium weight per km (GetCLZL, through the structure the
    /// product uses in sJGBID) per quotation unit. fCLCB and fBJDHQCLCB: that weight times the price
    /// of the model's conductor material (XLXHB_DTCLID), with tax when fJZBJHS is "Y", in the price
    /// table's (XLXSJGBCLHQ) and in the quotation's (XLXSBJDCLHQ) material prices. fJGBJJ: the price
    /// less its material cost. fCJ: 0, the category's formula gives it when the lines are reckoned
    /// (UpdateBJDMX). dicJZ, sWGCPBZ and sJGBZ stay as the caller has them.
    /// </remarks>
    public static void UpdateXLXSBJDMX_JGBBJ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sXLXHID, string sXLGGID, string sXLBZID, string sDYDJID,
      Dictionary<string, string> dicParam, ref double fJGBBJ, ref double fJGBJJ, ref double fCLCB, ref double fBJDHQCLCB, ref double fCLZL, ref double fCJ,
      ref Dictionary<string, double> dicJZ, ref string sWGCPBZ, ref string sJGBZ)
    {
      Func<string, string> P = key => dicParam.ContainsKey(key) ? (dicParam[key] ?? "").Trim() : "";
      int iXSWS = CMISproConvert.StrToInt(P("iXSWS"), 5);
      fJGBBJ = 0;
      foreach (string sJGB in (P("sJGBID") + "," + P("sJGCIDS")).Split(',').Select(t => t.Trim()).Where(t => t != ""))
      {
        DataTable price = JGBMX("XLXSJGBMX_BJ", "XLXSJGBMX_XLXHID=:pXLXHID and XLXSJGBMX_XLGGID=:pXLGGID and XLXSJGBMX_XLBZID=:pXLBZID and XLXSJGBMX_DYDJID=:pDYDJID",
          sJGB, "pXLXHID", sXLXHID, "pXLGGID", sXLGGID, "pXLBZID", sXLBZID, "pDYDJID", sDYDJID);
        if (price.Rows.Count == 0) continue;
        fJGBBJ = CMISproConvert.StrToFloat(price.Rows[0][0].ToString(), 0);
        break;
      }
      double fM = GetLenM(GetsJSDW(P("sJLDW"), P("sBJU003")));
      fCLZL = NumberUtils.RoundX(GetCLZL(sXLXHID, sXLGGID, sXLBZID, sDYDJID, P("sJGBID")) * (fM > 0 ? fM / 1000 : 1), 6);
      SQL.Clear();
      SQL.Add("select XLXHB_DTCLID from XLXHB where XLXHB_XLXHID=:pXLXHID");
      SQL.ParamByName("pXLXHID").Value = (sXLXHID ?? "").Trim();
      DataTable model = dberp.OpenDataSet(SQL).Tables[0];
      string sDTCLID = model.Rows.Count > 0 ? model.Rows[0][0].ToString().Trim() : "";
      string sJG = P("fJZBJHS").Equals("Y") ? "HSJG" : "WSJG";
      Func<string, string, double> fPrice = (sTable, sKey) =>
      {
        SQL.Clear();
        SQL.Add(string.Format("select {0}_{1} from {0} where {0}_{2}=:pKey and {0}_BJCLID=:pBJCLID", sTable, sJG, sTable.StartsWith("XLXSJGB") ? "JGBID" : "BJDID"));
        SQL.ParamByName("pKey").Value = sKey;
        SQL.ParamByName("pBJCLID").Value = sDTCLID;
        DataTable table = dberp.OpenDataSet(SQL).Tables[0];
        return table.Rows.Count > 0 ? CMISproConvert.StrToFloat(table.Rows[0][0].ToString(), 0) : 0;
      };
      fCLCB = NumberUtils.RoundX(fCLZL * fPrice("XLXSJGBCLHQ", P("sJGBID")), iXSWS);
      fBJDHQCLCB = NumberUtils.RoundX(fCLZL * fPrice("XLXSBJDCLHQ", sBJDID), iXSWS);
      fJGBJJ = NumberUtils.RoundX(fJGBBJ - fCLCB, iXSWS);
      fCJ = 0;
    }

    /// <summary>
    /// 更新修订标准ID: lines without a revised standard (XLXSBJDMX_XDXLBZID) take their standard; the
    /// lines listed under iVBJDXH in V_BJDXH, else those of sXHList, else line iXH, else all. sXH, the
    /// caller's step marker, stays as it is.
    /// </summary>
    public static void UpdateXDXLBZID(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sXHList, int iXH, int iVBJDXH, ref string sXH)
    {
      SQL.Clear();
      SQL.Add("update XLXSBJDMX set XLXSBJDMX_XDXLBZID=XLXSBJDMX_XLBZID where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_XDXLBZID,' ')=' '" + BJDMXFilter(SQL, sXHList, iXH, iVBJDXH));
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
    }

    /// <summary>" and ..." keeping the quotation lines of V_BJDXH set iVBJDXH, else of sXHList, else line iXH; "" for all.</summary>
    private static string BJDMXFilter(QueryBuilder SQL, string sXHList, int iXH, int iVBJDXH)
    {
      if (iVBJDXH != 0)
      {
        SQL.ParamByName("pVID").Value = iVBJDXH;
        return " and exists(select 1 from V_BJDXH where V_BJDXH_ID=:pVID and V_BJDXH_BJDID=XLXSBJDMX_BJDID and V_BJDXH_BJDXH=XLXSBJDMX_XH)";
      }
      if (!(sXHList ?? "").Trim().Equals("")) return " and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", sXHList);
      if (iXH == 0) return "";
      SQL.ParamByName("pXH").Value = iXH;
      return " and XLXSBJDMX_XH=:pXH";
    }

    /// <summary>
    /// 重算报价单明细: the lines of sXHList when bByXHList, else those listed under iVBJDXH in V_BJDXH
    /// (0: every line); locked lines (XLXSBJDMX_BJSDBZ "Y") keep their values. Then the factory
    /// prices (UpdateCJGS) and the header's totals (XLBJDCalcUtils.UpdateBJDHJ).
    /// </summary>
    /// <remarks>
    /// A line's price before adjustment (TZQCPBJ) is its price-list price (JGBBJ) with the category's
    /// factors applied in factor order, each by its value on the line (XLXSBJDYZZ0) as its way
    /// (XLXSTZYZ_JJFS) says: JD ×(1+v%), KD ÷(1−v%), DD ×(1−v%), MD ÷(1+v%), JJ +v; to iXSWS
    /// decimals. Its price (CPBJ) is that with the line's adjustment percent (TZCPBJ), to
    /// sCPBJMRXSWS decimals; its amounts TZQBJJE = quantity × price and BJJE = that plus the
    /// adjustment amount (TZBJJE), to 2 decimals; its price-list and material-cost rates are reckoned
    /// as the intended-price menu item reckons them, by sBJJCLLX and sLJJCLLX (a material rate locked
    /// by CLCBJCLSDBZ "Y" stays). iJSLX and the option parameters do not change the reckoning.
    /// </remarks>
    public static void UpdateBJDMX(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXSWS, string sBJJCLLX, string sLJJCLLX, string sCPBJMRXSWS,
      string sXHList, int iJSLX, bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption, bool bByXHList, int iVBJDXH)
    {
      SQL.Clear();
      SQL.Add("select XLXSTZYZ_YZID,XLXSTZYZ_JJFS from XLXSTZYZ where XLXSTZYZ_MXBH='BJD'");
      SQL.Add("   and exists(select 1 from XLXSBJFLYZ where XLXSBJFLYZ_BJFLID=:pBJFLID and XLXSBJFLYZ_YZID=XLXSTZYZ_YZID) order by XLXSTZYZ_YZID");
      SQL.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
      List<string[]> factors = dberp.OpenDataSet(SQL).Tables[0].Rows.Cast<DataRow>()
        .Select(f => new[] { YZZColumn(f[0].ToString().Trim()), f[1].ToString().Trim() }).Where(f => f[0] != null).ToList();

      string sLines = " where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_BJSDBZ,'N')<>'Y'";
      SQL.Clear();
      SQL.Add("select XLXSBJDMX_XH,isnull(XLXSBJDMX_BJSL,0) as BJSL,isnull(XLXSBJDMX_JGBBJ,0) as JGBBJ,isnull(XLXSBJDMX_TZCPBJ,0) as TZCPBJ,isnull(XLXSBJDMX_TZBJJE,0) as TZBJJE,");
      SQL.Add("       isnull(XLXSBJDMX_CLCB,0) as CLCB,isnull(XLXSBJDMX_BJDHQCLCB,0) as BJDHQCLCB,isnull(XLXSBJDMX_CLCBJCLSDBZ,'N') as CLCBJCLSDBZ");
      for (int i = 1; i <= 20; i++) SQL.Add(string.Format("      ,isnull(XLXSBJDYZZ0_YZZ{0:00},0) as XLXSBJDYZZ0_YZZ{0:00}", i));
      SQL.Add("  from XLXSBJDMX left join XLXSBJDYZZ0 on XLXSBJDYZZ0_BJDID=XLXSBJDMX_BJDID and XLXSBJDYZZ0_XH=XLXSBJDMX_XH");
      SQL.Add(sLines + BJDMXFilter(SQL, bByXHList ? sXHList : "", 0, bByXHList ? 0 : iVBJDXH));
      SQL.ParamByName("pBJDID").Value = sBJDID;
      DataTable lines = dberp.OpenDataSet(SQL).Tables[0];

      int iCPXSWS = CMISproConvert.StrToInt(sCPBJMRXSWS, iXSWS);
      decimal unit = 1m / (decimal)Math.Pow(10, iCPXSWS);
      Func<decimal, int, decimal> R = (d, n) => Math.Round(d, n, MidpointRounding.AwayFromZero);
      Func<decimal, decimal, decimal> Rate = (num, den) => den == 0 ? 0 : R(100 * num / den, 2);
      foreach (DataRow line in lines.Rows)
      {
        Func<string, decimal> V = column => Convert.ToDecimal(line[column], System.Globalization.CultureInfo.InvariantCulture);
        decimal price = V("JGBBJ");
        foreach (string[] factor in factors)
        {
          decimal v = V(factor[0]) / 100;
          if (factor[1].Equals("JD")) price *= 1 + v;
          else if (factor[1].Equals("KD") && v != 1) price /= 1 - v;
          else if (factor[1].Equals("DD")) price *= 1 - v;
          else if (factor[1].Equals("MD") && v != -1) price /= 1 + v;
          else if (factor[1].Equals("JJ")) price += V(factor[0]);
        }
        decimal tzqcpbj = R(price, iXSWS), cpbj = R(tzqcpbj * (1 + V("TZCPBJ") / 100), iCPXSWS);
        decimal bjje = R(V("BJSL") * cpbj + V("TZBJJE"), 2), jb = V("JGBBJ") * V("BJSL"), hq = V("BJDHQCLCB") * V("BJSL");
        decimal jcl = 0, jce = 0, cljcl = 0;
        switch (sBJJCLLX)
        {
          case "1": jcl = Rate(bjje - jb, bjje); jce = R((bjje - R(jb, 2)) / unit, 0) * unit; break;
          case "2": jcl = Rate(jb - bjje, jb); jce = R((R(jb, 2) - bjje) / unit, 0) * unit; break;
          case "3": jcl = Rate(jb, bjje); break;
          case "4": jcl = Rate(bjje - jb, jb); jce = R((bjje - R(jb, 2)) / unit, 0) * unit; break;
        }
        switch (sLJJCLLX)
        {
          case "1": cljcl = Rate(bjje - V("CLCB") * V("BJSL"), bjje); break;
          case "2": cljcl = Rate(bjje - hq, bjje); break;
          case "3": cljcl = Rate(bjje - hq, hq); break;
          case "4": cljcl = Rate(hq, bjje); break;
        }
        bool bCLJCL = !line["CLCBJCLSDBZ"].ToString().Trim().Equals("Y");
        SQL.Clear();
        SQL.Add("update XLXSBJDMX set XLXSBJDMX_TZQCPBJ=:pTZQCPBJ,XLXSBJDMX_CPBJ=:pCPBJ,XLXSBJDMX_TZQBJJE=:pTZQBJJE,XLXSBJDMX_BJJE=:pBJJE,");
        SQL.Add("       XLXSBJDMX_JGBBJJCL=:pJGBBJJCL,XLXSBJDMX_JGBBJJCE=:pJGBBJJCE" + (bCLJCL ? ",XLXSBJDMX_CLCBJCL=:pCLCBJCL" : ""));
        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID and XLXSBJDMX_XH=:pXH");
        SQL.ParamByName("pTZQCPBJ").Value = tzqcpbj;
        SQL.ParamByName("pCPBJ").Value = cpbj;
        SQL.ParamByName("pTZQBJJE").Value = R(V("BJSL") * cpbj, 2);
        SQL.ParamByName("pBJJE").Value = bjje;
        SQL.ParamByName("pJGBBJJCL").Value = jcl;
        SQL.ParamByName("pJGBBJJCE").Value = jce;
        if (bCLJCL) SQL.ParamByName("pCLCBJCL").Value = cljcl;
        SQL.ParamByName("pBJDID").Value = sBJDID;
        SQL.ParamByName("pXH").Value = line["XLXSBJDMX_XH"];
        dberp.ExecSQL(SQL);
      }

      // the factory prices by the category's formula, over the lines just reckoned
      SQL.Clear();
      SQL.Add("select isnull(XLXSBJD_JGBID,' ') from XLXSBJD where XLXSBJD_BJDID=:pBJDID");
      SQL.ParamByName("pBJDID").Value = sBJDID;
      DataTable head = dberp.OpenDataSet(SQL).Tables[0];
      int iID = CMISproDataBase.GetMaxXH("DBERP", "V_XSBJJSJGB", "V_XSBJJSJGB_ID", "") + 1;
      SQL.Clear();
      SQL.Add("insert into V_XSBJJSJGB(V_XSBJJSJGB_ID,V_XSBJJSJGB_BJDID,V_XSBJJSJGB_BJDXH,V_XSBJJSJGB_WGCPBZ,V_XSBJJSJGB_JGFBZ,V_XSBJJSJGB_CLCB,V_XSBJJSJGB_BJDHQCLCB)");
      SQL.Add("select :pID,XLXSBJDMX_BJDID,XLXSBJDMX_XH,isnull(XLXSBJDMX_WGCPBZ,'N'),isnull(XLXSBJDMX_JGFBZ,'N'),XLXSBJDMX_CLCB,XLXSBJDMX_BJDHQCLCB from XLXSBJDMX");
      SQL.Add(sLines + BJDMXFilter(SQL, bByXHList ? sXHList : "", 0, bByXHList ? 0 : iVBJDXH));
      SQL.ParamByName("pID").Value = iID;
      SQL.ParamByName("pBJDID").Value = sBJDID;
      dberp.ExecSQL(SQL);
      try
      {
        UpdateCJGS(dberp, SQL, head.Rows.Count > 0 ? head.Rows[0][0].ToString().Trim() : "", sBJDID, iID);
      }
      finally
      {
        SQL.Clear();
        SQL.Add("delete from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID");
        SQL.ParamByName("pID").Value = iID;
        SQL.ParamByName("pBJDID").Value = sBJDID;
        dberp.ExecSQL(SQL);
      }
      XLBJDCalcUtils.UpdateBJDHJ(dberp, SQL, sBJDID);
    }

    /// <summary>重算报价单明细 for the lines of sXHList (no V_BJDXH set)</summary>
    public static void UpdateBJDMX(TDatabase dberp, QueryBuilder SQL, string sBJFLID, string sBJDID, int iXSWS, string sBJJCLLX, string sLJJCLLX, string sCPBJMRXSWS,
      string sXHList, int iJSLX, bool bOption1, bool bOption2, bool bOption3, string sOption, DateTime dtOption, bool bByXHList)
    {
      UpdateBJDMX(dberp, SQL, sBJFLID, sBJDID, iXSWS, sBJJCLLX, sLJJCLLX, sCPBJMRXSWS, sXHList, iJSLX, bOption1, bOption2, bOption3, sOption, dtOption, bByXHList, 0);
    }

    #endregion

    #region 报价单行情 (材料、物料)

    /// <summary>The header price tables: material prices (CL, by BJCLID) and goods prices (WL, by WLID).</summary>
    private static readonly string[][] HQTables = { new[] { "CL", "BJCLID" }, new[] { "WL", "WLID" } };

    /// <summary>
    /// 插入报价单材料行情(XLXSBJDCLHQ)和物料行情(XLXSBJDWLHQ) that the quotation lacks: with
    /// 报价单行情来源 "1" and a price table, the price table's own prices; otherwise the market
    /// prices (XLXSBJCLHQ, XLXSBJWLHQ) last set on or before the quotation date. Then the copper
    /// and aluminium prices (UpdateBJDHQByTLJ).
    /// </summary>
    public static void InsertXLXSBJDCLHQ_WLHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, bool bHS, string sTBJCLID, string sLBJCLID,
      double fTJ, double fLJ, string sWHR, string sWHRID, string sJGBID)
    {
      if ((sBJDHQLY ?? "").Trim().Equals("1") && !(sJGBID ?? "").Trim().Equals(""))
        InsertXLXSBJDCLHQ_WLHQ_WithJGBHQ(dberp, SQL, sBJDHQLY, sBJDID, sBJRQ, sWHR, sWHRID, sJGBID);
      else
      {
        DateTime dtBJRQ;
        if (!DateTime.TryParse(sBJRQ, out dtBJRQ)) dtBJRQ = DateTime.Today;
        foreach (string[] t in HQTables)
        {
          SQL.Clear();
          SQL.Add(string.Format("insert into XLXSBJD{0}HQ(XLXSBJD{0}HQ_BJDID,XLXSBJD{0}HQ_{1},XLXSBJD{0}HQ_WSJG,XLXSBJD{0}HQ_HSJG,XLXSBJD{0}HQ_WHR,XLXSBJD{0}HQ_WHRID,XLXSBJD{0}HQ_WHSJ)", t[0], t[1]));
          SQL.Add(string.Format("select :pBJDID,XLXSBJ{0}HQ_{1},XLXSBJ{0}HQ_WSJG,XLXSBJ{0}HQ_HSJG,:pWHR,:pWHRID,:pWHSJ from XLXSBJ{0}HQ a", t[0], t[1]));
          SQL.Add(string.Format(" where XLXSBJ{0}HQ_RQ=(select max(XLXSBJ{0}HQ_RQ) from XLXSBJ{0}HQ b where b.XLXSBJ{0}HQ_{1}=a.XLXSBJ{0}HQ_{1} and b.XLXSBJ{0}HQ_RQ<=:pBJRQ)", t[0], t[1]));
          SQL.Add(string.Format("   and not exists(select 1 from XLXSBJD{0}HQ where XLXSBJD{0}HQ_BJDID=:pBJDID and XLXSBJD{0}HQ_{1}=a.XLXSBJ{0}HQ_{1})", t[0], t[1]));
          SQL.ParamByName("pBJDID").Value = sBJDID;
          SQL.ParamByName("pBJRQ").Value = dtBJRQ;
          SQL.ParamByName("pWHR").Value = sWHR;
          SQL.ParamByName("pWHRID").Value = sWHRID;
          SQL.ParamByName("pWHSJ").Value = DateTime.Now;
          dberp.ExecSQL(SQL);
        }
      }
      UpdateBJDHQByTLJ(dberp, SQL, sBJDID, sTBJCLID, sLBJCLID, fTJ, fLJ, bHS, sWHRID, sWHR);
    }

    /// <summary>插入报价单材料行情和物料行情 by the quotation's own price table (XLXSBJD_JGBID)</summary>
    public static void InsertXLXSBJDCLHQ_WLHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, bool bHS, string sTBJCLID, string sLBJCLID,
      double fTJ, double fLJ, string sWHR, string sWHRID)
    {
      SQL.Clear();
      SQL.Add("select isnull(XLXSBJD_JGBID,' ') from XLXSBJD where XLXSBJD_BJDID=:pBJDID");
      SQL.ParamByName("pBJDID").Value = sBJDID;
      DataTable table = dberp.OpenDataSet(SQL).Tables[0];
      string sJGBID = table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : "";
      InsertXLXSBJDCLHQ_WLHQ(dberp, SQL, sBJDHQLY, sBJDID, sBJRQ, bHS, sTBJCLID, sLBJCLID, fTJ, fLJ, sWHR, sWHRID, sJGBID);
    }

    /// <summary>插入报价单材料行情和物料行情 that the quotation lacks, from the price table's own prices (XLXSJGBCLHQ, XLXSJGBWLHQ)</summary>
    public static void InsertXLXSBJDCLHQ_WLHQ_WithJGBHQ(TDatabase dberp, QueryBuilder SQL, string sBJDHQLY, string sBJDID, string sBJRQ, string sWHR, string sWHRID, string sJGBID)
    {
      foreach (string[] t in HQTables)
      {
        SQL.Clear();
        SQL.Add(string.Format("insert into XLXSBJD{0}HQ(XLXSBJD{0}HQ_BJDID,XLXSBJD{0}HQ_{1},XLXSBJD{0}HQ_WSJG,XLXSBJD{0}HQ_HSJG,XLXSBJD{0}HQ_WSJGF,XLXSBJD{0}HQ_HSJGF,", t[0], t[1]));
        SQL.Add(string.Format("       XLXSBJD{0}HQ_JGYBJCLID1,XLXSBJD{0}HQ_WSJG1,XLXSBJD{0}HQ_HSJG1,XLXSBJD{0}HQ_JGBL1,XLXSBJD{0}HQ_WHR,XLXSBJD{0}HQ_WHRID,XLXSBJD{0}HQ_WHSJ)", t[0]));
        SQL.Add(string.Format("select :pBJDID,XLXSJGB{0}HQ_{1},XLXSJGB{0}HQ_WSJG,XLXSJGB{0}HQ_HSJG,XLXSJGB{0}HQ_WSJGF,XLXSJGB{0}HQ_HSJGF,", t[0], t[1]));
        SQL.Add(string.Format("       XLXSJGB{0}HQ_JGYBJCLID1,XLXSJGB{0}HQ_WSJG1,XLXSJGB{0}HQ_HSJG1,XLXSJGB{0}HQ_JGBL1,:pWHR,:pWHRID,:pWHSJ", t[0]));
        SQL.Add(string.Format("  from XLXSJGB{0}HQ where XLXSJGB{0}HQ_JGBID=:pJGBID", t[0]));
        SQL.Add(string.Format("   and not exists(select 1 from XLXSBJD{0}HQ where XLXSBJD{0}HQ_BJDID=:pBJDID and XLXSBJD{0}HQ_{1}=XLXSJGB{0}HQ_{1})", t[0], t[1]));
        SQL.ParamByName("pBJDID").Value = sBJDID;
        SQL.ParamByName("pJGBID").Value = sJGBID;
        SQL.ParamByName("pWHR").Value = sWHR;
        SQL.ParamByName("pWHRID").Value = sWHRID;
        SQL.ParamByName("pWHSJ").Value = DateTime.Now;
        dberp.ExecSQL(SQL);
      }
    }

    /// <summary>
    /// 按铜价、铝价更新报价单的材料行情: the copper price goes to material sTBJCLID and the
    /// aluminium price to sLBJCLID (a row is added when missing), as the price with tax when bHS
    /// and otherwise without, the other one by the tax rate (option BJU055, percent); the
    /// material and goods prices that follow either material are reckoned again.
    /// </summary>
    public static void UpdateBJDHQByTLJ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sTBJCLID, string sLBJCLID, double fTJ, double fLJ, bool bHS, string sWHRID, string sWHR)
    {
      double ratio = CMISproConvert.StrToFloat(CMISproSessionManager.GetCurrentSession().GetOption(100860000, "BJU055"), 0) / 100;
      UpdateBJDHQByCL(dberp, SQL, sBJDID, sTBJCLID, fTJ, bHS, ratio, sWHRID, sWHR);
      UpdateBJDHQByCL(dberp, SQL, sBJDID, sLBJCLID, fLJ, bHS, ratio, sWHRID, sWHR);
    }

    private static void UpdateBJDHQByCL(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJCLID, double fJG, bool bHS, double ratio, string sWHRID, string sWHR)
    {
      if ((sBJCLID ?? "").Trim().Equals("")) return;
      double fWSJG = bHS ? NumberUtils.RoundX(fJG / (1 + ratio), BJCLPriceDecimal) : fJG;
      double fHSJG = bHS ? fJG : NumberUtils.RoundX(fJG * (1 + ratio), BJCLPriceDecimal);
      List<string> statements = new List<string>();
      statements.Add("update XLXSBJDCLHQ set XLXSBJDCLHQ_WSJG=:pWSJG,XLXSBJDCLHQ_HSJG=:pHSJG,XLXSBJDCLHQ_WHR=:pWHR,XLXSBJDCLHQ_WHRID=:pWHRID,XLXSBJDCLHQ_WHSJ=:pWHSJ"
        + " where XLXSBJDCLHQ_BJDID=:pBJDID and XLXSBJDCLHQ_BJCLID=:pBJCLID");
      statements.Add("insert into XLXSBJDCLHQ(XLXSBJDCLHQ_BJDID,XLXSBJDCLHQ_BJCLID,XLXSBJDCLHQ_WSJG,XLXSBJDCLHQ_HSJG,XLXSBJDCLHQ_WHR,XLXSBJDCLHQ_WHRID,XLXSBJDCLHQ_WHSJ)"
        + " select :pBJDID,:pBJCLID,:pWSJG,:pHSJG,:pWHR,:pWHRID,:pWHSJ"
        + " where not exists(select 1 from XLXSBJDCLHQ where XLXSBJDCLHQ_BJDID=:pBJDID and XLXSBJDCLHQ_BJCLID=:pBJCLID)");
      // the prices that follow the material: the fixed part + the material's price * ratio
      foreach (string[] t in HQTables)
        statements.Add(string.Format("update XLXSBJD{0}HQ set XLXSBJD{0}HQ_WSJG1=:pWSJG,XLXSBJD{0}HQ_HSJG1=:pHSJG,"
          + "XLXSBJD{0}HQ_WSJG=isnull(XLXSBJD{0}HQ_WSJGF,0)+:pWSJG*isnull(XLXSBJD{0}HQ_JGBL1,0),"
          + "XLXSBJD{0}HQ_HSJG=isnull(XLXSBJD{0}HQ_HSJGF,0)+:pHSJG*isnull(XLXSBJD{0}HQ_JGBL1,0),"
          + "XLXSBJD{0}HQ_WHR=:pWHR,XLXSBJD{0}HQ_WHRID=:pWHRID,XLXSBJD{0}HQ_WHSJ=:pWHSJ"
          + " where XLXSBJD{0}HQ_BJDID=:pBJDID and XLXSBJD{0}HQ_JGYBJCLID1=:pBJCLID", t[0]));
      foreach (string statement in statements)
      {
        SQL.Clear();
        SQL.Add(statement);
        SQL.ParamByName("pWSJG").Value = fWSJG;
        SQL.ParamByName("pHSJG").Value = fHSJG;
        SQL.ParamByName("pWHR").Value = sWHR;
        SQL.ParamByName("pWHRID").Value = sWHRID;
        SQL.ParamByName("pWHSJ").Value = DateTime.Now;
        SQL.ParamByName("pBJDID").Value = sBJDID;
        SQL.ParamByName("pBJCLID").Value = sBJCLID.Trim();
        dberp.ExecSQL(SQL);
      }
    }

    #endregion
  }
}
