/*
 * Rewrites the quotation's detail lines with the revised products from the usage-request detail
 * rows (XLXSBJYLZDMX), then reprices them. ReviseQuotationProducts first runs a yes/no
 * confirmation across postbacks through Confirm. Once confirmed, it loads the request rows for the
 * quotation and makes several passes over them inside one database transaction: it rewrites each
 * line's product fields, syncs related tables, computes and stores per-line prices and costs,
 * inserts factor rows, and then recalculates and checks the lines. sPROID records the stage
 * reached so a failure message can report it, and any exception rolls back every pass. ExitsCZBPS
 * only adds an extra warning to the prompt text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Transactions;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
using Newtonsoft.Json.Linq;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        /// <summary>
        /// sBJDID identifies the quotation whose lines are revised. The method is re-entered on
        /// each postback until the confirmation has an answer. It writes nothing unless that answer
        /// is not empty and not "N".
        /// </summary>
        private void ReviseQuotationProducts(string sBJDID)
        {
            string sCZBPS = "";
            // The extra note is appended to the prompt only when ExitsCZBPS finds an XLJGCZBML row
            // in status 'I'.
            if (ExitsCZBPS())
                sCZBPS = "【存在修订后产品正在派生用量中】";

            Confirm.Register("IsQD", "将依“材料用量制定申请”修订后的产品更新对应的明细产品" + sCZBPS + "，并重新报价，是否继续？");
            Confirm.ShowBtnText = BraraRia.N_MODEL.Page.TConfirm.cBtnText.YesNo;

            // An empty answer means the question has not been shown yet. Ask displays it and the
            // method returns, and the user's reply brings control back here on the next postback.
            if (Confirm.GetValue("IsQD").Trim().Equals(""))
            {
                Confirm.Ask("IsQD");
                return;
            }
            else if (Confirm.GetValue("IsQD").Trim().Equals("N"))
            {
                // Clearing the stored answer makes the next invocation ask again instead of
                // reusing this "N".
                Confirm.Clear();
                return;
            }
            else if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
            {
                // The "Y" answer is cleared too, so a later revision needs a fresh confirmation.
                Confirm.Clear();
            }

            string sPROID = "0";
            string sBJDXH = "";
            string sXLXHID = "";
            string sXLGGID = "";
            string sXLBZID = "";
            string sDYDJID = "";
            string sDZSC = "";

            string sXDXLBZID = "";
            string sXLYSID = "";

            string sLR = DateTime.Now.ToString().Trim();

            TDatabase database;
            // This one database object owns the transaction. Every helper below receives it, along
            // with pSQL, so their statements commit or roll back together with this method's own
            // statements.
            database = TContextDatabases.GetDatabase("DBERP");                                                    //获取对应的连接数据源
            // pSQL is reused for every statement in the method. Each use starts with Clear so that
            // earlier text and parameters do not leak into the next statement.
            QueryBuilder pSQL = new QueryBuilder(database);
            pSQL.Clear();
            // Returns one row per request detail line of the quotation, joined to the quotation
            // line it revises by BJDID and XH. It also returns that line's quantity, unit, colour
            // id and lock flag (BJCPSD), plus two catalogue names resolved through XLXSBJXHML.
            pSQL.Add(" SELECT XLXSBJYLZDMX_SQDH,XLXSBJYLZDMX_XH,isnull(CPMLMC,' ') as XLXSCPML_CPMLMC ,XLXSBJDMX_BJCPSD,isnull(ZHCPMLMC,' ') as ZHCPMLMC,  ");
            pSQL.Add("       XLXSBJYLZD_BJDID,XLXSBJYLZDMX_BJDXH, ");
            pSQL.Add("       XLXSBJYLZDMX_BJDXLXHID,XLXSBJYLZDMX_BJDXLGGID,XLXSBJYLZDMX_BJDXLBZID, XLXSBJYLZDMX_BJDDYDJID, ");
            pSQL.Add("       XLXSBJYLZDMX_XLXHID,XLXSBJYLZDMX_XLGGID,XLXSBJYLZDMX_XLBZID,XLXSBJYLZDMX_XDXLBZID, XLXSBJYLZDMX_DYDJID, ");
            pSQL.Add("       XLXSBJYLZDMX_DZSC, ");
            pSQL.Add("       XLXSBJDMX_BZ,XLXSBJDMX_JLDW,XLXSBJDMX_BJSL,XLXSBJDMX_XLYSID  ");
            pSQL.Add("  from  XLXSBJYLZDMX ");
            pSQL.Add(" left join XLXSBJYLZD ON XLXSBJYLZD_SQDH = XLXSBJYLZDMX_SQDH  ");
            pSQL.Add(" left join XLXSBJDMX ON XLXSBJDMX_BJDID =  XLXSBJYLZD_BJDID and XLXSBJDMX_XH = XLXSBJYLZDMX_BJDXH ");
            // Two lookups on XLXSBJXHML are used. A matches the row's DYDJID, with null treated as
            // ' '. B is the entry with a blank DYDJID. The CPML join below uses A's CPMLID when it
            // is non-blank and falls back to B's otherwise.
            pSQL.Add(" left join XLXSBJXHML A on A.XLXSBJXHML_XLXHID = XLXSBJYLZDMX_XLXHID and A.XLXSBJXHML_DYDJID = isnull(XLXSBJYLZDMX_DYDJID, ' ')  ");
            pSQL.Add(" left join XLXSBJXHML B on B.XLXSBJXHML_XLXHID = XLXSBJYLZDMX_XLXHID and B.XLXSBJXHML_DYDJID = ' '   ");
            // For each catalogue entry DY, this finds every entry ZH whose comma-separated CPMLIDS
            // list contains DY's id. Wrapping both sides in commas forces a whole-token match: id
            // 12 matches ",3,12," but not ",112,". When several match, min picks one name.
            pSQL.Add(" left join \r\n                        (select DY.XLXSCPML_CPMLID as CPMLID ,DY.XLXSCPML_CPMLMC as CPMLMC ,min(ZH.XLXSCPML_CPMLMC) as ZHCPMLMC\r\n\t                        from XLXSCPML DY \r\n\t                        left join  XLXSCPML ZH  on   ','||rtrim(ZH.XLXSCPML_CPMLIDS)||',' like '%,'||rtrim(DY.XLXSCPML_CPMLID)||',%' \r\n\t                        group by DY.XLXSCPML_CPMLID,DY.XLXSCPML_CPMLMC\r\n                        ) CPML on CPML.CPMLID = case when ISNULL(A.XLXSBJXHML_CPMLID,' ') = ' ' then ISNULL(B.XLXSBJXHML_CPMLID,' ') else ISNULL(A.XLXSBJXHML_CPMLID,' ') end ");
            pSQL.Add(" where 1=1 ");
            // Request rows flagged BZDBZ are skipped, with null counted as 'N'. Lines flagged
            // WGCPBZ are skipped too. Because of the isnull, a request row with no matching
            // quotation line still passes this filter.
            pSQL.Add(" and isnull(XLXSBJYLZDMX_BZDBZ,'N') ='N'   ");
            pSQL.Add(" and isnull(XLXSBJDMX_WGCPBZ,'N') = 'N' ");
            pSQL.Add(" and XLXSBJYLZD_BJDID=:pBJDID ");
            pSQL.ParamByName("pBJDID").Value = sBJDID;

            DataSet pDataSet = database.OpenDataSet(pSQL);
            // With no matching rows, nothing is written and no message is shown.
            if (pDataSet.Tables[0].Rows.Count > 0)
            {
                // pBJFLXX holds the settings of the currently selected category. It is read once
                // here and used by the insert, pricing, and recalculation stages.
                QuotationCategory pBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim()); 

                double fRWL = 0.0;
                string sJGBID = "";
                string sBJFLID = "";
                string sXHList = "";
                string sJGCIDS = "";
                string sPJLX = "";
                string sFKQXNR = "";
                string sJLDW = "";
                string sCPMLMC = "";
                string sZHCPMLMC = "";
                string sBJCPSD = "";

                try
                {
                    // The transaction starts only after the read, so the SELECT above is not part
                    // of it.
                    database.BeginTrans();

                    // Each sPROID value marks the stage now running. The catch reports it, so a
                    // message starting "3|" points to the factor-row pass.
                    sPROID = "1";

                    //--------新增修订后产品--------
                    for (int i = 0; i < pDataSet.Tables[0].Rows.Count; i++)
                    {
                        sXLXHID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLXHID"].ToString().Trim();
                        sXLGGID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLGGID"].ToString().Trim();
                        sXLBZID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLBZID"].ToString().Trim();
                        sDYDJID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_DYDJID"].ToString().Trim();
                        sDZSC = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_DZSC"].ToString().Trim();


                        sBJDXH = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_BJDXH"].ToString().Trim();
                        sXDXLBZID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XDXLBZID"].ToString().Trim();
                        // The SELECT turns a null catalogue name into ' ', and Trim turns that
                        // into an empty string before it is stored.
                        sCPMLMC = pDataSet.Tables[0].Rows[i]["XLXSCPML_CPMLMC"].ToString().Trim();
                        sZHCPMLMC = pDataSet.Tables[0].Rows[i]["ZHCPMLMC"].ToString().Trim();
                        sBJCPSD = pDataSet.Tables[0].Rows[i]["XLXSBJDMX_BJCPSD"].ToString().Trim();

                        pSQL.Clear();
                        // XDXLXHID receives the same parameter as XLXHID, so both columns get the
                        // revised XLXHID. WHR, WHRID and WHSJ record who changed the line and
                        // when.
                        pSQL.Add("update XLXSBJDMX set XLXSBJDMX_XLXHID = :pXLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID=:pXLXSBJDMX_XLGGID,XLXSBJDMX_XDXLXHID = :pXLXSBJDMX_XLXHID, ");
                        pSQL.Add("   XLXSBJDMX_XLBZID= :pXLXSBJDMX_XLBZID, XLXSBJDMX_XDXLBZID= :pXLXSBJDMX_XDXLBZID,XLXSBJDMX_DYDJID=:pXLXSBJDMX_DYDJID,");
                        pSQL.Add("   XLXSBJDMX_DZSC= :pXLXSBJDMX_DZSC,XLXSBJDMX_CPMLMC=:pCPMLMC,XLXSBJDMX_ZHCPMLMC=:pZHCPMLMC,XLXSBJDMX_GYKH=:pGYKH,");
                        pSQL.Add("   XLXSBJDMX_WHR= :pWHR, XLXSBJDMX_WHRID=:pWHRID,XLXSBJDMX_WHSJ = :pWHSJ ");
                        //先排除已手工修改产品
                        if (!sBJCPSD.Equals("Y"))
                        {
                            // BJCP is rewritten only on lines not locked by hand (BJCPSD is not
                            // "Y") and only when option BJU011 is "Y". The SET fragment is
                            // appended before the WHERE clause so the statement stays valid. Its
                            // value is built from the revised XLXHID, XLGGID and DYDJID.
                            if (base.GetOption(100860000, "BJU011").Trim() == "Y")
                            {
                                pSQL.Add(",XLXSBJDMX_BJCP=:pBJCP ");
                                pSQL.ParamByName("pBJCP").Value = XLBJDUtils.GroupBJCPXX(sXLXHID, sXLGGID, sDYDJID);
                            }
                        }

                        pSQL.Add("   where 1 = 1 and XLXSBJDMX_BJDID=:pXLXSBJDMX_BJDID and XLXSBJDMX_XH=:pXLXSBJDMX_XH  ");
                        pSQL.ParamByName("pXLXSBJDMX_BJDID").Value = sBJDID;
                        pSQL.ParamByName("pXLXSBJDMX_XH").Value = sBJDXH;
                        pSQL.ParamByName("pXLXSBJDMX_XLXHID").Value = sXLXHID;
                        pSQL.ParamByName("pXLXSBJDMX_XLGGID").Value = sXLGGID;
                        pSQL.ParamByName("pXLXSBJDMX_XLBZID").Value = sXLBZID;
                        pSQL.ParamByName("pXLXSBJDMX_XDXLBZID").Value = sXDXLBZID;
                        pSQL.ParamByName("pXLXSBJDMX_DYDJID").Value = sDYDJID;
                        pSQL.ParamByName("pXLXSBJDMX_DZSC").Value = sDZSC;
                        pSQL.ParamByName("pCPMLMC").Value = sCPMLMC;
                        pSQL.ParamByName("pZHCPMLMC").Value = sZHCPMLMC;

                        // GYKH is derived from the revised XLBZID when ExistGYKH is true;
                        // otherwise the column is set to an empty string.
                        if (XLBJDUtils.ExistGYKH())
                        {
                            pSQL.ParamByName("pGYKH").Value = XLBJDUtils.GetGYKH(sXLBZID);
                        }
                        else
                        {
                            pSQL.ParamByName("pGYKH").Value = "";
                        }

                        pSQL.ParamByName("pWHR").Value = CurSession.UserName;
                        pSQL.ParamByName("pWHRID").Value = CurSession.UserId;
                        pSQL.ParamByName("pWHSJ").Value = DateTime.Now;
                        database.ExecSQL(pSQL);
                    }

                    //---UpdateXLXSBJXLGGTHB---
                    XLBJDUtils.SyncXLXSBJXLGGTHB_ByXLXSBJDMX_Batch(database, CurSession, sBJDID);


                    // Runs once for the quotation. It uses the category's BJDHQLY, TBJCLID and
                    // LBJCLID, the quote date, the tax checkbox, and the txtTJ/txtLJ values, all
                    // inside the same transaction.
                    XLBJDUtils.InsertXLXSBJDCLHQ_WLHQ(database, pSQL, pBJFLXX.XLXSBJFL_BJDHQLY, sBJDID,
                        quotationDateBox.Text.Trim(), includeTaxCheck.Checked, pBJFLXX.XLXSBJFL_TBJCLID, pBJFLXX.XLXSBJFL_LBJCLID,
                        txtTJ.Value, txtLJ.Value, CurSession.UserName, CurSession.UserId);

                    sPROID = "2";

                    // The dictionary is reused and cleared for each row, so the Add calls never
                    // hit a duplicate key. Every value is a string; for example, the tax flag
                    // becomes "Y" or "N".
                    Dictionary<string, string> dicParam = new Dictionary<string, string>();


                    // These totals are declared once and passed by ref for every row. Whatever the
                    // helper leaves in them is what the update below writes to that row's line.
                    double fCLZLST = 0.0;
                    double fBJDHQCLCB = 0.0;
                    double fJGBJJ = 0.0;
                    double fJGBBJ = 0.0;
                    double fCLCB = 0.0;
                    double CJST = 0.0;

                    //--新增修订后要价--
                    for (int i = 0; i < pDataSet.Tables[0].Rows.Count; i++)
                    {
                        sBJDXH = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_BJDXH"].ToString().Trim();
                        sXLXHID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLXHID"].ToString().Trim();
                        sXLGGID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLGGID"].ToString().Trim();
                        sXLBZID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLBZID"].ToString().Trim();
                        sDYDJID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_DYDJID"].ToString().Trim();
                        dicParam.Clear();
                        dicParam.Add("sXH", sBJDXH);
                        dicParam.Add("fBJSL", pDataSet.Tables[0].Rows[i]["XLXSBJDMX_BJSL"].ToString().Trim());
                        dicParam.Add("sJLDW", pDataSet.Tables[0].Rows[i]["XLXSBJDMX_JLDW"].ToString().Trim());
                        dicParam.Add("iXSWS", DecimalPlaces.ToString().Trim());
                        dicParam.Add("sXSQYID", SalesAreaCombo.SelectedValue.Trim());
                        dicParam.Add("sBJFLID", categoryCombo.SelectedValue.Trim());
                        dicParam.Add("sJGBID", cbxJGBID.SelectedValue.Trim());
                        dicParam.Add("sBJDHQLY", pBJFLXX.XLXSBJFL_BJDHQLY);
                        dicParam.Add("sBJRQ", quotationDateBox.Text.Trim());
                        dicParam.Add("sJGBIDS", txtJGBIDS.Text.Trim());
                        dicParam.Add("fJZBJHS", includeTaxCheck.Checked == true ? "Y" : "N");
                        dicParam.Add("sLJJCLLX", pBJFLXX.XLXSBJFL_LJJCLLX);
                        dicParam.Add("sJCLLX", pBJFLXX.XLXSBJFL_BJJCLLX);
                        dicParam.Add("sBJLY", txtBJLY.Text.Trim());
                        dicParam.Add("sJSBLFS", calcRatioMethodBox.Text.Trim());
                        dicParam.Add("sTZCLHQ", pBJFLXX.XLXSBJFL_TZCLHQ);
                        dicParam.Add("sJGCIDS", txtJGCIDS.Text.Trim());
                        dicParam.Add("sJGBTJYS", txtJGBTJYS.Text.Trim());
                        dicParam.Add("sTBJCLID", pBJFLXX.XLXSBJFL_TBJCLID);
                        dicParam.Add("sLBJCLID", pBJFLXX.XLXSBJFL_LBJCLID);
                        dicParam.Add("sTJ", txtTJ.Value.ToString());
                        dicParam.Add("sLJ", txtLJ.Value.ToString());
                        dicParam.Add("sBJU003", base.GetOption(100860000, "BJU003"));
                        dicParam.Add("sBJU018", base.GetOption(100860000, "BJU018"));

                        string sWGCPBZ = "N";
                        string sJGBZ = "N";

                        // A fresh outJZ is created for each row. When the helper fills it, the
                        // code below reads every key from JZ01 to JZ20. A missing key throws
                        // KeyNotFoundException, which the outer catch turns into a rollback.
                        Dictionary<string, double> outJZ = new Dictionary<string, double>();
                        XLBJDUtils.UpdateXLXSBJDMX_JGBBJ(database, pSQL, sBJDID, sXLXHID, sXLGGID, sXLBZID, sDYDJID, dicParam,
                            ref fJGBBJ, ref fJGBJJ, ref fCLCB, ref fBJDHQCLCB, ref fCLZLST, ref CJST, ref outJZ, ref sWGCPBZ, ref sJGBZ);

                        //对间锥和绕组拆分区表进行赋值及存储
                        if (outJZ.Count > 0)
                        {
                            pSQL.Clear();
                            // The twenty values are written to the existing XLXSBJDJJYZ row for
                            // this quotation and line. Nothing is inserted if no such row exists.
                            pSQL.Add("update XLXSBJDJJYZ set XLXSBJDJJYZ_YZZ01=:pYZZ01,XLXSBJDJJYZ_YZZ02=:pYZZ02,XLXSBJDJJYZ_YZZ03=:pYZZ03,XLXSBJDJJYZ_YZZ04=:pYZZ04,XLXSBJDJJYZ_YZZ05=:pYZZ05,");
                            pSQL.Add("                       XLXSBJDJJYZ_YZZ06=:pYZZ06,XLXSBJDJJYZ_YZZ07=:pYZZ07,XLXSBJDJJYZ_YZZ08=:pYZZ08,XLXSBJDJJYZ_YZZ09=:pYZZ09,XLXSBJDJJYZ_YZZ10=:pYZZ10,XLXSBJDJJYZ_YZZ11=:pYZZ11,XLXSBJDJJYZ_YZZ12=:pYZZ12,XLXSBJDJJYZ_YZZ13=:pYZZ13,XLXSBJDJJYZ_YZZ14=:pYZZ14,XLXSBJDJJYZ_YZZ15=:pYZZ15,XLXSBJDJJYZ_YZZ16=:pYZZ16,XLXSBJDJJYZ_YZZ17=:pYZZ17,XLXSBJDJJYZ_YZZ18=:pYZZ18,XLXSBJDJJYZ_YZZ19=:pYZZ19,XLXSBJDJJYZ_YZZ20=:pYZZ20 ");
                            pSQL.Add(" where XLXSBJDJJYZ_BJDID=:pBJDID and XLXSBJDJJYZ_XH=:pBJDXH");
                            pSQL.ParamByName("pBJDID").Value = sBJDID;
                            pSQL.ParamByName("pBJDXH").Value = sBJDXH;
                            pSQL.ParamByName("pYZZ01").Value = outJZ["JZ01"];
                            pSQL.ParamByName("pYZZ02").Value = outJZ["JZ02"];
                            pSQL.ParamByName("pYZZ03").Value = outJZ["JZ03"];
                            pSQL.ParamByName("pYZZ04").Value = outJZ["JZ04"];
                            pSQL.ParamByName("pYZZ05").Value = outJZ["JZ05"];
                            pSQL.ParamByName("pYZZ06").Value = outJZ["JZ06"];
                            pSQL.ParamByName("pYZZ07").Value = outJZ["JZ07"];
                            pSQL.ParamByName("pYZZ08").Value = outJZ["JZ08"];
                            pSQL.ParamByName("pYZZ09").Value = outJZ["JZ09"];
                            pSQL.ParamByName("pYZZ10").Value = outJZ["JZ10"];
                            pSQL.ParamByName("pYZZ11").Value = outJZ["JZ11"];
                            pSQL.ParamByName("pYZZ12").Value = outJZ["JZ12"];
                            pSQL.ParamByName("pYZZ13").Value = outJZ["JZ13"];
                            pSQL.ParamByName("pYZZ14").Value = outJZ["JZ14"];
                            pSQL.ParamByName("pYZZ15").Value = outJZ["JZ15"];
                            pSQL.ParamByName("pYZZ16").Value = outJZ["JZ16"];
                            pSQL.ParamByName("pYZZ17").Value = outJZ["JZ17"];
                            pSQL.ParamByName("pYZZ18").Value = outJZ["JZ18"];
                            pSQL.ParamByName("pYZZ19").Value = outJZ["JZ19"];
                            pSQL.ParamByName("pYZZ20").Value = outJZ["JZ20"];
                            database.ExecSQL(pSQL);
                        }

                        pSQL.Clear();
                        // Stores the helper's results on the line. The JGBBJTZ and BJDHQCLCBTZ
                        // flags are reset to 'N', and JGBBJGXSJ takes the server's time instead of
                        // the local clock.
                        pSQL.Add("update XLXSBJDMX set ");
                        pSQL.Add("   XLXSBJDMX_JGBBJ = :pJGBBJ, ");
                        pSQL.Add("   XLXSBJDMX_CJ = :XLXSBJDMX_CJ, ");
                        pSQL.Add("   XLXSBJDMX_JGBBJTZ = 'N', ");
                        pSQL.Add("   XLXSBJDMX_JGBBJGXSJ=:pJGBBJGXSJ,");
                        pSQL.Add("   XLXSBJDMX_JGBJJ = :pJGBJJ, ");
                        pSQL.Add("   XLXSBJDMX_CLCB = :pCLCB, ");
                        pSQL.Add("   XLXSBJDMX_BJDHQCLCB = :pBJDHQCLCB, ");
                        pSQL.Add("   XLXSBJDMX_BJDHQCLCBTZ = 'N', ");
                        pSQL.Add("   XLXSBJDMX_WGCPBZ = :pWGCPBZ, ");
                        pSQL.Add("   XLXSBJDMX_JGFBZ = :pJGBZ, ");
                        pSQL.Add("   XLXSBJDMX_CLZL = :pCLZL ");
                        pSQL.Add(" where 1=1 ");
                        pSQL.Add("   and XLXSBJDMX_BJDID = :pBJDID ");
                        pSQL.Add("   and XLXSBJDMX_XH = :pXH ");
                        pSQL.ParamByName("pJGBBJ").Value = fJGBBJ;
                        pSQL.ParamByName("XLXSBJDMX_CJ").Value = CJST;
                        pSQL.ParamByName("pJGBBJGXSJ").Value = MISproUtils.GetServerTime();
                        pSQL.ParamByName("pJGBJJ").Value = fJGBJJ;
                        pSQL.ParamByName("pCLCB").Value = fCLCB;
                        pSQL.ParamByName("pBJDHQCLCB").Value = fBJDHQCLCB;
                        pSQL.ParamByName("pCLZL").Value = fCLZLST;
                        pSQL.ParamByName("pWGCPBZ").Value = sWGCPBZ;
                        pSQL.ParamByName("pJGBZ").Value = sJGBZ;
                        pSQL.ParamByName("pBJDID").Value = sBJDID;
                        pSQL.ParamByName("pXH").Value = sBJDXH;
                        database.ExecSQL(pSQL);
                    }

                    sPROID = "3";


                    // The header selections are read once, because they are the same for every row
                    // in the loop below.
                    sBJFLID = categoryCombo.SelectedValue.Trim();
                    string sXSQYID = SalesAreaCombo.SelectedValue.Trim();
                    sPJLX = cbxPJLX.SelectedValue.Trim();
                    sFKQXNR = paymentTermsCombo.SelectedValue.Trim();
                    string sSYDWID = usageUnitCombo.SelectedValue.Trim();

                    for (int i = 0; i < pDataSet.Tables[0].Rows.Count; i++)
                    {
                        sBJDXH = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_BJDXH"].ToString().Trim();
                        sXLXHID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLXHID"].ToString().Trim();
                        sXLGGID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLGGID"].ToString().Trim();
                        sXLBZID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_XLBZID"].ToString().Trim();
                        sDYDJID = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_DYDJID"].ToString().Trim();
                        sXLYSID = pDataSet.Tables[0].Rows[i]["XLXSBJDMX_XLYSID"].ToString().Trim();
                        // fRWL is the line's BJSL quantity parsed with StrToFloat. It is passed to
                        // the factor-row insert together with the line's unit.
                        fRWL = CMISproConvert.StrToFloat(pDataSet.Tables[0].Rows[i]["XLXSBJDMX_BJSL"].ToString().Trim());


                        // Inserts factor rows for one line, with the line number converted to int.
                        // It uses the header selections, option BJU003, the fixed flag "N", and
                        // the line's colour id.
                        XLBJDUtils.InsertXLXSBJDYZZ0(database, pSQL, sBJFLID, sBJDID, CMISproConvert.StrToInt(sBJDXH), fRWL,
                            sXLXHID, sXLGGID, sXLBZID, sDYDJID,
                            sXSQYID, sPJLX, sFKQXNR, sSYDWID, pDataSet.Tables[0].Rows[i]["XLXSBJDMX_JLDW"].ToString().Trim(),
                            base.GetOption(100860000, "BJU003"), "N", sXLYSID);

                    }

                    sPROID = "4";

                    // Runs once in create mode, after all factor rows exist. It receives the
                    // selected JGBID, the current user, option BJU003 and the tax flag.
                    InsertCLCBandJJYZ(TControlState.sCreate, sBJDID, cbxJGBID.SelectedValue.Trim(), CurSession.UserId, CurSession.UserName, base.GetOption(100860000, "BJU003"), includeTaxCheck.Checked);

                    sPROID = "5";

                    string sLJJCLLX = pBJFLXX.XLXSBJFL_LJJCLLX;
                    string sBJJCLLX = pBJFLXX.XLXSBJFL_BJJCLLX;
                    string sCPBJMRXSWS = pBJFLXX.XLXSBJFL_CPBJMRXSWS;

                    // Builds the list of revised line numbers. For example, rows with XH 3 and 5
                    // give "3,5,", and the trims below reduce it to "3,5".
                    for (int i = 0; i < pDataSet.Tables[0].Rows.Count; i++)
                    {
                        sBJDXH = pDataSet.Tables[0].Rows[i]["XLXSBJYLZDMX_BJDXH"].ToString().Trim();
                        sXHList = sXHList + sBJDXH + ",";
                    }

                    sXHList = sXHList.TrimStart(',');
                    sXHList = sXHList.TrimEnd(',');

                    // The recalculation of line values is limited to the revised lines listed in
                    // sXHList.
                    XLBJDUtils.UpdateBJDMX(database, pSQL, sBJFLID, sBJDID, DecimalPlaces, sBJJCLLX,
                    sLJJCLLX, sCPBJMRXSWS, sXHList, 0, false, false, false, "", DateTime.MinValue, true);

                    sPROID = "6";
                    // Runs after the recalculation so it checks the updated lines. It is passed
                    // options BJU002 and BJU003.
                    XLBJDCalcUtils.Check_UpdBJSLYZZ(database, pSQL, sBJDID, sBJFLID, base.GetOption(100860000, "BJU002"), base.GetOption(100860000, "BJU003"));
                    sPROID = "7";
                    // The refresh handler is called directly with null sender and arguments, so it
                    // must not depend on them. It runs before the commit, so an exception here
                    // also rolls back the revision.
                    btnRefreshDRBJDMX_Click(null, null);
                    ShowMessage("修订完成！");
                    // The commit is the last step in the try block. Any failure in an earlier
                    // stage, the refresh or the message skips it.
                    database.CommitTrans();
                }
                catch (System.Exception x)
                {
                    // Every stage since BeginTrans is undone. The message carries the sPROID stage
                    // and the full exception text.
                    database.RollbackTrans();
                    ShowMessage("修订报价产品出现异常，请联系系统管理员。详细信息：" + sPROID + "|" +  x.ToString().Trim());
                }
            }
        }


        /// <summary>
        /// Returns true when any XLJGCZBML row has PSCLYLZT 'I'; null counts as 'R', so it does not
        /// match. It queries DBERP on its own, before the transaction begins.
        /// </summary>
        private bool ExitsCZBPS()
        {
            return CMISproDataBase.ExistsRecord("DBERP", "select 1 from XLJGCZBML where isnull(XLJGCZBML_PSCLYLZT,'R') = 'I' ");
        }
    }
}
