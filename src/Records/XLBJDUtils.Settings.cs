using System;
using System.Collections.Generic;
using BraraRia.N_MISPRO.Data;
using System.Data;

namespace BraraRia.Records
{
  public partial class XLBJDUtils
  {
    /// <summary>
    /// 根据报价分类ID获取报价分类信息(XLXSBJFL)
    /// </summary>
    /// <param name="sBJFLID">报价分类ID</param>
    /// <returns>报价分类信息; an object with "" in every column when the category does not exist</returns>
    public static QuotationCategory GetBJFLXX(string sBJFLID)
    {
      return ReadRow(new QuotationCategory(), "select * from XLXSBJFL where XLXSBJFL_BJFLID=:pKey", (sBJFLID ?? "").Trim());
    }

    /// <summary>
    /// 根据报价单ID获取该报价单的报价分类信息
    /// </summary>
    /// <param name="sBJDID">报价单ID</param>
    /// <returns>报价分类信息; the empty object when the quotation or its category does not exist</returns>
    public static QuotationCategory GetBJFLXXByBJDID(string sBJDID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJD_BJFLID from XLXSBJD where XLXSBJD_BJDID=:pBJDID ");
      sql.ParamByName("pBJDID").Value = (sBJDID ?? "").Trim();
      DataSet myData = DBERP.OpenDataSet(sql);
      string sBJFLID = "";
      if (myData.Tables[0].Rows.Count > 0)
        sBJFLID = myData.Tables[0].Rows[0]["XLXSBJD_BJFLID"].ToString().Trim();
      return GetBJFLXX(sBJFLID);
    }

    /// <summary>
    /// 根据模块号获取报价参数配置(XLXSBJPZ)
    /// </summary>
    /// <param name="umid">模块号</param>
    /// <returns>报价参数配置; an object with "" in every column when the module has no row</returns>
    public static ParameterSettings GetXLXSBJPZXX(int umid)
    {
      return ReadRow(new ParameterSettings(), "select * from XLXSBJPZ where XLXSBJPZ_UMID=:pKey", umid);
    }

    /// <summary>
    /// 根据因子ID获取调整因子信息(XLXSTZYZ)
    /// </summary>
    /// <param name="sYZID">因子ID</param>
    /// <returns>因子信息; XLXSTZYZ_YZID is "" when the factor does not exist</returns>
    public static TZYZXX GetYZXXByYZID(string sYZID)
    {
      return ReadRow(new TZYZXX(), "select * from XLXSTZYZ where XLXSTZYZ_YZID=:pKey order by XLXSTZYZ_JGBID", (sYZID ?? "").Trim());
    }

    /// <summary>
    /// Fills the object's string properties from the columns of the same name of the statement's
    /// first row (trimmed); without a row they stay "".
    /// </summary>
    private static T ReadRow<T>(T target, string sSql, object oKey)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add(sSql);
      sql.ParamByName("pKey").Value = oKey;
      DataTable table = DBERP.OpenDataSet(sql).Tables[0];
      if (table.Rows.Count == 0) return target;
      foreach (System.Reflection.PropertyInfo property in typeof(T).GetProperties())
        if (property.PropertyType == typeof(string) && table.Columns.Contains(property.Name))
          property.SetValue(target, table.Rows[0][property.Name].ToString().Trim());
      return target;
    }

    /// <summary>
    /// 根据明细编号获取价格表目录(XLXSJGB)
    /// </summary>
    /// <param name="type">明细编号, e.g. "BJD"</param>
    /// <returns>该明细编号下的价格表, in price-table ID order</returns>
    public static List<JGBMLXX> GetXLXSJGBXXList(string type)
    {
      List<JGBMLXX> jgbList = new List<JGBMLXX>();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSJGB_JGBID,XLXSJGB_TJYS ");
      sql.Add("from XLXSJGB ");
      sql.Add("where XLXSJGB_MXBH=:pMXBH ");
      sql.Add("order by XLXSJGB_JGBID");
      sql.ParamByName("pMXBH").Value = (type ?? "").Trim();
      DataSet myData = DBERP.OpenDataSet(sql);
      for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
      {
        JGBMLXX jgbxx = new JGBMLXX();
        jgbxx.XLXSJGB_JGBID = myData.Tables[0].Rows[i]["XLXSJGB_JGBID"].ToString().Trim();
        jgbxx.XLXSJGB_TJYS = myData.Tables[0].Rows[i]["XLXSJGB_TJYS"].ToString().Trim();
        jgbList.Add(jgbxx);
      }
      return jgbList;
    }
  }
}
