/*
 * Recalculates the wage price XLXSBJDMX_CJ of a quotation's detail rows from the formula stored on
 * its quotation category, and adjusts the per-row factor columns XLXSBJDJJYZ_YZZ01..20 before and
 * after that. Which factor sits in which column is found by name, by looking up JZ01 to JZ20
 * through GetYZXXByYZID. A first pass scales or zeroes some factors and adds 附加属性 into 销售毛利. CJ is
 * then reset and recomputed by a merge whose SET expression is the rewritten formula. A second
 * pass scales factors by CJ/100 and finally builds 增值税成本 from the others. Each statement touches
 * only rows of the quotation that belong to calculation run VnewID in V_XSBJJSJGB, and each runs
 * on the caller's QueryBuilder, which every step clears and refills.
 */
using System;
using System.Text.RegularExpressions;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;


namespace BraraRia.Records
{
    public partial class XLBJDUtils
    {

        /// <summary>
        /// The steps depend on their order: the second pass reads the CJ written by the formula
        /// merge, and 增值税成本 sums factors that earlier steps have already scaled. sJGBID is used
        /// only as an argument to XLBJDCalcUtils.UpdateCLSH.
        /// </summary>
        public static void UpdateCJGS(TDatabase dberp,QueryBuilder SQL,string sJGBID,string sBJDID,int VnewID)
        {
            // Number of decimal places for the RoundFix that wraps the formula result in the CJ
            // merge.
            int nDPrc = 5;
            string szGS = "";
            string szGSMXBH = "";

            //找到工艺报价单 流程 的 报价单全部主表
            QuotationCategory oBJFLXX = XLBJDUtils.GetBJFLXXByBJDID(sBJDID);

            // True when the quotation header XLXSBJD has XLXSBJD_JZBJHS = 'Y'. It selects
            // XLXSCLQD_JGBHSCB instead of XLXSCLQD_JGBWSCB in the 其他损耗 and 风险余量 merges, and it
            // skips the division by 1.13 for 包装费. The ID has its quotes doubled because it is
            // spliced into the text rather than bound as a parameter.
            Boolean sIsJZBJ = CMISproDataBase.ExistsRecord("DBERP", string.Format("select 1 from XLXSBJD where XLXSBJD_BJDID='{0}' and XLXSBJD_JZBJHS='Y' ", (sBJDID ?? "").Replace("'", "''")));

            //工价包是否为空
            if (!string.IsNullOrEmpty(oBJFLXX.XLXSBJFL_CJGS))
            {
                // Each nPos_ holds the 1-based slot (01..20) of a named factor. 0 means the name
                // was not found, which turns off the combined update that needs it.
                int nPos_SCDF = 0;
                int nPos_QTSH = 0;
                int nPos_GJ = 0;
                int nPos_FXYL = 0;
                int nPos_PTF = 0;
                int nPos_XSML = 0;
                int nPos_ZJF = 0;
                int nPos_FJSX = 0;
                int nPos_ZZS = 0;
                // Slot nn is resolved by name through GetYZXXByYZID("JZnn"). If two slots carry
                // the same name, each gets the per-slot update, but the recorded position is the
                // last one.
                for (int i = 1; i <= 20; i++)
                {
                    // 其他损耗: UpdateCLSH runs first in QTCLSH mode. The factor is then multiplied by
                    // a percentage taken from the XLXSCLQD row with the same XLXHID, XLGGID,
                    // XLBZID and DYDJID and WPID 'ZZZZ'. For example, a factor of 3 with a ratio
                    // of 120 gives 3.6. If no such row exists, isnull makes the ratio 0 and the
                    // factor becomes 0.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "其他损耗")
                    {
                        XLBJDCalcUtils.UpdateCLSH(dberp, SQL, sJGBID, sBJDID, "QTCLSH");
                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSCLQD_JGBWSCB,XLXSCLQD_JGBHSCB from XLXSBJDMX   ");
                        SQL.Add(" left join XLXSCLQD on XLXSCLQD_XLXHID=XLXSBJDMX_XLXHID and XLXSCLQD_XLGGID=XLXSBJDMX_XLGGID and  XLXSCLQD_XLBZID=XLXSBJDMX_XLBZID and XLXSCLQD_DYDJID=XLXSBJDMX_DYDJID and XLXSCLQD_WPID='ZZZZ'  ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        // This exists filter appears in nearly every statement. It keeps only rows
                        // listed for run VnewID whose WGCPBZ and JGFBZ are not 'Y'. Because <> is
                        // unknown against null, rows where either flag is null are left out as
                        // well.
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        if (sIsJZBJ)
                        {
                            SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*isnull(XLXSCLQD_JGBHSCB,0)/100.0 ");
                        }
                        else
                        {
                            SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*isnull(XLXSCLQD_JGBWSCB,0)/100.0 ");
                        }
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }
                    // 包装费: two merges set the factor to 0 for rows whose model's XLXHB_DTCLID
                    // equals one of two IDs read through GetXLXSBJPZXX. Each merge has its own row
                    // test. The values that remain are then divided by 1.13 unless sIsJZBJ is set.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "包装费")
                    {
                        string szTDTGSCLID = "";
                        string szLDTGSCLID = "";
                        ParameterSettings oXLXSBJPZXX = GetXLXSBJPZXX(100860063);
                        if (!string.IsNullOrEmpty(oXLXSBJPZXX.XLXSBJPZ_TDTGSCLID)) szTDTGSCLID = oXLXSBJPZXX.XLXSBJPZ_TDTGSCLID;
                        if (!string.IsNullOrEmpty(oXLXSBJPZXX.XLXSBJPZ_LDTGSCLID)) szLDTGSCLID = oXLXSBJPZXX.XLXSBJPZ_LDTGSCLID;
                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH  ");
                        SQL.Add(" from XLXSBJDMX  ");
                        SQL.Add(" left join XLXHB on XLXHB_XLXHID=XLXSBJDMX_XLXHID  ");
                        SQL.Add(" left join XLXSBJXLGGTHB on XLXSBJXLGGTHB_XLGGID = XLXSBJDMX_XLGGID ");
                        SQL.Add(" left join XLGGB on XLGGB_XLGGID =  XLXSBJXLGGTHB_XLGGIDCH  and XLGGB_XLGGJDGZ = isnull(XLXHB_XLGGJDGZ,'0')  ");
                        SQL.Add(" left join XLDTJMZHB on XLDTJMZHB_DTJMZHID=XLGGB_DTJMZHID ");
                        SQL.Add(" left join XLXSBJXHML on XLXSBJXHML_XLXHID=XLXSBJDMX_XLXHID and XLXSBJXHML_DYDJID=XLXSBJDMX_DYDJID ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        // First rule, applied with DTCLID = szTDTGSCLID. The factor is zeroed for
                        // unit 扎, or for unit 米/M when XLDTJMZHB_DTJM1 is at most 16 and the
                        // model's catalogue ID occurs in an XLXSCPML row whose name starts with
                        // 电线. The LIKE '%id%' test is a substring match inside XLXSCPML_CPMLIDS.
                        SQL.Add(" and (XLXSBJDMX_JLDW='扎' or (XLXSBJDMX_JLDW in ('米','M') and XLDTJMZHB_DTJM1<=16   ");
                        SQL.Add("  and  exists(select 1 from XLXSCPML where XLXSCPML_CPMLIDS like '%' ||XLXSBJXHML_CPMLID|| '%' and XLXSCPML_CPMLMC like '电线%' )");
                        SQL.Add(" )   ) ");
                        SQL.Add(" and  " + CMISproDataBase.GetWhereEqual("XLXHB_DTCLID", szTDTGSCLID));
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= 0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);

                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH  ");
                        SQL.Add(" from XLXSBJDMX  ");
                        SQL.Add(" left join XLXHB on XLXHB_XLXHID=XLXSBJDMX_XLXHID  ");
                        SQL.Add(" left join XLXSBJXLGGTHB on XLXSBJXLGGTHB_XLGGID = XLXSBJDMX_XLGGID ");
                        SQL.Add(" left join XLGGB on XLGGB_XLGGID =  XLXSBJXLGGTHB_XLGGIDCH  and XLGGB_XLGGJDGZ = isnull(XLXHB_XLGGJDGZ,'0')  ");
                        SQL.Add(" left join XLDTJMZHB on XLDTJMZHB_DTJMZHID=XLGGB_DTJMZHID ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        // Second rule, applied with DTCLID = szLDTGSCLID. The factor is zeroed
                        // unless the row is in metres and falls in one of the three bands below.
                        // For example, 500 m with DTJM1 70 is in the >200 / 50–120 band and keeps
                        // its value; 100 m with DTJM1 70 is zeroed, as is any row in another
                        // non-null unit.
                        SQL.Add(" and ( ");
                        SQL.Add("    XLXSBJDMX_JLDW not in ('米','M') ");
                        SQL.Add("    or ( ");
                        SQL.Add("        XLXSBJDMX_JLDW in ('米','M') ");
                        SQL.Add("        and not ( ");
                        // BETWEEN includes both ends, while each quantity must be strictly greater
                        // than 1000, 200 or 150.
                        SQL.Add("            ( XLXSBJDMX_BJSL > 1000 and XLDTJMZHB_DTJM1 between 10 and 35 ) ");
                        SQL.Add("            or ( XLXSBJDMX_BJSL > 200 and XLDTJMZHB_DTJM1 between 50 and 120 ) ");
                        SQL.Add("            or ( XLXSBJDMX_BJSL > 150 and XLDTJMZHB_DTJM1 between 150 and 630 ) ");
                        SQL.Add("        ) ");
                        SQL.Add("    ) ");
                        SQL.Add("  ) ");
                        SQL.Add(" and  " + CMISproDataBase.GetWhereEqual("XLXHB_DTCLID", szLDTGSCLID));
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= 0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);

                        if (!sIsJZBJ)//重置标准价时从含税价算出来的 包装费已经没有增值税，不再除增值税。
                        {
                            SQL.Clear();
                            // This applies to every row of the run, including rows zeroed above,
                            // and rounds to 5 places: 2.26 becomes 2.
                            SQL.Add("update XLXSBJDJJYZ set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= round(XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "/1.13,5) ");
                            SQL.Add(" where XLXSBJDJJYZ_BJDID=:pBJDID    ");
                            SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDJJYZ_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDJJYZ_XH ) ");
                            SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                            SQL.ParamByName("pID").Value = VnewID;
                            dberp.ExecSQL(SQL);
                        }

                    }


                    // 风险余量 gets the same percentage scaling as 其他损耗, except that UpdateCLSH runs
                    // first in DTCLSH mode.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "风险余量")
                    {
                        XLBJDCalcUtils.UpdateCLSH(dberp, SQL, sJGBID, sBJDID, "DTCLSH");

                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSCLQD_JGBWSCB,XLXSCLQD_JGBHSCB from XLXSBJDMX   ");
                        SQL.Add(" left join XLXSCLQD on XLXSCLQD_XLXHID=XLXSBJDMX_XLXHID and XLXSCLQD_XLGGID=XLXSBJDMX_XLGGID and  XLXSCLQD_XLBZID=XLXSBJDMX_XLBZID and XLXSCLQD_DYDJID=XLXSBJDMX_DYDJID and XLXSCLQD_WPID='ZZZZ'  ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        if (sIsJZBJ)
                        {
                            SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*isnull(XLXSCLQD_JGBHSCB,0)/100.0 ");
                        }
                        else
                        {
                            SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*isnull(XLXSCLQD_JGBWSCB,0)/100.0 ");
                        }
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }
                    // Only the positions are noted here. The two factors are combined after the
                    // loop, and the sum is scaled by CJ in the second pass.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "销售毛利")
                    {
                        nPos_XSML = i;
                    }
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "附加属性")
                    {
                        nPos_FJSX = i;
                    }

                }
                // 附加属性 is added into 销售毛利 before CJ exists, so the second pass scales the sum. For
                // example, 5 + 2 becomes 7, and with CJ 50 it ends as 3.5.
                if (nPos_XSML > 0 && nPos_FJSX > 0)
                {
                    SQL.Clear();
                    SQL.Add("update XLXSBJDJJYZ set " + " XLXSBJDJJYZ_YZZ" + nPos_XSML.ToString().PadLeft(2, '0') + "=XLXSBJDJJYZ_YZZ" + nPos_XSML.ToString().PadLeft(2, '0') + "+XLXSBJDJJYZ_YZZ" + nPos_FJSX.ToString().PadLeft(2, '0') + " where " + " XLXSBJDJJYZ_BJDID=:pBJDID ");
                    SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDJJYZ_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDJJYZ_XH ) ");
                    SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                    SQL.ParamByName("pID").Value = VnewID;
                    dberp.ExecSQL(SQL);
                }


                szGS = oBJFLXX.XLXSBJFL_CJGS;//工价包
                szGSMXBH = oBJFLXX.XLXSBJFL_MXBH;//明细编号

                // CJ is zeroed first, so rows of the run that the formula merge does not match end
                // at 0 instead of keeping an old value.
                SQL.Clear();
                SQL.Add(" update XLXSBJDMX set XLXSBJDMX_CJ = 0.0 where XLXSBJDMX_BJDID=:pBJDID ");
                SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                SQL.ParamByName("pID").Value = VnewID;
                SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                dberp.ExecSQL(SQL);

                if (!szGS.Equals(""))
                {
                    // Whole tokens are first parked as XXX01..XXX06, so that the BJ replacement
                    // below cannot cut into JGBJJ, JGBBJ, CPBJ or BJDHQCB.
                    szGS = szGS.Replace("CLCB", "XXX01").Replace("JGBJJ", "XXX02").Replace("JGBBJ", "XXX03").Replace("CPBJ", "XXX04").Replace("ZDXJ", "XXX05").Replace("BJDHQCB", "XXX06");
                    // Each BJnn factor becomes a source column; for example, BJ05 becomes
                    // tar.XLXSBJDYZZ0_YZZ05.
                    szGS = szGS.Replace("BJ", "tar.XLXSBJDYZZ0_YZZ");
                    // JZnn tokens are mapped to the joined XLXSBJDJJYZ columns only when MXBH is
                    // JGE; otherwise they reach the SQL as written. This step must come after the
                    // BJ step, because its replacement text contains BJ.
                    if (szGSMXBH.Equals("JGE"))
                    {
                        szGS = szGS.Replace("JZ", "tar.XLXSBJDJJYZ_YZZ");
                    }
                    // A BJDHQLY of '1' maps CLCB to the run's CLCB. Any other value maps it to
                    // BJDHQCLCB, the same column that BJDHQCB always maps to.
                    if (oBJFLXX.XLXSBJFL_BJDHQLY.Equals("1"))
                    {
                        szGS = szGS.Replace("XXX01", "tar.XLXSBJDMX_CLCB");
                    }
                    else
                    {
                        szGS = szGS.Replace("XXX01", "tar.XLXSBJDMX_BJDHQCLCB");
                    }

                    // In the merge below, sor is the table being updated and tar is the using
                    // query. So sor.* reads the detail row's own stored values, and tar.* reads
                    // the joined run and factor values.
                    szGS = szGS.Replace("XXX02", "sor.XLXSBJDMX_JGBJJ");
                    szGS = szGS.Replace("XXX03", "sor.XLXSBJDMX_JGBBJ");
                    szGS = szGS.Replace("XXX04", "sor.XLXSBJDMX_CPBJ");
                    szGS = szGS.Replace("XXX05", "sor.XLXSBJDMX_ZDXJ");
                    szGS = szGS.Replace("XXX06", "tar.XLXSBJDMX_BJDHQCLCB");
                    // For example, 'JZ01 × 100' becomes 'tar.XLXSBJDJJYZ_YZZ01*100.00'. The
                    // look-arounds leave 1000, 2.100, and digits inside a column name unchanged.
                    szGS = Regex.Replace(szGS.Replace(" ", "").Replace("×", "*"), @"(?<![\w.])100(?![\w.])", "100.00");//100.00 用于保证小数为 0，可计算
                    // Lower-case round calls become roundFix. The replacement is case-sensitive,
                    // so Round or ROUND pass through unchanged.
                    szGS = szGS.Replace("round", "roundFix");


                    SQL.Clear();
                    SQL.Add(" merge into XLXSBJDMX sor ");
                    // The source rows come from V_XSBJJSJGB for run VnewID, without the
                    // WGCPBZ/JGFBZ filter used elsewhere. The WHERE on V_XSBJJSJGB_ID drops rows
                    // that the left join leaves unmatched.
                    SQL.Add(" using (");
                    SQL.Add(" select XLXSBJDMX_BJDID,XLXSBJDMX_XH,V_XSBJJSJGB_BJDHQCLCB as XLXSBJDMX_BJDHQCLCB,V_XSBJJSJGB_CLCB as XLXSBJDMX_CLCB, XLXSBJDMX_JGBJJ, XLXSBJDMX_JGBBJ ");
                    SQL.Add("   ,XLXSBJDJJYZ_YZZ01,XLXSBJDJJYZ_YZZ02,XLXSBJDJJYZ_YZZ03,XLXSBJDJJYZ_YZZ04,XLXSBJDJJYZ_YZZ05,     ");
                    SQL.Add("   XLXSBJDJJYZ_YZZ06,XLXSBJDJJYZ_YZZ07,XLXSBJDJJYZ_YZZ08,XLXSBJDJJYZ_YZZ09,XLXSBJDJJYZ_YZZ10");
                    SQL.Add("   ,XLXSBJDJJYZ_YZZ11,XLXSBJDJJYZ_YZZ12,XLXSBJDJJYZ_YZZ13,XLXSBJDJJYZ_YZZ14,XLXSBJDJJYZ_YZZ15,     ");
                    SQL.Add("   XLXSBJDJJYZ_YZZ16,XLXSBJDJJYZ_YZZ17,XLXSBJDJJYZ_YZZ18,XLXSBJDJJYZ_YZZ19,XLXSBJDJJYZ_YZZ20");
                    // the quotation factors the formula names as BJnn (tar.XLXSBJDYZZ0_YZZnn)
                    for (int i = 1; i <= 20; i++) SQL.Add("   ,XLXSBJDYZZ0_YZZ" + i.ToString().PadLeft(2, '0'));
                    SQL.Add("  from XLXSBJDMX ");
                    SQL.Add("   left join V_XSBJJSJGB on V_XSBJJSJGB_BJDID = XLXSBJDMX_BJDID and V_XSBJJSJGB_BJDXH = XLXSBJDMX_XH ");
                    SQL.Add("   left join XLXSBJDYZZ0 on XLXSBJDYZZ0_BJDID = XLXSBJDMX_BJDID and XLXSBJDYZZ0_XH = XLXSBJDMX_XH ");
                    SQL.Add("   left join XLXSBJDJJYZ on XLXSBJDJJYZ_BJDID = XLXSBJDMX_BJDID and XLXSBJDJJYZ_XH = XLXSBJDMX_XH ");
                    SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID and V_XSBJJSJGB_ID=:pID ");
                    SQL.Add("       ) tar ");
                    SQL.Add(" on (  ");
                    SQL.Add("       tar.XLXSBJDMX_BJDID = sor.XLXSBJDMX_BJDID  ");
                    SQL.Add(" and   tar.XLXSBJDMX_XH = sor.XLXSBJDMX_XH  ");
                    SQL.Add(" and   sor.XLXSBJDMX_BJDID=:pBJDID  ");
                    // Rows whose XLXSBJDMX_ZDXJBJDID is neither null nor ' ' are not updated.
                    SQL.Add(" and   isnull(sor.XLXSBJDMX_ZDXJBJDID,' ') = ' '  ");
                    SQL.Add("       )  ");
                    // CJ is the formula's value, rounded by RoundFix to nDPrc (5) places.
                    SQL.Add(" when matched then update set XLXSBJDMX_CJ= RoundFix( ");
                    SQL.Add(szGS);
                    SQL.Add(" ," + nDPrc.ToString() + " )");
                    SQL.ParamByName("pID").Value = VnewID;
                    SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                    try
                    {
                        dberp.ExecSQL(SQL);
                    }
                    catch (Exception ex)
                    {
                        // The message quotes the formula as stored, before rewriting, and keeps
                        // the database error as the inner exception.
                        throw new Exception("工价公式【" + oBJFLXX.XLXSBJFL_CJGS + "】计算出错：" + ex.Message, ex);
                    }


                }


                //计算增值税成本
                for (int i = 1; i <= 20; i++)
                {
                    // Second pass, after CJ is set. It records the positions that feed 增值税成本 and
                    // scales the factors that depend on CJ.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "工价")
                    {
                        nPos_GJ = i;
                    }
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "生产电费")
                    {
                        nPos_SCDF = i;
                    }
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "其他损耗")
                    {
                        nPos_QTSH = i;
                    }
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "风险余量")
                    {
                        nPos_FXYL = i;
                    }
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "增值税成本")
                    {
                        nPos_ZZS = i;
                    }

                    // 折旧费, 配套费, 销售毛利 and 认证费 are each multiplied by CJ/100; for example, a factor
                    // of 4 with CJ 50 gives 2.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "折旧费")
                    {
                        nPos_ZJF = i;

                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_CJ from XLXSBJDMX   ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*XLXSBJDMX_CJ/100.0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }

                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "配套费")
                    {
                        nPos_PTF = i;

                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_CJ from XLXSBJDMX   ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*XLXSBJDMX_CJ/100.0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }

                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "销售毛利")
                    {
                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_CJ from XLXSBJDMX   ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*XLXSBJDMX_CJ/100.0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }
                    // 认证费 is scaled like the others, but its position is not kept, so it takes no
                    // part in 增值税成本.
                    if (GetYZXXByYZID("JZ" + i.ToString().PadLeft(2, '0')).XLXSTZYZ_YZMC == "认证费")
                    {
                        SQL.Clear();
                        SQL.Add("merge into XLXSBJDJJYZ tar  ");
                        SQL.Add("using ( select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_CJ from XLXSBJDMX   ");
                        SQL.Add(" where XLXSBJDMX_BJDID=:pBJDID    ");
                        SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDMX_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDMX_XH ) ");
                        SQL.Add(" )sor on(XLXSBJDMX_BJDID=XLXSBJDJJYZ_BJDID and  XLXSBJDMX_XH=XLXSBJDJJYZ_XH)   ");
                        SQL.Add(" when matched then update set XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "= XLXSBJDJJYZ_YZZ" + i.ToString().PadLeft(2, '0') + "*XLXSBJDMX_CJ/100.0 ");
                        SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                        SQL.ParamByName("pID").Value = VnewID;
                        dberp.ExecSQL(SQL);
                    }
                }
                // This runs only when all seven factors were found; otherwise 增值税成本 keeps its
                // value. Its stored value is multiplied by the sum of 生产电费, 工价 divided by the two
                // fixed divisors after ×10000, 折旧费, 配套费, 其他损耗 and 风险余量, each already adjusted
                // above. For example, with 工价 0, the other terms summing to 10 and a stored value
                // of 0.13, the result is 1.3.
                if (nPos_ZZS > 0 && nPos_PTF > 0 && nPos_ZJF > 0 && nPos_FXYL > 0 && nPos_QTSH > 0 && nPos_SCDF > 0 && nPos_GJ > 0)
                {
                    SQL.Clear();
                    SQL.Add("update XLXSBJDJJYZ set " + " XLXSBJDJJYZ_YZZ" + nPos_ZZS.ToString().PadLeft(2, '0') + "=XLXSBJDJJYZ_YZZ" + nPos_ZZS.ToString().PadLeft(2, '0') + "*(XLXSBJDJJYZ_YZZ" + nPos_SCDF.ToString().PadLeft(2, '0') + "+(XLXSBJDJJYZ_YZZ" + nPos_GJ.ToString().PadLeft(2, '0') + "* 10000 / 81.2655989526499 / 71.3980341706337)+XLXSBJDJJYZ_YZZ" + nPos_ZJF.ToString().PadLeft(2, '0') + "+XLXSBJDJJYZ_YZZ" + nPos_PTF.ToString().PadLeft(2, '0') + "+XLXSBJDJJYZ_YZZ" + nPos_QTSH.ToString().PadLeft(2, '0') + "+XLXSBJDJJYZ_YZZ" + nPos_FXYL.ToString().PadLeft(2, '0') + ") where " + " XLXSBJDJJYZ_BJDID=:pBJDID ");
                    SQL.Add(" and exists(select 1 from V_XSBJJSJGB where V_XSBJJSJGB_ID=:pID and V_XSBJJSJGB_BJDID=:pBJDID and V_XSBJJSJGB_WGCPBZ<>'Y' and V_XSBJJSJGB_JGFBZ<>'Y' and  V_XSBJJSJGB_BJDID=XLXSBJDJJYZ_BJDID  and V_XSBJJSJGB_BJDXH=XLXSBJDJJYZ_XH ) ");
                    SQL.ParamByName("pBJDID").Value = sBJDID.Trim();
                    SQL.ParamByName("pID").Value = VnewID;
                    dberp.ExecSQL(SQL);
                }

            }
        }
    }
}
