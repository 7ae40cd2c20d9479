/*
 * Applies a chosen standard to the lines of a quotation in one batch and recalculates their
 * prices, costs, value rows and totals, and also opens the dialogs for adjusting the total amount,
 * viewing weights, the ZLGZCLS list and the linked project. The batch method writes the new
 * standard, reselects the affected lines, records them in a V_BJDXH set and passes that set to the
 * XLBJDUtils and XLBJDCalcUtils steps inside a single ERP transaction. The click handlers read the
 * current quotation ID, the category and the grid selection from page controls, then build page
 * parameters for each dialog. Several handlers reload the category through XLBJDUtils.GetBJFLXX,
 * so they all follow the current categoryCombo selection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MISPRO.Data;
using Newtonsoft.Json.Linq;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BraraRia.N_MODEL.Page.BDOBillBase
    { 
        /// <summary>
        /// Sets the standard held in txtPLSZBZID and the DZSC value on the lines of quotation
        /// sBJDID, then recalculates those lines in stages and refreshes the detail grid. A blank
        /// sBJDXHList means every line of the quotation, otherwise only the listed line numbers.
        /// Lines shut out by the linked-record filter are neither changed nor recalculated. After
        /// the first update, the stages run inside a try that rolls back on failure.
        /// </summary>
        private void UpdateBJCPByXLBZID(string sBJDID, string sBJDXHList, string sDZSC)
        {
            TDatabase aERPDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder aSQL = new QueryBuilder(aERPDB);

            // sXH marks the current stage, "1" through "7", and is shown in the error message so a
            // failure can be traced to its stage. UpdateXDXLBZID gets it by ref and may change it.
            string sXH = "0";
            string sXH0 = "";
            string sXHList = "";
            string sXLXHID = "";
            string sXLGGID = "";
            string sXLBZID = "";
            string sDYDJID = "";
            string sXLYSID = "";
            string sBZID = "";

            sXH = "1";
            // The standard update runs in the batch's transaction, so a rollback undoes it too.
            aERPDB.BeginTrans();
            // The standard is written before the lines are read back, so the select below sees the
            // new standard ID on every matched line.
            aSQL.Clear();
            aSQL.Add("update XLXSBJDMX set  ");
            aSQL.Add("   XLXSBJDMX_XLBZID= :pXLXSBJDMX_XLBZID,XLXSBJDMX_DZSC=:pDZSC, ");
            aSQL.Add("   XLXSBJDMX_WHR= :pWHR, XLXSBJDMX_WHRID=:pWHRID,XLXSBJDMX_WHSJ = :pWHSJ ");
            aSQL.Add("   where 1 = 1 and XLXSBJDMX_BJDID=:pXLXSBJDMX_BJDID ");
            // A blank or whitespace-only list adds no line filter, so the statement covers the
            // whole quotation.
            if (!sBJDXHList.Trim().Equals(""))
                aSQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", sBJDXHList));
            // A line is skipped when a linked XLXSBJYLZDMX row has its line number, a non-zero
            // BJDXH and a non-blank WPID, unless that WPID is 0060 or ZZZZ and BZDBZ is 'Y'. The
            // same clause appears in all three statements, so the update, select and insert work
            // on one set of lines; a change here must be made in all three places.
            aSQL.Add(" and not exists (select 1 from XLXSBJYLZDMX \r\n                        left join XLXSBJYLZD on XLXSBJYLZD_SQDH = XLXSBJYLZDMX_SQDH \r\n                        where XLXSBJYLZD_BJDID = :pXLXSBJDMX_BJDID and XLXSBJYLZDMX_BJDXH = XLXSBJDMX_XH \r\n                        and isnull(XLXSBJYLZDMX_BJDXH,0) <> 0 and isnull(XLXSBJYLZD_WPID,' ') <> ' '\r\n                    and ((isnull(XLXSBJYLZD_WPID,' ') <> '0060' and isnull(XLXSBJYLZD_WPID,' ') <> 'ZZZZ') or isnull(XLXSBJYLZDMX_BZDBZ,'N') <>'Y') )");
            aSQL.ParamByName("pXLXSBJDMX_BJDID").Value = sBJDID;
            // Every matched line gets the same standard ID, trimmed, from the hidden field.
            aSQL.ParamByName("pXLXSBJDMX_XLBZID").Value = txtPLSZBZID.Value.Trim();
            aSQL.ParamByName("pDZSC").Value = sDZSC;
            aSQL.ParamByName("pWHR").Value = CurSession.UserName;
            aSQL.ParamByName("pWHRID").Value = CurSession.UserId;
            aSQL.ParamByName("pWHSJ").Value = System.DateTime.Now;
            aERPDB.ExecSQL(aSQL);

            aSQL.Clear();
            // Reads back the lines just updated, together with quantity, unit, colour and the
            // current WGCPBZ, for the per-line loops below.
            aSQL.Add(" SELECT XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_XLXHID,XLXSBJDMX_XLBZID,XLXSBJDMX_XLGGID,XLXSBJDMX_DYDJID,");
            aSQL.Add("       XLXSBJDMX_BJSL,XLXSBJDMX_JLDW,XLXSBJDMX_XLYSID,XLXSBJDMX_BZ,XLXSBJDMX_WGCPBZ ");
            aSQL.Add("  from  XLXSBJDMX ");
            aSQL.Add("   where 1 = 1 and XLXSBJDMX_BJDID=:pXLXSBJDMX_BJDID ");
            if (!sBJDXHList.Trim().Equals(""))
                aSQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", sBJDXHList));
            aSQL.Add(" and not exists (select 1 from XLXSBJYLZDMX \r\n                        left join XLXSBJYLZD on XLXSBJYLZD_SQDH = XLXSBJYLZDMX_SQDH \r\n                        where XLXSBJYLZD_BJDID = :pXLXSBJDMX_BJDID and XLXSBJYLZDMX_BJDXH = XLXSBJDMX_XH \r\n                        and isnull(XLXSBJYLZDMX_BJDXH,0) <> 0 and isnull(XLXSBJYLZD_WPID,' ') <> ' '\r\n                    and ((isnull(XLXSBJYLZD_WPID,' ') <> '0060' and isnull(XLXSBJYLZD_WPID,' ') <> 'ZZZZ') or isnull(XLXSBJYLZDMX_BZDBZ,'N') <>'Y') )");
            aSQL.ParamByName("pXLXSBJDMX_BJDID").Value = sBJDID;
            DataSet aOpenDS = aERPDB.OpenDataSet(aSQL);
            // When no line matches, nothing further happens: no V_BJDXH rows are written, the
            // transaction is closed and no message is shown.
            if (aOpenDS.Tables[0].Rows.Count > 0)
            {
                // Server time is used as the timestamp for the V_BJDXH rows.
                DateTime dtNow = MISproUtils.GetServerTime();
                // The V_BJDXH set is keyed by the current highest ID plus one, e.g. 41 when the
                // highest is 40. It lists the lines being recalculated for UpdateXDXLBZID and
                // UpdateBJDMX. Its rows are inserted in the transaction.
                int V_BJDXH = CMISproDataBase.GetMaxXH("DBERP", "V_BJDXH", "V_BJDXH_ID", "") + 1;
                aSQL.Clear();
                aSQL.Add(" insert into V_BJDXH(V_BJDXH_ID,V_BJDXH_TIMESTAMP,V_BJDXH_BJDID,V_BJDXH_BJDXH )");
                aSQL.Add(" select distinct :pID,:pTime,XLXSBJDMX_BJDID, XLXSBJDMX_XH ");
                aSQL.Add(" from XLXSBJDMX ");
                aSQL.Add("   where 1 = 1 and XLXSBJDMX_BJDID=:pXLXSBJDMX_BJDID ");
                if (!sBJDXHList.Trim().Equals(""))
                    aSQL.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", sBJDXHList));
                aSQL.Add(" and not exists (select 1 from XLXSBJYLZDMX \r\n                        left join XLXSBJYLZD on XLXSBJYLZD_SQDH = XLXSBJYLZDMX_SQDH \r\n                        where XLXSBJYLZD_BJDID = :pXLXSBJDMX_BJDID and XLXSBJYLZDMX_BJDXH = XLXSBJDMX_XH \r\n                        and isnull(XLXSBJYLZDMX_BJDXH,0) <> 0 and isnull(XLXSBJYLZD_WPID,' ') <> ' '\r\n                    and ((isnull(XLXSBJYLZD_WPID,' ') <> '0060' and isnull(XLXSBJYLZD_WPID,' ') <> 'ZZZZ') or isnull(XLXSBJYLZDMX_BZDBZ,'N') <>'Y') )");
                aSQL.ParamByName("pID").Value = V_BJDXH;
                aSQL.ParamByName("pTime").Value = dtNow;
                aSQL.ParamByName("pXLXSBJDMX_BJDID").Value = sBJDID;
                aERPDB.ExecSQL(aSQL);

                // The category settings are read once and reused for every line and for the later
                // stages.
                QuotationCategory aBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
                double fXMSL = 0;
                try
                {
                    sXH = "2";

                    Dictionary<string, string> aParaList = new Dictionary<string, string>();
                    // These totals are declared outside the loop and passed by ref. Each line
                    // starts with whatever the previous line left, unless UpdateXLXSBJDMX_JGBBJ
                    // resets them.
                    double fJZ = 0;
                    double fJGBBJ = 0;
                    double fJGBJJ = 0;
                    double fCLCB = 0;
                    double fBJDHQCLCB = 0;
                    double fCJ = 0;
                    for (int i = 0; i < aOpenDS.Tables[0].Rows.Count; i++)
                    {
                        sXH0 = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XH"].ToString().Trim();
                        sXLXHID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLXHID"].ToString().Trim();
                        sXLGGID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLGGID"].ToString().Trim();
                        // Because the select runs after the update, this is already the new
                        // standard from txtPLSZBZID. sYXBZID keeps it for XDXLBZID.
                        sXLBZID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLBZID"].ToString().Trim();
                        sDYDJID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_DYDJID"].ToString().Trim();
                        string sYXBZID = sXLBZID;

                        // The dictionary is reused, so it must be cleared before each line. Add
                        // would throw on a key left over from the previous line.
                        aParaList.Clear();
                        aParaList.Add("sXH", sXH0);
                        aParaList.Add("fBJSL", aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_BJSL"].ToString().Trim());
                        aParaList.Add("sJLDW", aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_JLDW"].ToString().Trim());
                        // The numeric settings go in as strings, like every other entry in the
                        // dictionary.
                        aParaList.Add("iXSWS", DecimalPlaces.ToString().Trim());
                        aParaList.Add("sXSQYID", SalesAreaCombo.SelectedValue.Trim());
                        aParaList.Add("sBJFLID", categoryCombo.SelectedValue.Trim());
                        aParaList.Add("sJGBID", cbxJGBID.SelectedValue.Trim());
                        aParaList.Add("sBJDHQLY", aBJFLXX.XLXSBJFL_BJDHQLY);
                        aParaList.Add("sBJRQ", quotationDateBox.Text.Trim());
                        aParaList.Add("sJGBIDS", txtJGBIDS.Text.Trim());
                        aParaList.Add("fJZBJHS", includeTaxCheck.Checked ? "Y" : "N");
                        aParaList.Add("sLJJCLLX", aBJFLXX.XLXSBJFL_LJJCLLX);
                        aParaList.Add("sJCLLX", aBJFLXX.XLXSBJFL_BJJCLLX);
                        aParaList.Add("sBJLY", txtBJLY.Text.Trim());
                        aParaList.Add("sJSBLFS", calcRatioMethodBox.Text.Trim());
                        aParaList.Add("sTZCLHQ", aBJFLXX.XLXSBJFL_TZCLHQ);
                        aParaList.Add("sJGCIDS", txtJGCIDS.Text.Trim());
                        aParaList.Add("sJGBTJYS", txtJGBTJYS.Text.Trim());
                        aParaList.Add("sTBJCLID", aBJFLXX.XLXSBJFL_TBJCLID);
                        aParaList.Add("sLBJCLID", aBJFLXX.XLXSBJFL_LBJCLID);
                        aParaList.Add("sTJ", txtTJ.Text.Trim());
                        aParaList.Add("sLJ", txtLJ.Text.Trim());
                        aParaList.Add("sBJU003", GetOption(100860000, "BJU003"));
                        aParaList.Add("sBJU018", GetOption(100860000, "BJU018"));

                        sBZID = "N";
                        string sJGBZ = "N";
                        Dictionary<String, Double> aYZZ = new Dictionary<String, Double>();
                        // Works out the price-table price, JJ price, material cost,
                        // quotation-source material cost, weight and CJ for one line. It returns
                        // them through the ref arguments, together with the value map aYZZ and the
                        // two flags.
                        XLBJDUtils.UpdateXLXSBJDMX_JGBBJ(aERPDB, aSQL, sBJDID, sXLXHID, sXLGGID, sXLBZID, sDYDJID, aParaList,
                            ref fJGBBJ, ref fJGBJJ, ref fCLCB, ref fBJDHQCLCB, ref fJZ, ref fCJ, ref aYZZ, ref sBZID, ref sJGBZ);

                        // An empty map leaves the XLXSBJDJJYZ row of this line untouched. A
                        // non-empty map must hold every key from JZ01 to JZ20, or the indexer
                        // throws and the whole batch rolls back.
                        if (aYZZ.Count > 0)
                        {
                            aSQL.Clear();
                            aSQL.Add("update XLXSBJDJJYZ set XLXSBJDJJYZ_YZZ01=:pYZZ01,XLXSBJDJJYZ_YZZ02=:pYZZ02,XLXSBJDJJYZ_YZZ03=:pYZZ03,XLXSBJDJJYZ_YZZ04=:pYZZ04,XLXSBJDJJYZ_YZZ05=:pYZZ05,");
                            aSQL.Add("                       XLXSBJDJJYZ_YZZ06=:pYZZ06,XLXSBJDJJYZ_YZZ07=:pYZZ07,XLXSBJDJJYZ_YZZ08=:pYZZ08,XLXSBJDJJYZ_YZZ09=:pYZZ09,XLXSBJDJJYZ_YZZ10=:pYZZ10,XLXSBJDJJYZ_YZZ11=:pYZZ11,XLXSBJDJJYZ_YZZ12=:pYZZ12,XLXSBJDJJYZ_YZZ13=:pYZZ13,XLXSBJDJJYZ_YZZ14=:pYZZ14,XLXSBJDJJYZ_YZZ15=:pYZZ15,XLXSBJDJJYZ_YZZ16=:pYZZ16,XLXSBJDJJYZ_YZZ17=:pYZZ17,XLXSBJDJJYZ_YZZ18=:pYZZ18,XLXSBJDJJYZ_YZZ19=:pYZZ19,XLXSBJDJJYZ_YZZ20=:pYZZ20 ");
                            aSQL.Add(" where XLXSBJDJJYZ_BJDID=:pBJDID and XLXSBJDJJYZ_XH=:pBJDXH");
                            aSQL.ParamByName("pBJDID").Value = sBJDID;
                            aSQL.ParamByName("pBJDXH").Value = sXH0;
                            aSQL.ParamByName("pYZZ01").Value = aYZZ["JZ01"];
                            aSQL.ParamByName("pYZZ02").Value = aYZZ["JZ02"];
                            aSQL.ParamByName("pYZZ03").Value = aYZZ["JZ03"];
                            aSQL.ParamByName("pYZZ04").Value = aYZZ["JZ04"];
                            aSQL.ParamByName("pYZZ05").Value = aYZZ["JZ05"];
                            aSQL.ParamByName("pYZZ06").Value = aYZZ["JZ06"];
                            aSQL.ParamByName("pYZZ07").Value = aYZZ["JZ07"];
                            aSQL.ParamByName("pYZZ08").Value = aYZZ["JZ08"];
                            aSQL.ParamByName("pYZZ09").Value = aYZZ["JZ09"];
                            aSQL.ParamByName("pYZZ10").Value = aYZZ["JZ10"];
                            aSQL.ParamByName("pYZZ11").Value = aYZZ["JZ11"];
                            aSQL.ParamByName("pYZZ12").Value = aYZZ["JZ12"];
                            aSQL.ParamByName("pYZZ13").Value = aYZZ["JZ13"];
                            aSQL.ParamByName("pYZZ14").Value = aYZZ["JZ14"];
                            aSQL.ParamByName("pYZZ15").Value = aYZZ["JZ15"];
                            aSQL.ParamByName("pYZZ16").Value = aYZZ["JZ16"];
                            aSQL.ParamByName("pYZZ17").Value = aYZZ["JZ17"];
                            aSQL.ParamByName("pYZZ18").Value = aYZZ["JZ18"];
                            aSQL.ParamByName("pYZZ19").Value = aYZZ["JZ19"];
                            aSQL.ParamByName("pYZZ20").Value = aYZZ["JZ20"];
                            aERPDB.ExecSQL(aSQL);
                        }
                         
                        //update to DB
                        aSQL.Clear();
                        // Writes the values computed for this line back to it. The adjustment
                        // flags JGBBJTZ and BJDHQCLCBTZ are reset to 'N', so the stored prices
                        // count as calculated, not edited by hand.
                        aSQL.Add("update XLXSBJDMX set ");
                        aSQL.Add("   XLXSBJDMX_JGBBJ = :pJGBBJ, ");
                        aSQL.Add("   XLXSBJDMX_CJ = :XLXSBJDMX_CJ, ");
                        aSQL.Add("   XLXSBJDMX_JGBBJTZ = 'N', ");
                        aSQL.Add("   XLXSBJDMX_JGBBJGXSJ=:pJGBBJGXSJ,");
                        aSQL.Add("   XLXSBJDMX_JGBJJ = :pJGBJJ, ");
                        aSQL.Add("   XLXSBJDMX_CLCB = :pCLCB, ");
                        aSQL.Add("   XLXSBJDMX_BJDHQCLCB = :pBJDHQCLCB, ");
                        aSQL.Add("   XLXSBJDMX_BJDHQCLCBTZ = 'N', ");
                        aSQL.Add("   XLXSBJDMX_WGCPBZ = :pWGCPBZ, ");
                        aSQL.Add("   XLXSBJDMX_JGFBZ = :pJGBZ, ");
                        aSQL.Add("   XLXSBJDMX_CLZL = :pCLZL, ");
                        aSQL.Add("   XLXSBJDMX_XDXLBZID = :pXDXLBZID ");
                        aSQL.Add(" where 1=1 ");
                        aSQL.Add("   and XLXSBJDMX_BJDID = :pBJDID ");
                        aSQL.Add("   and XLXSBJDMX_XH = :pXH ");
                        aSQL.ParamByName("pJGBBJ").Value = fJGBBJ;
                        aSQL.ParamByName("XLXSBJDMX_CJ").Value = fCJ;
                        // Server time is read again for each line, so lines in one batch can carry
                        // slightly different update times.
                        aSQL.ParamByName("pJGBBJGXSJ").Value = MISproUtils.GetServerTime();
                        aSQL.ParamByName("pJGBJJ").Value = fJGBJJ;
                        aSQL.ParamByName("pCLCB").Value = fCLCB;
                        aSQL.ParamByName("pBJDHQCLCB").Value = fBJDHQCLCB;
                        // The weight returned in fJZ is stored as CLZL.
                        aSQL.ParamByName("pCLZL").Value = fJZ;
                        aSQL.ParamByName("pWGCPBZ").Value = sBZID;
                        aSQL.ParamByName("pJGBZ").Value = sJGBZ;
                        aSQL.ParamByName("pXDXLBZID").Value = sYXBZID;
                        aSQL.ParamByName("pBJDID").Value = sBJDID;
                        aSQL.ParamByName("pXH").Value = sXH0;

                        aERPDB.ExecSQL(aSQL);
                    }

                    // Runs after every line has its XDXLBZID, and works on the lines listed in the
                    // V_BJDXH set.
                    XLBJDUtils.UpdateXDXLBZID(aERPDB, aSQL, sBJDID, "", 0, V_BJDXH, ref sXH);

                    sXH = "3";
                    string sBJFL_ID = categoryCombo.SelectedValue.Trim();
                    string sXSQY_ID = SalesAreaCombo.SelectedValue.Trim();
                    string sPJLX_ID = cbxPJLX.SelectedValue.Trim();
                    string sFKQX_ID = paymentTermsCombo.SelectedValue.Trim();
                    string sSYDW_ID = usageUnitCombo.SelectedValue.Trim();
                    // Second pass over the same selected lines. It inserts the value rows of each
                    // line, using the integer line number and the quoted quantity.
                    for (int i = 0; i < aOpenDS.Tables[0].Rows.Count; i++)
                    {
                        sBZID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_WGCPBZ"].ToString().Trim();
                        sXH0 = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XH"].ToString().Trim();
                        sXLXHID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLXHID"].ToString().Trim();
                        sXLGGID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLGGID"].ToString().Trim();
                        sXLBZID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLBZID"].ToString().Trim();
                        sDYDJID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_DYDJID"].ToString().Trim();
                        sXLYSID = aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XLYSID"].ToString().Trim();
                        // The quantity is converted from the row text, e.g. "12.5" becomes 12.5.
                        fXMSL = CMISproConvert.StrToFloat(aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_BJSL"].ToString().Trim());
                        XLBJDUtils.InsertXLXSBJDYZZ0(aERPDB, aSQL, sBJFL_ID, sBJDID, CMISproConvert.StrToInt(sXH0), fXMSL,
                            sXLXHID, sXLGGID, sXLBZID, sDYDJID, sXSQY_ID, sPJLX_ID,
                            sFKQX_ID, sSYDW_ID, aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_JLDW"].ToString().Trim(),
                            GetOption(100860000, "BJU003"), sBZID, sXLYSID);

                    }

                    //***报价明细插入报价成本信息
                    sXH = "4";
                    // Inserts the cost and value information for the quotation in add mode. No
                    // line list is passed, and it uses the current price table, user, option
                    // BJU003 and the tax-included flag.
                    InsertCLCBandJJYZ(TControlState.csAdd, sBJDID, cbxJGBID.SelectedValue.Trim(), CurSession.UserId, CurSession.UserName, GetOption(100860000, "BJU003"), includeTaxCheck.Checked);



                    sXH = "5";
                    string sBJFS_YHJ = aBJFLXX.XLXSBJFL_LJJCLLX;
                    string sBJFS = aBJFLXX.XLXSBJFL_BJJCLLX;
                    string sCPBJMRXSWS = aBJFLXX.XLXSBJFL_CPBJMRXSWS;
                    for (int i = 0; i < aOpenDS.Tables[0].Rows.Count; i++)
                    {
                        sXHList += aOpenDS.Tables[0].Rows[i]["XLXSBJDMX_XH"].ToString().Trim() + ",";
                    }
                    sXHList = sXHList.TrimStart(',').TrimEnd(',');
                    // Recalculates the detail lines found in the V_BJDXH set, using the category's
                    // rounding and calculation types. The set must still exist here, which is why
                    // it is deleted only after the try.
                    XLBJDUtils.UpdateBJDMX(aERPDB, aSQL, sBJFL_ID, sBJDID, DecimalPlaces, sBJFS, sBJFS_YHJ, sCPBJMRXSWS,
                        "", 0, false, false, false, "", DateTime.MinValue, false, V_BJDXH);

                    sXH = "6";
                    // Checks and updates the quantity value rows, using options BJU002 and BJU003.
                    XLBJDCalcUtils.Check_UpdBJSLYZZ(aERPDB, aSQL, sBJDID, sBJFL_ID, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"));

                    sXH = "7";
                    // The grid refresh handler is called directly with null arguments, still
                    // inside the transaction. An exception from it also rolls back the batch.
                    btnRefreshDRBJDMX_Click(null, null);

                    // The completion message is queued before CommitTrans. If the commit throws,
                    // the catch also rolls back and shows the error text with stage "7".
                    ShowMessage("调整完成！");
                    aERPDB.CommitTrans();
                }
                catch (Exception E)
                {
                    // Rolls back every write made since BeginTrans, including the standard update
                    // and the V_BJDXH rows, then shows the stage marker and the exception text.
                    aERPDB.RollbackTrans();
                    ShowMessage("批量调整标准出现异常，请联系系统管理员。详细信息：" + sXH + "|" + E.ToString().Trim());
                }

                // Runs after the transaction has ended, on success and on failure alike, and
                // removes this batch's V_BJDXH rows, matched by both set ID and quotation ID.
                aSQL.Clear();
                aSQL.Add("delete from V_BJDXH where V_BJDXH_ID=:pVID and V_BJDXH_BJDID =:pBJDID ");
                aSQL.ParamByName("pVID").Value = V_BJDXH;
                aSQL.ParamByName("pBJDID").Value = sBJDID;
                aERPDB.ExecSQL(aSQL);
            }
            else
                aERPDB.CommitTrans();
        }
        /// <summary>
        /// Opens the total-amount dialog for the quotation with its amounts, rounding, category
        /// display flags and the selected lines. It is refused when comparison records already
        /// exist.
        /// </summary>
        protected void lblZJE_Click(object sender, EventArgs e)
        {
            //检查报价是否已经比对了引用标准
            string sSQL = string.Format("select  top 1 XLXSBJDBDMX_BJDID from XLXSBJDBDMX where XLXSBJDBDMX_BJDID = '{0}' and XLXSBJDBDMX_BDBZ <> '0' ", txtBJDID.Text.Trim().Replace("'", "''"));
            // Comparison rows whose BDBZ is anything other than '0' block the dialog. The ID is
            // inlined with single quotes doubled, so a quote in the text box cannot end the
            // literal.
            if (CMISproDataBase.ExistsRecord("DBERP", sSQL))
            {
                ShowMessage("已经存在比对报价记录，不允许调整报价总金额！");
                return;
            }


            // The category is loaded from the current selection, and its fields fill most of the
            // parameters below.
            QuotationCategory aBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
            TPageParams aParams1 = new TPageParams();
            aParams1.UrlPath = "XLBJD_ZJEInfo.aspx";
            aParams1.AddString("BJDID", txtBJDID.Text.Trim());
            aParams1.AddString("iXSWS", DecimalPlaces.ToString().Trim());
            aParams1.AddString("ZJE", TotalAmountBox.Value.ToString().Trim());
            aParams1.AddString("YSFY", txtYSFY.Value.ToString().Trim());
            aParams1.AddString("BJHYF", aBJFLXX.XLXSBJFL_BJHYF);
            List<string> aCheckedXH = new List<string>();
            aCheckedXH.Clear();
            string sFirstXH = "0";
            string sBJDXHList = "";
            string sBJDXHList_GX_SD = "";
            string sBJDXHList_GX_WSD = "";
            // CheckedRows is a comma-separated list of grid row indexes. Each index is mapped to
            // its line number.
            if (detailGrid.CheckBox && !string.IsNullOrEmpty(detailGrid.CheckedRows))
            {
                string[] aCheckedRows = detailGrid.CheckedRows.Split(',');
                foreach (string sChkRow in aCheckedRows)
                {
                    int index = CMISproConvert.StrToInt(sChkRow.Trim());
                    string sXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", index);
                    // Every checked line number is kept, even blank or "0", so a non-empty check
                    // list always selects the checked-lines branch below.
                    aCheckedXH.Add(sXH);
                    if (!sXH.Equals("") && !sXH.Equals("0"))
                    {
                        sBJDXHList += sXH + ",";
                    }

                    if (!sXH.Equals("") && !sXH.Equals("0"))
                    {
                        if (detailGrid.GetValueByFieldName("XLXSBJDMX_BJSDBZ", index).ToString().Trim().Equals("Y"))
                            sBJDXHList_GX_SD += sXH + ",";
                        else
                            sBJDXHList_GX_WSD += sXH + ",";
                    }
                }
            }
            // Removes the trailing comma left by the loop, so "10,30," becomes "10,30". An empty
            // list stays empty.
            sBJDXHList = sBJDXHList.TrimStart(',').TrimEnd(',');
            sBJDXHList_GX_SD = sBJDXHList_GX_SD.TrimStart(',').TrimEnd(',');
            sBJDXHList_GX_WSD = sBJDXHList_GX_WSD.TrimStart(',').TrimEnd(',');

            if (aCheckedXH.Count != 0)
            {
                aParams1.AddString("GXMX", "Y");
                aParams1.AddString("sBJDXHList", sBJDXHList);
                aParams1.AddString("sBJDXHList_GX_SD", sBJDXHList_GX_SD);
                aParams1.AddString("sBJDXHList_GX_WSD", sBJDXHList_GX_WSD);
                foreach (GridViewRow oRow in detailGrid.NewRows)
                {
                    if (!detailGrid.GetValueByFieldName("XLXSBJDMX_BJSL", oRow).ToString().Trim().Equals("0")
                        && !detailGrid.GetValueByFieldName("XLXSBJDMX_BJSL", oRow).ToString().Trim().Equals("")
                        && !detailGrid.GetValueByFieldName("XLXSBJDMX_BJSDBZ", oRow).ToString().Trim().Equals("Y"))
                    {
                        if (aCheckedXH.Contains(detailGrid.GetValueByFieldName("XLXSBJDMX_XH", oRow).ToString().Trim()))
                        {
                            sFirstXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", oRow).ToString().Trim();
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without a selection, the same quantity and BJSDBZ test picks the first
                // qualifying row of the whole grid.
                aParams1.AddString("GXMX", "N");

                foreach (GridViewRow oRow in detailGrid.NewRows)
                {
                    if (!detailGrid.GetValueByFieldName("XLXSBJDMX_BJSL", oRow).ToString().Trim().Equals("0")
                            && !detailGrid.GetValueByFieldName("XLXSBJDMX_BJSL", oRow).ToString().Trim().Equals("")
                                && !detailGrid.GetValueByFieldName("XLXSBJDMX_BJSDBZ", oRow).ToString().Trim().Equals("Y"))
                    {
                        sFirstXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", oRow).ToString().Trim();
                        break;
                    }
                }
            }

            // Stays "0" when no row qualifies.
            aParams1.AddString("FirstXH", sFirstXH);

            //加载验证规则
            if (txtBJDYZ.Text.Trim().Equals(""))
            {
                // Rules are loaded only while txtBJDYZ is empty; later clicks reuse what
                // the boxes already hold. Every key read here must exist in the returned
                // dictionary, or the indexer throws.
                Dictionary<String, String> aBJDYZ = XLBJDUtils.GetBJDYZ(categoryCombo.SelectedValue.Trim());
                // The values are cached in page text boxes so later postbacks can read them
                // without calling GetBJDYZ again.
                txtBJDYZ.Text = aBJDYZ["BJDYZ"];
                txtTJYSList.Text = aBJDYZ["TJYSList"];
                txtYZWPIDList.Text = aBJDYZ["YZWPIDList"];
                txtReadOnlyYZ.Text = aBJDYZ["ReadOnlyYZ"];
                txtZDWPIDList.Text = aBJDYZ["ZDWPIDList"];
                ScoreValueIdBox.Text = aBJDYZ["PFYZ"];
                SupplementValueBox.Text = aBJDYZ["BTYZ"];
                salesAmountFilterBox.Text = aBJDYZ["XSJEYZ"];
            }
            // The category's display checks are passed as "Y"/"N" strings.
            aParams1.AddString("XSBJDHQLJ", aBJFLXX.XSBJDHQLJ() ? "Y" : "N");
            aParams1.AddString("XSLJ", aBJFLXX.XSLJ() ? "Y" : "N");
            aParams1.AddString("XSJJ", aBJFLXX.XSJGBJJChecked() ? "Y" : "N");
            aParams1.AddString("XSJCL", aBJFLXX.XSJCL() ? "Y" : "N");
            aParams1.AddString("XSLJJCL", aBJFLXX.XSLJJCL() ? "Y" : "N");
            aParams1.AddString("XSJSJ", aBJFLXX.XSJSJ() ? "Y" : "N");

            aParams1.AddString("JCLLX", aBJFLXX.XLXSBJFL_BJJCLLX);
            aParams1.AddString("LJJCLLX", aBJFLXX.XLXSBJFL_LJJCLLX);
            aParams1.AddString("XSTZJG", aBJFLXX.XLXSBJFL_XSTZCPBJ);
            aParams1.AddString("XSTZZDXJ", aBJFLXX.XLXSBJFL_XSTZZDXJ);
            aParams1.AddString("XSTZJE", aBJFLXX.XLXSBJFL_XSTZBJJE);
            aParams1.AddString("CPBJMRXSWS", aBJFLXX.XLXSBJFL_CPBJMRXSWS);
            aParams1.AddString("BJFLID", categoryCombo.SelectedValue.Trim());
            // The client ID of btnRefresh1 is passed with the other parameters.
            aParams1.AddString("btnRefresh1", btnRefresh1.ClientID.Trim());
            OpenDialog(aParams1);
        }
        protected void linkZZL_Click(object sender, EventArgs e)
        {
            TPageParams aParams = new TPageParams();
            // The price table chosen in cbxJGBID decides which weight list page opens. Both get
            // only the quotation ID.
            if(XLBJDUtils.IsJGEJGB(cbxJGBID.SelectedValue.Trim()))
                aParams.UrlPath = "../Components/N_XLBJCL/XLBJD_JGECLZLList.aspx";
            else
                aParams.UrlPath = "../Components/N_XLBJCL/XLBJD_CLZLList.aspx";
            aParams.AddString("BJDID", txtBJDID.Text.Trim());
            // Opens the chosen page as a dialog of module 102579012.
            OpenModuleDialog(102579012, aParams);
        }
        protected void lblZLGZCLS_Click(object sender, EventArgs e)
        {
            // Passes the quotation ID and the category's ZLGZCLS setting as name=value strings.
            QuotationCategory aBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
            OpenDialogPage("XLBJD_ZLGZCLList.aspx", new string[] { "BJDID=" + txtBJDID.Text.Trim(), "ZLGZCLS=" + aBJFLXX.XLXSBJFL_ZLGZCLS });
        }
        /// <summary>
        /// Opens the project linked to the quotation. Projects that have a workflow open in view
        /// mode, and those without a workflow but with a project name open in edit mode. Otherwise
        /// nothing happens.
        /// </summary>
        protected void linkXM_Click(object sender, EventArgs e)
        {
            TDatabase aDB = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder aSQL = new QueryBuilder(aDB);
            aSQL.Add("select XLXSBJD_XMID,XLXSBJD_KH,XLXSBJD_XMMC,YXXM_WFID, YXXM_WFINST ");
            aSQL.Add("from XLXSBJD ");
            // The left join keeps the quotation row even when no YXXM project matches. The YXXM
            // columns are then DBNull, which ToString turns into an empty string.
            aSQL.Add("left join YXXM on YXXM_XMID = XLXSBJD_XMID ");
            aSQL.Add("where XLXSBJD_BJDID = :pBJDID ");
            aSQL.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
            DataSet aDS = aDB.OpenDataSet(aSQL);
            // Only the first row is used, and an unknown quotation ID opens nothing.
            if (aDS.Tables[0].Rows.Count > 0)
            {
                // A workflow ID selects the view path, which passes the project ID with the
                // workflow ID and instance.
                if (!aDS.Tables[0].Rows[0]["YXXM_WFID"].ToString().Trim().Equals(""))
                {
                    TPageParams oParams = new TPageParams();
                    oParams.CallAction = TPageCallAction.caModalInfo;
                    oParams.UrlPath = "../Components/N_SQXM/SQXMDJInfo.aspx";
                    oParams.AddString("YXXM_XMID", aDS.Tables[0].Rows[0]["XLXSBJD_XMID"].ToString().Trim());
                    oParams.AddString("WFID", aDS.Tables[0].Rows[0]["YXXM_WFID"].ToString().Trim());
                    oParams.AddString("WFInst", aDS.Tables[0].Rows[0]["YXXM_WFINST"].ToString().Trim());
                    OpenModuleDialog(100958000, oParams);
                }
                else
                {
                    // With no workflow, a project name is needed for the edit path. It passes the
                    // quotation ID, customer and name, not a project ID.
                    if (!aDS.Tables[0].Rows[0]["XLXSBJD_XMMC"].ToString().Trim().Equals(""))
                    {
                        TPageParams oParams = new TPageParams();
                        oParams.CallAction = TPageCallAction.caModalEdit;
                        oParams.UrlPath = "../Components/N_SQXM/SQXMDJInfo.aspx";
                        oParams.AddString("XLXSBJD_BJDID", txtBJDID.Text.Trim());
                        oParams.AddString("XLXSBJD_KH", aDS.Tables[0].Rows[0]["XLXSBJD_KH"].ToString().Trim());
                        oParams.AddString("XLXSBJD_XMMC", aDS.Tables[0].Rows[0]["XLXSBJD_XMMC"].ToString().Trim());
                        // Passes the client ID of btnRefreshCLHQTZ along with the dialog.
                        OpenModuleDialog(100958000, oParams, btnRefreshCLHQTZ.ClientID);
                    }
                }
            }
        }
    }
}
