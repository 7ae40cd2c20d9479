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
      QuotationCategory bjflxx = new QuotationCategory();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJFL_MXBH,XLXSBJFL_CJGS,XLXSBJFL_BJDHQLY,XLXSBJFL_BJBM,XLXSBJFL_JGBBJBM,XLXSBJFL_BJDHQLJBM,");
      sql.Add("       XLXSBJFL_BJJCLLX,XLXSBJFL_LJJCLLX,XLXSBJFL_ZDXJJCLLX,XLXSBJFL_CPBJMRXSWS,");
      sql.Add("       XLXSBJFL_XSTZCPBJ,XLXSBJFL_XSTZZDXJ,XLXSBJFL_XSTZBJJE,XLXSBJFL_XSZDXJ,");
      sql.Add("       XLXSBJFL_XSBJDHQLJ,XLXSBJFL_XSLJ,XLXSBJFL_XSJGBJJ,XLXSBJFL_XSJCL,XLXSBJFL_XSLJJCL,XLXSBJFL_XSJSJ,XLXSBJFL_JLBJDHQ,");
      sql.Add("       XLXSBJFL_JYF,XLXSBJFL_YFWLID,XLXSBJFL_BJHYF,XLXSBJFL_JMBGSYZID,XLXSBJFL_JMBGSBM,XLXSBJFL_TZCLHQ,");
      sql.Add("       XLXSBJFL_TBJCLID,XLXSBJFL_LBJCLID,XLXSBJFL_ZLGZCLS,XLXSBJFL_TZJGBBJ,XLXSBJFL_TZBJDHQLJ,XLXSBJFL_XTCPBJYZ,");
      sql.Add("       XLXSBJFL_LRBJCPWPID,XLXSBJFL_XSYLRYZID,XLXSBJFL_XSYKJJGHJ,XLXSBJFL_XSYKJJGLM ");
      sql.Add("from XLXSBJFL ");
      sql.Add("where XLXSBJFL_BJFLID=:pBJFLID ");
      sql.ParamByName("pBJFLID").Value = (sBJFLID ?? "").Trim();
      DataSet myData = DBERP.OpenDataSet(sql);
      if (myData.Tables[0].Rows.Count > 0)
      {
        DataRow dr = myData.Tables[0].Rows[0];
        bjflxx.XLXSBJFL_MXBH = dr["XLXSBJFL_MXBH"].ToString().Trim();
        bjflxx.XLXSBJFL_CJGS = dr["XLXSBJFL_CJGS"].ToString().Trim();
        bjflxx.XLXSBJFL_BJDHQLY = dr["XLXSBJFL_BJDHQLY"].ToString().Trim();
        bjflxx.XLXSBJFL_BJBM = dr["XLXSBJFL_BJBM"].ToString().Trim();
        bjflxx.XLXSBJFL_JGBBJBM = dr["XLXSBJFL_JGBBJBM"].ToString().Trim();
        bjflxx.XLXSBJFL_BJDHQLJBM = dr["XLXSBJFL_BJDHQLJBM"].ToString().Trim();
        bjflxx.XLXSBJFL_BJJCLLX = dr["XLXSBJFL_BJJCLLX"].ToString().Trim();
        bjflxx.XLXSBJFL_LJJCLLX = dr["XLXSBJFL_LJJCLLX"].ToString().Trim();
        bjflxx.XLXSBJFL_ZDXJJCLLX = dr["XLXSBJFL_ZDXJJCLLX"].ToString().Trim();
        bjflxx.XLXSBJFL_CPBJMRXSWS = dr["XLXSBJFL_CPBJMRXSWS"].ToString().Trim();
        bjflxx.XLXSBJFL_XSTZCPBJ = dr["XLXSBJFL_XSTZCPBJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSTZZDXJ = dr["XLXSBJFL_XSTZZDXJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSTZBJJE = dr["XLXSBJFL_XSTZBJJE"].ToString().Trim();
        bjflxx.XLXSBJFL_XSZDXJ = dr["XLXSBJFL_XSZDXJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSBJDHQLJ = dr["XLXSBJFL_XSBJDHQLJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSLJ = dr["XLXSBJFL_XSLJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSJGBJJ = dr["XLXSBJFL_XSJGBJJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSJCL = dr["XLXSBJFL_XSJCL"].ToString().Trim();
        bjflxx.XLXSBJFL_XSLJJCL = dr["XLXSBJFL_XSLJJCL"].ToString().Trim();
        bjflxx.XLXSBJFL_XSJSJ = dr["XLXSBJFL_XSJSJ"].ToString().Trim();
        bjflxx.XLXSBJFL_JLBJDHQ = dr["XLXSBJFL_JLBJDHQ"].ToString().Trim();
        bjflxx.XLXSBJFL_JYF = dr["XLXSBJFL_JYF"].ToString().Trim();
        bjflxx.XLXSBJFL_YFWLID = dr["XLXSBJFL_YFWLID"].ToString().Trim();
        bjflxx.XLXSBJFL_BJHYF = dr["XLXSBJFL_BJHYF"].ToString().Trim();
        bjflxx.XLXSBJFL_JMBGSYZID = dr["XLXSBJFL_JMBGSYZID"].ToString().Trim();
        bjflxx.XLXSBJFL_JMBGSBM = dr["XLXSBJFL_JMBGSBM"].ToString().Trim();
        bjflxx.XLXSBJFL_TZCLHQ = dr["XLXSBJFL_TZCLHQ"].ToString().Trim();
        bjflxx.XLXSBJFL_TBJCLID = dr["XLXSBJFL_TBJCLID"].ToString().Trim();
        bjflxx.XLXSBJFL_LBJCLID = dr["XLXSBJFL_LBJCLID"].ToString().Trim();
        bjflxx.XLXSBJFL_ZLGZCLS = dr["XLXSBJFL_ZLGZCLS"].ToString().Trim();
        bjflxx.XLXSBJFL_TZJGBBJ = dr["XLXSBJFL_TZJGBBJ"].ToString().Trim();
        bjflxx.XLXSBJFL_TZBJDHQLJ = dr["XLXSBJFL_TZBJDHQLJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XTCPBJYZ = dr["XLXSBJFL_XTCPBJYZ"].ToString().Trim();
        bjflxx.XLXSBJFL_LRBJCPWPID = dr["XLXSBJFL_LRBJCPWPID"].ToString().Trim();
        bjflxx.XLXSBJFL_XSYLRYZID = dr["XLXSBJFL_XSYLRYZID"].ToString().Trim();
        bjflxx.XLXSBJFL_XSYKJJGHJ = dr["XLXSBJFL_XSYKJJGHJ"].ToString().Trim();
        bjflxx.XLXSBJFL_XSYKJJGLM = dr["XLXSBJFL_XSYKJJGLM"].ToString().Trim();
      }
      return bjflxx;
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
      ParameterSettings pzxx = new ParameterSettings();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSBJPZ_BJDWQFZ,XLXSBJPZ_CLJGXSWS,XLXSBJPZ_TDTGSCLID,XLXSBJPZ_LDTGSCLID,");
      sql.Add("       XLXSBJPZ_XMMCCZCF,XLXSBJPZ_XSZBXX,XLXSBJPZ_ZDQRWPID,XLXSBJPZ_ZDZD ");
      sql.Add("from XLXSBJPZ ");
      sql.Add("where XLXSBJPZ_UMID=:pUMID ");
      sql.ParamByName("pUMID").Value = umid;
      DataSet myData = DBERP.OpenDataSet(sql);
      if (myData.Tables[0].Rows.Count > 0)
      {
        DataRow dr = myData.Tables[0].Rows[0];
        pzxx.XLXSBJPZ_BJDWQFZ = dr["XLXSBJPZ_BJDWQFZ"].ToString().Trim();
        pzxx.XLXSBJPZ_CLJGXSWS = dr["XLXSBJPZ_CLJGXSWS"].ToString().Trim();
        pzxx.XLXSBJPZ_TDTGSCLID = dr["XLXSBJPZ_TDTGSCLID"].ToString().Trim();
        pzxx.XLXSBJPZ_LDTGSCLID = dr["XLXSBJPZ_LDTGSCLID"].ToString().Trim();
        pzxx.XLXSBJPZ_XMMCCZCF = dr["XLXSBJPZ_XMMCCZCF"].ToString().Trim();
        pzxx.XLXSBJPZ_XSZBXX = dr["XLXSBJPZ_XSZBXX"].ToString().Trim();
        pzxx.XLXSBJPZ_ZDQRWPID = dr["XLXSBJPZ_ZDQRWPID"].ToString().Trim();
        pzxx.XLXSBJPZ_ZDZD = dr["XLXSBJPZ_ZDZD"].ToString().Trim();
      }
      return pzxx;
    }

    /// <summary>
    /// 根据因子ID获取调整因子信息(XLXSTZYZ)
    /// </summary>
    /// <param name="sYZID">因子ID</param>
    /// <returns>因子信息; XLXSTZYZ_YZID is "" when the factor does not exist</returns>
    public static TZYZXX GetYZXXByYZID(string sYZID)
    {
      TZYZXX yzxx = new TZYZXX();
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("select XLXSTZYZ_YZID,XLXSTZYZ_YZMC,XLXSTZYZ_JJFS,XLXSTZYZ_JGBID ");
      sql.Add("from XLXSTZYZ ");
      sql.Add("where XLXSTZYZ_YZID=:pYZID ");
      sql.Add("order by XLXSTZYZ_JGBID");
      sql.ParamByName("pYZID").Value = (sYZID ?? "").Trim();
      DataSet myData = DBERP.OpenDataSet(sql);
      if (myData.Tables[0].Rows.Count > 0)
      {
        DataRow dr = myData.Tables[0].Rows[0];
        yzxx.XLXSTZYZ_YZID = dr["XLXSTZYZ_YZID"].ToString().Trim();
        yzxx.XLXSTZYZ_YZMC = dr["XLXSTZYZ_YZMC"].ToString().Trim();
        yzxx.XLXSTZYZ_JJFS = dr["XLXSTZYZ_JJFS"].ToString().Trim();
        yzxx.XLXSTZYZ_JGBID = dr["XLXSTZYZ_JGBID"].ToString().Trim();
      }
      return yzxx;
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
