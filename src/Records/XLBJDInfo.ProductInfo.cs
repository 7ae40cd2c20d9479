using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        // 呼出辅料编制单
        public static void GetXLBZID_DYDJID(string sXLXHID, string sXLGGID, Dictionary<string, string> dicXLXX, string sBJCPFZJS, string sJGBIDS, string sJGFID,string sBJDID,bool bWBBJD)
        {
            // The JGF ID is appended to the JGB ID list so the pricing-detail filters below also
            // cover it. For example, "A,B" plus "C" gives "A,B,C", and "" plus "C" gives "C".
            if (!sJGFID.Equals(""))
            {
                if (!sJGBIDS.Equals(""))
                {
                    sJGBIDS = sJGBIDS + "," + sJGFID;
                }
                else
                {
                    sJGBIDS = sJGFID;
                }
            }
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            DataSet DS;
            MySQL.Clear();
            if (!sXLGGID.Trim().Equals(""))
            {
                MySQL.Add(@" select top 1 XLXSBJCPMRBZDY_XLBZID,XLXSBJCPMRBZDY_DYDJID from XLXSBJCPMRBZDY where XLXSBJCPMRBZDY_XLXHID=:pXLXHID ");//主材默认带辅料时查这张表
                // Rows with a blank spec (' ') are the model-wide default. Sorting the spec
                // descending puts an exact spec match ahead of the blank row, so top 1 picks the
                // spec-specific default when both exist.
                MySQL.Add(@" and (XLXSBJCPMRBZDY_XLGGID = :pXLGGID or XLXSBJCPMRBZDY_XLGGID = ' ') order by XLXSBJCPMRBZDY_XLGGID desc ");//主材默认带辅料时查这张表
                // The default table is matched with '×' turned into '*'. The fallback queries
                // below pass sXLGGID as given.
                MySQL.ParamByName("pXLGGID").Value = sXLGGID.Replace('×', '*'); // 兼容特征码问题
            }
            else
                MySQL.Add(@"  select top 1 XLXSBJCPMRBZDY_XLBZID,XLXSBJCPMRBZDY_DYDJID from XLXSBJCPMRBZDY where XLXSBJCPMRBZDY_XLXHID=:pXLXHID order by XLXSBJCPMRBZDY_XLGGID "); //主材默认带辅料时查这张表
            MySQL.ParamByName("pXLXHID").Value = sXLXHID;
            DS = MyDB.OpenDataSet(MySQL);
            if (DS.Tables[0].Rows.Count > 0)
            {
                // A single default hit is stored under key "0", and the fallback queries are
                // skipped.
                dicXLXX.Add("0", DS.Tables[0].Rows[0]["XLXSBJCPMRBZDY_XLBZID"].ToString().Trim() + '*' + DS.Tables[0].Rows[0]["XLXSBJCPMRBZDY_DYDJID"].ToString().Trim());
            }
            else
            {
                // Without both a model and a spec the fallback lookups are not run, and dicXLXX is
                // left unchanged.
                if (sXLXHID.Trim().Equals("") || sXLGGID.Trim().Equals("")) return;
                // "1" reads the material list (XLXSCLQD) first and falls back to the pricing
                // detail (XLXSJGBMX). Any other value tries them in reverse order. Whichever
                // source runs last fills the result.
                if (sBJCPFZJS.Equals("1"))
                {
                    MySQL.Clear();
                    MySQL.Add(" select XLXSCLQD_XLBZID,XLXSCLQD_DYDJID,");
                    // Components flagged XLBZ_DZSC='Y' all take the largest XLBZ_PX among flagged
                    // components, so they sort together at that position instead of by their own
                    // value. For example, flagged PX values 3 and 8 both sort as 8.
                    MySQL.Add(@"       case when XLBZ_DZSC='Y' then (select isnull(MAX(XLBZ_PX),0) from XLBZ where XLBZ_DZSC = 'Y' ) else XLBZ_PX end as XLBZ_PX ");
                    MySQL.Add("   from XLXSCLQD  ");
                    MySQL.Add("       LEFT JOIN XLBZ ON XLBZ_XLBZID = XLXSCLQD_XLBZID  ");
                    MySQL.Add("       LEFT JOIN XLDYDJB ON XLDYDJB_DYDJID = XLXSCLQD_DYDJID  ");
                    MySQL.Add("   where XLXSCLQD_XLXHID=:pXLXHID and XLXSCLQD_XLGGID =:pXLGGID and XLXSCLQD_WPID = 'ZZZZ'  ");
                    // Components are limited to IDs shorter than 10 characters. When bWBBJD is
                    // false and a sheet ID is given, longer IDs are also let through if that
                    // sheet's requisition detail lists them.
                    if (bWBBJD)
                        MySQL.Add("   and len(XLXSCLQD_XLBZID) <10 ");
                    else
                    {
                        if (!sBJDID.Equals(""))
                        {
                            MySQL.Add("  and (len(XLXSCLQD_XLBZID) <10 or exists(select 1 from XLXSBJYLZDMX left join XLXSBJYLZD on XLXSBJYLZDMX_SQDH = XLXSBJYLZD_SQDH ");
                            MySQL.Add("  where XLXSBJYLZD_BJDID =:pBJDID and XLXSBJYLZDMX_XLBZID = XLXSCLQD_XLBZID))");
                            MySQL.ParamByName("pBJDID").Value = sBJDID;
                        }
                        else
                        {
                            MySQL.Add("   and len(XLXSCLQD_XLBZID) <10 ");
                        }
                    }
                    MySQL.Add("   ORDER BY  XLBZ_PX,XLXSCLQD_XLBZID,XLDYDJB_XH ");
                    MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                    MySQL.ParamByName("pXLGGID").Value = sXLGGID;
                    DS = MyDB.OpenDataSet(MySQL);
                    // An empty material list falls back to the pricing detail, which is also
                    // restricted to the JGB IDs.
                    if (DS.Tables[0].Rows.Count <= 0)
                    {
                        MySQL.Clear();
                        MySQL.Add(" select XLXSJGBMX_XLBZID,XLXSJGBMX_DYDJID,");
                        MySQL.Add(@"       case when XLBZ_DZSC='Y' then (select isnull(MAX(XLBZ_PX),0) from XLBZ where XLBZ_DZSC = 'Y' ) else XLBZ_PX end as XLBZ_PX ");
                        MySQL.Add("   from XLXSJGBMX  ");
                        MySQL.Add("       LEFT JOIN XLBZ ON XLBZ_XLBZID = XLXSJGBMX_XLBZID  ");
                        MySQL.Add("       LEFT JOIN XLDYDJB ON XLDYDJB_DYDJID = XLXSJGBMX_DYDJID  ");
                        MySQL.Add("   where XLXSJGBMX_XLXHID=:pXLXHID and XLXSJGBMX_XLGGID =:pXLGGID  ");
                        if (bWBBJD)
                            MySQL.Add("   and len(XLXSJGBMX_XLBZID) <10 ");
                        else
                        {
                            if (!sBJDID.Equals(""))
                            {
                                MySQL.Add("  and (len(XLXSJGBMX_XLBZID) <10 or exists(select 1 from XLXSBJYLZDMX left join XLXSBJYLZD on XLXSBJYLZDMX_SQDH = XLXSBJYLZD_SQDH ");
                                MySQL.Add("  where XLXSBJYLZD_BJDID =:pBJDID and XLXSBJYLZDMX_XLBZID = XLXSJGBMX_XLBZID))");
                                MySQL.ParamByName("pBJDID").Value = sBJDID;
                            }
                            else
                            {
                                MySQL.Add("   and len(XLXSJGBMX_XLBZID) <10 ");
                            }
                        }
                        MySQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSJGBMX_JGBID", sJGBIDS));
                        MySQL.Add("   ORDER BY  XLBZ_PX,XLXSJGBMX_XLBZID,XLDYDJB_XH ");
                        MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                        MySQL.ParamByName("pXLGGID").Value = sXLGGID;
                        DS = MyDB.OpenDataSet(MySQL);
                    }
                }
                else
                {
                    MySQL.Clear();
                    MySQL.Add(" select XLXSJGBMX_XLBZID,XLXSJGBMX_DYDJID, ");
                    MySQL.Add(@"       case when XLBZ_DZSC='Y' then (select isnull(MAX(XLBZ_PX),0) from XLBZ where XLBZ_DZSC = 'Y' ) else XLBZ_PX end as XLBZ_PX ");
                    MySQL.Add("   from XLXSJGBMX  ");
                    MySQL.Add("       LEFT JOIN XLBZ ON XLBZ_XLBZID = XLXSJGBMX_XLBZID  ");
                    MySQL.Add("       LEFT JOIN XLDYDJB ON XLDYDJB_DYDJID = XLXSJGBMX_DYDJID  ");
                    MySQL.Add("   where XLXSJGBMX_XLXHID=:pXLXHID and XLXSJGBMX_XLGGID =:pXLGGID  ");
                    if (bWBBJD)
                        MySQL.Add("   and len(XLXSJGBMX_XLBZID) <10 ");
                    else
                    {
                        if (!sBJDID.Equals(""))
                        {
                            MySQL.Add("  and (len(XLXSJGBMX_XLBZID) <10 or exists(select 1 from XLXSBJYLZDMX left join XLXSBJYLZD on XLXSBJYLZDMX_SQDH = XLXSBJYLZD_SQDH ");
                            MySQL.Add("  where XLXSBJYLZD_BJDID =:pBJDID and XLXSBJYLZDMX_XLBZID = XLXSJGBMX_XLBZID))");
                            MySQL.ParamByName("pBJDID").Value = sBJDID;
                        }
                        else
                        {
                            MySQL.Add("   and len(XLXSJGBMX_XLBZID) <10 ");
                        }
                    }
                    MySQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSJGBMX_JGBID", sJGBIDS));
                    MySQL.Add("   ORDER BY  XLBZ_PX,XLXSJGBMX_XLBZID,XLDYDJB_XH ");
                    MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                    MySQL.ParamByName("pXLGGID").Value = sXLGGID;
                    DS = MyDB.OpenDataSet(MySQL);
                    // Empty pricing detail falls back to the material list, which has no JGB ID
                    // filter.
                    if (DS.Tables[0].Rows.Count <= 0)
                    {
                        MySQL.Clear();
                        MySQL.Add(" select XLXSCLQD_XLBZID,XLXSCLQD_DYDJID, ");
                        MySQL.Add(@"       case when XLBZ_DZSC='Y' then (select isnull(MAX(XLBZ_PX),0) from XLBZ where XLBZ_DZSC = 'Y' ) else XLBZ_PX end as XLBZ_PX ");
                        MySQL.Add("   from XLXSCLQD  ");
                        MySQL.Add("       LEFT JOIN XLBZ ON XLBZ_XLBZID = XLXSCLQD_XLBZID  ");
                        MySQL.Add("       LEFT JOIN XLDYDJB ON XLDYDJB_DYDJID = XLXSCLQD_DYDJID  ");
                        MySQL.Add("   where XLXSCLQD_XLXHID=:pXLXHID and XLXSCLQD_XLGGID =:pXLGGID and XLXSCLQD_WPID = 'ZZZZ'  ");
                        if (bWBBJD)
                            MySQL.Add("   and len(XLXSCLQD_XLBZID) <10 ");
                        else
                        {
                            if (!sBJDID.Equals(""))
                            {
                                MySQL.Add("  and (len(XLXSCLQD_XLBZID) <10 or exists(select 1 from XLXSBJYLZDMX left join XLXSBJYLZD on XLXSBJYLZDMX_SQDH = XLXSBJYLZD_SQDH ");
                                MySQL.Add("  where XLXSBJYLZD_BJDID =:pBJDID and XLXSBJYLZDMX_XLBZID = XLXSCLQD_XLBZID))");
                                MySQL.ParamByName("pBJDID").Value = sBJDID;
                            }
                            else
                            {
                                MySQL.Add("   and len(XLXSCLQD_XLBZID) <10 ");
                            }
                        }
                        MySQL.Add("   ORDER BY  XLBZ_PX,XLXSCLQD_XLBZID,XLDYDJB_XH ");
                        MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                        MySQL.ParamByName("pXLGGID").Value = sXLGGID;
                        DS = MyDB.OpenDataSet(MySQL);
                    }
                }
                for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                {
                    // Keys run "0", "1", ... in query order, and each value is "XLBZID*DYDJID".
                    // Columns are read by position, so every select list above must keep those two
                    // columns first; XLBZ_PX is there only for ordering. Dictionary.Add throws if
                    // dicXLXX already holds one of these keys.
                    dicXLXX.Add(i.ToString().Trim(), DS.Tables[0].Rows[i][0].ToString().Trim() + '*' + DS.Tables[0].Rows[i][1].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 根据首件的辅料道数-处理方-包来源找出所有的包的集合(包含处理方,处理方还找出来了一次)
        /// </summary>
        /// <param name="sXLXHID"></param>
        /// <param name="sXLGGID"></param>
        /// <param name="sValue"></param>
        /// <param name="sJGBID"></param>
        /// <param name="sLY"></param>
        /// <returns></returns>
        private List<string> GetBJCPValue_XLXSCLQDorXLXSJGBMX(string sXLXHID, string sXLGGID, string sValue, string sJGBID, string sLY)
        {
            // sLY picks the table and the direction. A name containing the DYDJID column returns
            // XLBZIDs for that DYDJID, and one containing the XLBZID column returns DYDJIDs for
            // that XLBZID. Any other name yields no rows. The result is trimmed and de-duplicated,
            // and has no defined order.
            List<string> listValue = new List<string>();
            listValue.Clear();
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            DataSet DS = new DataSet();
            // The XLXSCLQD test comes first, so an sLY naming both tables reads XLXSCLQD.
            if (sLY.Contains("XLXSCLQD"))
            {
                MySQL.Clear();
                if (sLY.Contains("XLXSCLQD_DYDJID"))
                {
                    MySQL.Add("       SELECT  XLXSCLQD_XLBZID FROM XLXSCLQD");
                }
                else if (sLY.Contains("XLXSCLQD_XLBZID"))
                {
                    MySQL.Add("       SELECT  XLXSCLQD_DYDJID FROM XLXSCLQD");
                }
                else
                {
                    MySQL.Add("       SELECT  XLXSCLQD_DYDJID FROM XLXSCLQD");
                }
                MySQL.Add("       left join XLXSBJXLGGTHB on XLXSBJXLGGTHB_XLGGID = XLXSCLQD_XLGGID");
                MySQL.Add("           WHERE 1=1 and XLXSCLQD_XLXHID=:pXLXHID and XLXSBJXLGGTHB_XLGGIDCH  = :pXLGGID and XLXSCLQD_WPID = 'ZZZZ' ");
                if (sLY.Contains("XLXSCLQD_DYDJID"))
                {
                    MySQL.Add("     and  XLXSCLQD_DYDJID=:pDYDJID ");
                    // An empty DYDJID is sent as a single space, the same blank value the queries
                    // elsewhere compare against with ' '.
                    MySQL.ParamByName("pDYDJID").Value = sValue.Equals("") ? " " : sValue;
                }
                else if (sLY.Contains("XLXSCLQD_XLBZID"))
                {
                    MySQL.Add("     and  XLXSCLQD_XLBZID=:pXLBZID ");
                    MySQL.ParamByName("pXLBZID").Value = sValue;
                }
                else
                {
                    // Keeps the statement complete but forces an empty result when sLY names
                    // neither key column.
                    MySQL.Add("    and  1<> 1 ");
                }
                MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                // The spec is matched through the mapping table's XLGGIDCH column, with '*' turned
                // into '×'. This is the reverse of the conversion used for the default-table
                // lookup.
                MySQL.ParamByName("pXLGGID").Value = sXLGGID.Replace('*', '×');
                DS = MyDB.OpenDataSet(MySQL);
            }
            else if (sLY.Contains("XLXSJGBMX"))
            {
                MySQL.Clear();
                if (sLY.Contains("XLXSJGBMX_DYDJID"))
                {
                    MySQL.Add("       SELECT  XLXSJGBMX_XLBZID FROM XLXSJGBMX ");
                }
                else if (sLY.Contains("XLXSJGBMX_XLBZID"))
                {
                    MySQL.Add("       SELECT  XLXSJGBMX_DYDJID FROM XLXSJGBMX ");
                }
                else
                {
                    MySQL.Add("       SELECT  XLXSJGBMX_DYDJID FROM XLXSJGBMX ");
                }
                MySQL.Add("       LEFT JOIN XLXSBJXLGGTHB XLXSBJXLGGTHB_MX3 on XLXSBJXLGGTHB_MX3.XLXSBJXLGGTHB_XLGGID=XLXSJGBMX_XLGGID ");
                MySQL.Add("       WHERE 1=1 and XLXSJGBMX_XLXHID=:pXLXHID and XLXSBJXLGGTHB_MX3.XLXSBJXLGGTHB_XLGGIDCH = :pXLGGID ");
                MySQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSJGBMX_JGBID", sJGBID));

                if (sLY.Contains("XLXSJGBMX_DYDJID"))
                {
                    MySQL.Add("     and  XLXSJGBMX_DYDJID=:pDYDJID ");
                    MySQL.ParamByName("pDYDJID").Value = sValue.Equals("") ? " " : sValue;
                }
                else if (sLY.Contains("XLXSJGBMX_XLBZID"))
                {
                    MySQL.Add("      and  XLXSJGBMX_XLBZID=:pXLBZID ");
                    MySQL.ParamByName("pXLBZID").Value = sValue;
                }
                else
                {
                    MySQL.Add("    and  1<> 1 ");
                }
                MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                MySQL.ParamByName("pXLGGID").Value = sXLGGID.Replace('*', '×');
                DS = MyDB.OpenDataSet(MySQL);
            }

            // If sLY names neither table, DS stays a new DataSet with no tables, hence the
            // Tables.Count test.
            if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                {
                    if (!listValue.Contains(DS.Tables[0].Rows[i][0].ToString().Trim()))
                    {
                        listValue.Add(DS.Tables[0].Rows[i][0].ToString().Trim());
                    }
                }

            }
            return listValue;
        }


        //xlbzbz修改后的读取"部位描述"的方法
        private List<string> GetXLBZMSValue_XLXSCLQDorXLXSJGBMX(string sXLXHID, string sXLGGID, string sValue, string sJGBID, string sLY)
        {
            // Same selection rules as GetBJCPValue_XLXSCLQDorXLXSJGBMX, except that the DYDJID
            // direction returns the component descriptions (XLBZ_XLBZMS) instead of XLBZIDs.
            List<string> listValue = new List<string>();
            listValue.Clear();
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            DataSet DS = new DataSet();
            if (sLY.Contains("XLXSCLQD"))
            {
                MySQL.Clear();
                if (sLY.Contains("XLXSCLQD_DYDJID"))
                {
                    MySQL.Add("       SELECT  XLBZ_XLBZMS FROM XLXSCLQD");
                }
                else if (sLY.Contains("XLXSCLQD_XLBZID"))
                {
                    MySQL.Add("       SELECT  XLXSCLQD_DYDJID FROM XLXSCLQD");
                }
                else
                {
                    MySQL.Add("       SELECT  XLXSCLQD_DYDJID FROM XLXSCLQD");
                }
                MySQL.Add("       left join XLXSBJXLGGTHB on XLXSBJXLGGTHB_XLGGID = XLXSCLQD_XLGGID");
                // Left join: a row with no XLBZ match gives an empty description, which is added
                // once like any other value.
                MySQL.Add("       left join XLBZ on XLBZ_XLBZID=XLXSCLQD_XLBZID ");
                MySQL.Add("           WHERE 1=1 and XLXSCLQD_XLXHID=:pXLXHID and XLXSBJXLGGTHB_XLGGIDCH  = :pXLGGID and XLXSCLQD_WPID = 'ZZZZ' ");
                if (sLY.Contains("XLXSCLQD_DYDJID"))
                {
                    MySQL.Add("     and  XLXSCLQD_DYDJID=:pDYDJID ");
                    MySQL.ParamByName("pDYDJID").Value = sValue.Equals("") ? " " : sValue;
                }
                else if (sLY.Contains("XLXSCLQD_XLBZID"))
                {
                    MySQL.Add("     and  XLXSCLQD_XLBZID=:pXLBZID ");
                    MySQL.ParamByName("pXLBZID").Value = sValue;
                }
                else
                {
                    MySQL.Add("    and  1<> 1 ");
                }
                MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                MySQL.ParamByName("pXLGGID").Value = sXLGGID.Replace('*', '×');
                DS = MyDB.OpenDataSet(MySQL);
            }
            else if (sLY.Contains("XLXSJGBMX"))
            {
                MySQL.Clear();
                if (sLY.Contains("XLXSJGBMX_DYDJID"))
                {
                    MySQL.Add("       SELECT  XLBZ_XLBZMS FROM XLXSJGBMX ");
                }
                else if (sLY.Contains("XLXSJGBMX_XLBZID"))
                {
                    MySQL.Add("       SELECT  XLXSJGBMX_DYDJID FROM XLXSJGBMX ");
                }
                else
                {
                    MySQL.Add("       SELECT  XLXSJGBMX_DYDJID FROM XLXSJGBMX ");
                }
                MySQL.Add("       LEFT JOIN XLXSBJXLGGTHB XLXSBJXLGGTHB_MX3 on XLXSBJXLGGTHB_MX3.XLXSBJXLGGTHB_XLGGID=XLXSJGBMX_XLGGID ");
                MySQL.Add("       left join XLBZ on XLBZ_XLBZID=XLXSJGBMX_XLBZID ");
                MySQL.Add("       WHERE 1=1 and XLXSJGBMX_XLXHID=:pXLXHID and XLXSBJXLGGTHB_MX3.XLXSBJXLGGTHB_XLGGIDCH = :pXLGGID ");
                MySQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSJGBMX_JGBID", sJGBID));
                if (sLY.Contains("XLXSJGBMX_DYDJID"))
                {
                    MySQL.Add("     and  XLXSJGBMX_DYDJID=:pDYDJID ");
                    MySQL.ParamByName("pDYDJID").Value = sValue.Equals("") ? " " : sValue;
                }
                else if (sLY.Contains("XLXSJGBMX_XLBZID"))
                {
                    MySQL.Add("      and  XLXSJGBMX_XLBZID=:pXLBZID ");
                    MySQL.ParamByName("pXLBZID").Value = sValue;
                }
                else
                {
                    MySQL.Add("    and  1<> 1 ");
                }
                MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                MySQL.ParamByName("pXLGGID").Value = sXLGGID.Replace('*', '×');
                DS = MyDB.OpenDataSet(MySQL);
            }

            if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                {
                    if (!listValue.Contains(DS.Tables[0].Rows[i][0].ToString().Trim()))
                    {
                        listValue.Add(DS.Tables[0].Rows[i][0].ToString().Trim());
                    }
                }

            }
            return listValue;
        }

        /// <summary>
        /// 补间单用料的责任颜色默认小类的颜色
        /// </summary>
        /// <param name="sXLXHID"></param>
        /// <param name="sXLGGID"></param>
        /// <param name="sXLYSID"></param>
        /// <returns></returns>
        public static string GetDefaultYSID(string sXLXHID, string sXLGGID, string sXLYSID)
        {
            // A null or empty colour becomes "BK", which is also the result when no default row
            // qualifies.
            if (string.IsNullOrEmpty(sXLYSID)) sXLYSID = "BK";
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            // A null sXLXHID throws here. An empty one skips the lookup and returns the incoming
            // colour, or "BK".
            if (!sXLXHID.Equals(""))
            {
                Dictionary<string, string> newdic = XLBJDUtils.GetXXJGIDByXLGGID(sXLGGID, sXLXHID);
                MySQL.Add("select XLXSBJCPYS_XLYSID,");
                // Rank 1 means both the family model and XXJGID match. Rank 2 means the family
                // model is set and XXJGID is blank. Rank 3 means both are blank. Every other
                // combination is 9999. The lowest rank wins.
                MySQL.Add(" case  WHEN XLXSBJCPYS_XLJBXHID<>' ' and XLXSBJCPYS_XXJGID<>' ' and XLXSBJCPYS_XXJGID=:pXXJGID then 1");
                MySQL.Add("       WHEN XLXSBJCPYS_XLJBXHID<>' ' and XLXSBJCPYS_XXJGID=' ' then 2");
                MySQL.Add("       WHEN XLXSBJCPYS_XLJBXHID=' ' and XLXSBJCPYS_XXJGID=' ' then 3");
                MySQL.Add("  else 9999 END AS PX,");
                MySQL.Add("  XLXSBJCPYS_XLJBXHID,XLXSBJCPYS_XXJGID");
                MySQL.Add(" from XLXSBJCPYS");
                MySQL.Add(" where 1=1");
                // Only colour rows of the model's product use (CPYT) are candidates, and only if
                // their family model is the model's own or blank.
                MySQL.Add("   and exists(select 1 from XLXHB where XLXHB_XLXHID=:pXLXHID and XLXHB_CPYT=XLXSBJCPYS_CPYT)");
                MySQL.Add("   and (XLXSBJCPYS_XLJBXHID =' '");
                MySQL.Add("        or exists(select 1 from XLXHB where XLXHB_XLXHID=:pXLXHID and XLXHB_XLJBXHID=XLXSBJCPYS_XLJBXHID)) ");
                MySQL.Add(" order by PX,XLXSBJCPYS_XLJBXHID,XLXSBJCPYS_XXJGID ");
                MySQL.ParamByName("pXLXHID").Value = sXLXHID;
                // newdic must contain the "XXJGID" key, or the indexer throws.
                MySQL.ParamByName("pXXJGID").Value = newdic["XXJGID"];
                DataSet DS = MyDB.OpenDataSet(MySQL);
                if (DS.Tables[0].Rows.Count > 0)
                {
                    // A best row ranked 9999 is no real default, so the incoming colour is kept.
                    if (!DS.Tables[0].Rows[0]["PX"].ToString().Trim().Equals("9999"))
                    {
                        sXLYSID = DS.Tables[0].Rows[0]["XLXSBJCPYS_XLYSID"].ToString().Trim();
                    }
                }
            }
            return sXLYSID;
        }

        public static string GetDefaultYSID(string sXLXHID, string sXLGGID)
        {
            return GetDefaultYSID(sXLXHID, sXLGGID, "");
        }

        /// <summary>
        /// 获取辅料计量单位 根据聚类型
        /// </summary>
        /// <param name="sXLXHID"></param>
        /// <returns></returns>
        public static string GetMRJLDWByJBXH(string sXLXHID)
        {
            if (sXLXHID.Equals(""))
                return "";
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            // There is no order by, so when a family model has several units, which one comes back
            // is not fixed.
            MySQL.Add(@"select XLXSBJCPJLDW_JLDW 
                        from XLXSBJCPJLDW
                        where exists (select 1 from XLXHB where XLXHB_XLXHID=:pXLXHID  and XLXSBJCPJLDW_XLJBXHID=XLXHB_XLJBXHID)");
            MySQL.ParamByName("pXLXHID").Value = sXLXHID;
            DataSet DS = MyDB.OpenDataSet(MySQL);
            // "" means no unit is set for the model's family model, the same result as for an
            // empty model ID.
            if (DS.Tables[0].Rows.Count <= 0)
                return "";
            return DS.Tables[0].Rows[0][0].ToString().Trim();
        }

        /// <summary>
        /// 获取补间单辅料对比单信息 sBJDID补间单号
        /// </summary>
        /// <param name="sBJDID">补间单号</param>
        /// <returns></returns>
        private Dictionary<string, Dictionary<string, XLCLQDLEntity>> GetCLQDTable(string sBJDID)
        {
            Dictionary<string, Dictionary<string, XLCLQDLEntity>> dicCLQD = new Dictionary<string, Dictionary<string, XLCLQDLEntity>>();
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            MySQL.Add(@"select XLXSBJDMX_BJCP,XLXSBJDMX_XLXHID,XLXSBJDMX_XLGGID,XLXSBJDMX_XLBZID,XLXSBJDMX_DYDJID,XLXSBJDMX_XSSX ");
            // Slots 01 to 80 each add four columns. For example, slot 7 adds XLXSCLQD_SL07,
            // XLXSCLQD_SHL07, XLXSCLQD_CLJGBL07 and XLXSCLQDWL_WLID07. This count must match the
            // read loop below.
            for (int i = 1; i <= 80; i++)
            {
                MySQL.Add(string.Format(@",XLXSCLQD_SL{0},XLXSCLQD_SHL{0},XLXSCLQD_CLJGBL{0},XLXSCLQDWL_WLID{0} ", i.ToString().PadLeft(2, '0')));
            }
            MySQL.Add(@"  from XLXSBJDMX
                    left join XLXSCLQD on XLXSCLQD_XLXHID=XLXSBJDMX_XLXHID  and XLXSCLQD_XLGGID=XLXSBJDMX_XLGGID and  XLXSCLQD_XLBZID=XLXSBJDMX_XLBZID and  XLXSCLQD_DYDJID=XLXSBJDMX_DYDJID
                    left join XLXSCLQDWL on XLXSCLQDWL_JGCZBID=XLXSCLQD_JGCZBID and XLXSCLQDWL_JGCZBBBID=XLXSCLQD_JGCZBBBID and XLXSCLQDWL_JGCZBXH=XLXSCLQD_JGCZBXH and XLXSCLQDWL_DRHH=XLXSCLQD_DRHH
                    where XLXSBJDMX_BJDID=:pBJDID 
                    order by XLXSBJDMX_XSSX  ");
            MySQL.ParamByName("pBJDID").Value = sBJDID;
            DataSet DS = MyDB.OpenDataSet(MySQL);
            for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
            {
                Dictionary<string, XLCLQDLEntity> dicCLQDL = new Dictionary<string, XLCLQDLEntity>();
                string XLXHID = DS.Tables[0].Rows[i]["XLXSBJDMX_XLXHID"].ToString().Trim();
                string XLGGID = DS.Tables[0].Rows[i]["XLXSBJDMX_XLGGID"].ToString().Trim();
                string XLBZID = DS.Tables[0].Rows[i]["XLXSBJDMX_XLBZID"].ToString().Trim();
                string DYDJID = DS.Tables[0].Rows[i]["XLXSBJDMX_DYDJID"].ToString().Trim();
                string XSSX = DS.Tables[0].Rows[i]["XLXSBJDMX_XSSX"].ToString().Trim();
                // XSSX is part of the key, so the same component repeated on a sheet stays
                // separate. When the joins return several rows for one key, only the first is
                // read.
                string Key = XLXHID + "|" + XLGGID + "|" + XLBZID + "|" + DYDJID + "|" + XSSX;
                if (!dicCLQD.ContainsKey(Key))
                {
                    for (int j = 1; j <= 80; j++)
                    {
                        string CLQDL = j.ToString().PadLeft(2, '0');
                        double CLSL = CMISproConvert.StrToFloat(DS.Tables[0].Rows[i][@"XLXSCLQD_SL" + CLQDL].ToString().Trim(), 0);
                        double SHL = CMISproConvert.StrToFloat(DS.Tables[0].Rows[i][@"XLXSCLQD_SHL" + CLQDL].ToString().Trim(), 0);
                        double CLJGBL = CMISproConvert.StrToFloat(DS.Tables[0].Rows[i][@"XLXSCLQD_CLJGBL" + CLQDL].ToString().Trim(), 0);
                        string WLID = DS.Tables[0].Rows[i]["XLXSCLQDWL_WLID" + CLQDL].ToString().Trim();
                        // Only slots with a positive quantity are kept. Empty fields from the left
                        // joins arrive as "".
                        if (CLSL > 0)
                        {

                            XLCLQDLEntity DXLXSCLQD = new XLCLQDLEntity();
                            DXLXSCLQD.MaterialListColumn = CLQDL;
                            DXLXSCLQD.MaterialQuantity = CLSL;
                            DXLXSCLQD.LossRate = SHL;
                            DXLXSCLQD.MaterialPriceRatio = CLJGBL;
                            DXLXSCLQD.WLID = WLID;
                            dicCLQDL.Add(CLQDL, DXLXSCLQD);
                        }
                    }
                    // A line with no positive slot is left out of the result entirely, so callers
                    // must not expect every sheet line as a key.
                    if (dicCLQDL.Count > 0)
                        dicCLQD.Add(Key, dicCLQDL);
                }
            }
            return dicCLQD;
        }

        /// <summary>
        /// 获取补间单成本明细 sBJDID补间单号
        /// </summary>
        /// <param name="sBJDID"></param>
        /// <returns></returns>
        private DataSet GetCLCBTable(string sBJDID)
        {
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            MySQL.Add(" select XLXSBJDMX_BJCP,XLXSBJDMX_XLXHID,XLXSBJDMX_XLGGID,XLXSBJDMX_XLBZID,XLXSBJDMX_DYDJID,XLXSBJDMX_XSSX ");
            // Same 80 slots as GetCLQDTable, with quantity, unit price and material ID per slot.
            // For example, slot 12 reads XLXSBJDCLCB_CLSL12.
            for (int i = 1; i <= 80; i++)
            {
                string CLQDL = i.ToString().PadLeft(2, '0');
                MySQL.Add(string.Format(@",XLXSBJDCLCB_CLSL{0},XLXSBJDCLCB_CLDJ{0},XLXSBJDCLCB_CLID{0} ", CLQDL));
            }
            MySQL.Add(" from XLXSBJDCLCB  ");
            // Left join from the cost rows: a cost row without a matching sheet line (same BJDID
            // and XH) still comes back, with empty line columns.
            MySQL.Add(" left join XLXSBJDMX on XLXSBJDMX_BJDID=XLXSBJDCLCB_BJDID and XLXSBJDMX_XH=XLXSBJDCLCB_XH  ");
            MySQL.Add(" where XLXSBJDCLCB_BJDID=:pBJDID ");
            MySQL.ParamByName("pBJDID").Value = sBJDID;
            return MyDB.OpenDataSet(MySQL);
        }

        /// <summary>
        /// 获取材料名称对象
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetCLMCDic()
        {
            Dictionary<string, string> dicResult = new Dictionary<string, string>();
            TDatabase MyDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder MySQL = new QueryBuilder(MyDB);
            MySQL.Clear();
            MySQL.Add(@"select XLXSBJCL_BJCLID,XLXSBJCL_BJCLMC
                     from XLXSBJCL where 1=1 ");
            DataSet TempDs = MyDB.OpenDataSet(MySQL);
            for (int i = 0; i < TempDs.Tables[0].Rows.Count; i++)
            {
                string OLD_CLID = TempDs.Tables[0].Rows[i]["XLXSBJCL_BJCLID"].ToString().Trim();//曾用辅料编号
                string sDWMC = TempDs.Tables[0].Rows[i]["XLXSBJCL_BJCLMC"].ToString().Trim();//辅料名称
                // IDs are trimmed before use, so IDs that differ only in trailing spaces collapse
                // to one key. The first name read for that key is kept.
                if (!dicResult.ContainsKey(OLD_CLID))
                    dicResult.Add(OLD_CLID, sDWMC);
            }
            return dicResult;
        }
    }
}
