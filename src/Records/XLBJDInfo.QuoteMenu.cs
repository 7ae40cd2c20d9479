/*
 * Sends each quotation context-menu key to a dialog, a confirmed database update, or a line
 * recalculation. Most writing paths follow one pattern. They register a Confirm prompt named IsQD,
 * and the first pass only asks. On a later pass with an answer other than "N", they write factor
 * values through XLBJDUtils.AddXLXSBJDYZZ0, recalculate lines with
 * XLBJDCalcUtils.CalcAfterBJDYZZChange and refresh the grid. Dialog paths pass the client IDs of
 * hidden fields and refresh buttons. txtPLSZAll, set from the grid's checked rows, tells most
 * paths whether to cover the whole quotation or only the checked lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MODEL.Page;
using System.Data;
using Newtonsoft.Json.Linq;
namespace BraraRia.Records
{
    public partial class XLBJDInfo : BraraRia.N_MODEL.Page.BDOBillBase
    {
        /// <summary>
        /// Handles the quotation context menu. value is the item key, and some keys carry extra
        /// parts after '|'. Keys are matched in order: the "ZJBL" prefix first, then keys without
        /// "BJ", then the rest by exact name or prefix. The order of the tests decides which branch
        /// a key lands in; for example, "BJSD-SD" is tested before general factor handling.
        /// </summary>
        protected void btnBJ_MenuItemClick(object sender, string value)
        {
            // The category is loaded on every click, including branches that never use it.
            QuotationCategory bjflObj = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
            #region 子菜单部分

            // This is the only first-level test, and every other key falls through to the second
            // or third level. A "ZJBL" key without a '|' part makes the Split below read index 1
            // of a one-element array, which throws IndexOutOfRangeException before the dialog
            // opens.
            if (value.StartsWith("ZJBL"))
            {
                // The dialog receives the quotation id, the factor id from the key, and the client
                // IDs of txtPLSZYZList and btnRefreshBJDYZ. The generic factor and JMBGS dialogs
                // below receive the same pair of IDs.
                TPageParams pageTemp = new TPageParams();
                pageTemp.UrlPath = "../Components/N_XLBJPZ/BJDZQWHInfo.aspx";
                pageTemp.AddString("BJDID", txtBJDID.Text.Trim());
                // Key form is "ZJBL|<id>", and part 1 is the factor id.
                pageTemp.AddString("YZID", value.Split('|')[1]);
                pageTemp.AddString("txtPLSZYZListCID", txtPLSZYZList.ClientID);
                pageTemp.AddString("btnRefreshCID", btnRefreshBJDYZ.ClientID);//刷新报价调价因子
                // If an XLXSBJDZQZB row already exists for this quotation, the dialog opens in
                // edit mode; otherwise it opens cleared.
                if (CMISproDataBase.ExistsRecord("DBERP", "select 1 from XLXSBJDZQZB where XLXSBJDZQZB_BJDID='" + txtBJDID.Text.Trim().Replace("'", "''") + "'"))
                    pageTemp.CallAction = TPageCallAction.PageInfoEdit;
                else
                    pageTemp.CallAction = TPageCallAction.PageClear;
                OpenDialog(pageTemp);
            }

            #endregion

            #region 二层右键菜单部分


            else if (!value.Equals("BJXF") && !value.Equals("BJSF") && !value.Equals("BJJCLLX") && !value.Equals("LJJCLLX") && !value.Equals("BJPLTJ") && !value.Equals("PFJE") && !value.Equals("JMBGS") && !value.Equals("BJSL") && !value.Equals("BJSD") && value.IndexOf("BJ") == -1)
            {
                // Only keys without "BJ" arrive here, apart from PFJE and JMBGS; the other names
                // excluded above all contain "BJ". "0" rounds the lines, and every other key goes
                // to TZBJByModule. This means a "CZ" key reaches the reset branch only if it
                // contains "BJ".
                switch (value)
                {
                    // Matches only the exact one-character key "0". Keys such as "00" or " 0" fall
                    // to the default case and go to TZBJByModule.
                    case "0": Round_TZBJ();
                        break;
                    default:
                        // The key is passed whole, so any '|' parts it carries reach TZBJByModule
                        // unchanged.
                        TZBJByModule(value);
                        break;
                }

            }

            #endregion

            #region 三层右键菜单部分

            else
            {

                // This item needs no confirmation and writes nothing itself. It only collects line
                // numbers and opens the list page.
                if (value.Equals("BJBZPFYZIDCK"))
                {
                    //获取选中行序号
                    #region
                    string lsXHList = "";

                    // Without checkbox mode or any checked rows, the list stays empty and the
                    // dialog receives an empty BJDXHList.
                    if (detailGrid.CheckBox)
                    {
                        if (!string.IsNullOrEmpty(detailGrid.CheckedRows))
                        {
                            // If grid rows 0 and 2 are checked, the parts are "0" and "2". Each
                            // part is trimmed before conversion, so "0, 2" gives the same indexes.
                            string[] strXHList = detailGrid.CheckedRows.Split(',');
                            foreach (string strXH in strXHList)
                            {
                                //根据排序列,获取排序修改后的选中行记录的实际真实物理行号
                                //(新增方式,选中行号变化,点排序后选中行号不变) 
                                int index = CMISproConvert.StrToInt(strXH.Trim());
                                // CheckedRows holds grid row indexes, and the stored line number
                                // is read from each row. Rows whose number is empty or "0" are
                                // left out.
                                string sXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", index);
                                if (!sXH.Equals("") && !sXH.Equals("0"))
                                {
                                    lsXHList = lsXHList + sXH + ",";
                                }
                            }
                            // Drops the trailing separator, so "3,7," becomes "3,7".
                            lsXHList = lsXHList.TrimEnd(',');
                        }
                    }


                    #endregion

                    // BJDXHList is sent even when it is empty, as "BJDXHList=". The values are
                    // stored XLXSBJDMX_XH numbers, so they refer to lines rather than to positions
                    // in the grid.
                    OpenModuleDialogPage(100860124, "../Components/N_XLXSBJ/BJCPBZFSCDList.aspx"
                           , "BJDID=" + txtBJDID.Text.Trim(), "BJDXHList=" + lsXHList);


                }
                //刷新报价
                else if (value.Equals("BJBZPFYZID"))
                {
                    // The category setting is split on '|'. Part 1 names the factor in this
                    // prompt, and part 0 becomes the dictionary value below. A setting without '|'
                    // throws IndexOutOfRangeException here on every pass, before any answer is
                    // read, because Register runs ahead of the answer check.
                    Confirm.Register("IsQD", string.Format("将更新{0}，是否继续？", XLBJDUtils.GetBJFLSYBZPFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[1].Trim()));
                    Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;

                    // Confirmation runs over more than one pass. With no stored answer the code
                    // only asks. A stored "N" clears it. Any other answer does the work, and only
                    // "Y" clears it first.
                    if (Confirm.GetValue("IsQD").Trim().Equals(""))
                    {
                        // After asking, nothing else in the method runs on this pass.
                        Confirm.Ask("IsQD");
                    }
                    else
                        if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                    {
                        // Clearing the "N" makes the next click of this item ask again rather than
                        // reuse the old answer.
                        Confirm.Clear();
                    }
                    else
                    {
                        if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                        {
                            // The answer is cleared before the work starts, so a later click asks
                            // again even if the update below fails and returns early.
                            Confirm.Clear();
                        }
                        //更新报价检查方式
                        #region 
                        BraraRia.N_MISPRO.Data.TDatabase database = BraraRia.N_MISPRO.Data.TContextDatabases.GetDatabase("DBERP");
                        // The factor write and the recalculation share this database object, and
                        // this branch opens no transaction around them. A factor write that
                        // succeeds therefore stays in place when the recalculation then reports an
                        // error.
                        BraraRia.N_MISPRO.Data.QueryBuilder sqlScriptRunner = new BraraRia.N_MISPRO.Data.QueryBuilder(database);
                        Dictionary<string, string> tzgzFDPFBZ = new Dictionary<string, string>();
                        // The dictionary holds exactly one entry: key "sTJYSListPFBZ", whose value
                        // is part 0 of the category's setting. The later calls to the same helper
                        // differ only in this key, which becomes "sTJYSListPFCPWJ" or
                        // "sTJYSListYF", and in the value taken from their own setting.
                        tzgzFDPFBZ.Add("sTJYSListPFBZ", XLBJDUtils.GetBJFLSYBZPFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[0].Trim());
                        // resultInfo starts empty and is passed by ref to both helpers. A
                        // non-empty value after either call is shown as the message and ends the
                        // method.
                        string resultInfo = "";
                        // Passes "M" in the fourth argument, while the reset and freight branches
                        // pass option BJU003.
                        XLBJDUtils.AddXLXSBJDYZZ0(database, txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), "M", tzgzFDPFBZ, false, "", 0.0, false, false, false, ref resultInfo);
                        // Factor values are written before the lines are recalculated. On any
                        // error the method returns before refreshing, so the grid keeps its old
                        // data.
                        if (!resultInfo.Equals(""))
                        {
                            this.ShowMessage(resultInfo);
                            return;
                        }
                        // Recalculates the quotation's lines from the stored factor values. Every
                        // call in this method passes the same fixed arguments: 1, empty strings,
                        // false flags and DateTime.MinValue. Each call also passes the BJU002 and
                        // BJU003 values read with GetOption(100860000, ...) and the current
                        // session user's id and name.
                        XLBJDCalcUtils.CalcAfterBJDYZZChange(database, sqlScriptRunner, txtBJDID.Text.Trim(),
                            1, "", false, false, false, "", DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
                        if (!resultInfo.Equals(""))
                        {
                            this.ShowMessage(resultInfo);
                            return;
                        }
                        #endregion
                        ShowMessage("更新完成！");
                        // Refreshes only after both steps succeed.
                        btnOnlyRefresh_Click(null, null);
                    }
                }
                //刷新采购
                else if (value.Equals("BJCPWJPFYZID"))
                {
                    // Same flow as the branch above, for the CPWJ score factor stored under key
                    // sTJYSListPFCPWJ.
                    Confirm.Register("IsQD", string.Format("将更新{0}，是否继续？", XLBJDUtils.GetBJFLSYCPWJPFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[1].Trim()));
                    Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;

                    if (Confirm.GetValue("IsQD").Trim().Equals(""))
                    {
                        Confirm.Ask("IsQD");
                    }
                    else
                        if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                    {
                        Confirm.Clear();
                    }
                    else
                    {
                        if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                        {
                            Confirm.Clear();
                        }
                        //更新报价检查方式
                        #region 
                        BraraRia.N_MISPRO.Data.TDatabase database = BraraRia.N_MISPRO.Data.TContextDatabases.GetDatabase("DBERP");
                        BraraRia.N_MISPRO.Data.QueryBuilder sqlScriptRunner = new BraraRia.N_MISPRO.Data.QueryBuilder(database);
                        Dictionary<string, string> tzgzFDPFBZ = new Dictionary<string, string>();
                        // This branch differs from the one above only in the dictionary: key
                        // "sTJYSListPFCPWJ", with value part 0 of GetBJFLSYCPWJPFYZID for the
                        // category. Every confirmation path in this method registers the same
                        // prompt name, IsQD.
                        tzgzFDPFBZ.Add("sTJYSListPFCPWJ", XLBJDUtils.GetBJFLSYCPWJPFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[0].Trim());
                        string resultInfo = "";
                        XLBJDUtils.AddXLXSBJDYZZ0(database, txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), "M", tzgzFDPFBZ, false, "", 0.0, false, false, false, ref resultInfo);
                        if (!resultInfo.Equals(""))
                        {
                            this.ShowMessage(resultInfo);
                            return;
                        }
                        // Runs only when the factor write left resultInfo empty. The same variable
                        // then carries this call's message.
                        XLBJDCalcUtils.CalcAfterBJDYZZChange(database, sqlScriptRunner, txtBJDID.Text.Trim(),
                            1, "", false, false, false, "", DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
                        if (!resultInfo.Equals(""))
                        {
                            this.ShowMessage(resultInfo);
                            return;
                        }
                        #endregion
                        ShowMessage("更新完成！");
                        // Reached only after both steps left resultInfo empty.
                        btnOnlyRefresh_Click(null, null);
                    }
                }
                else if (value.Equals("YXJBJ"))
                {
                    // An empty category label falls back to the default wording.
                    Confirm.Register("IsQD", string.Format("将按意向价更新{0}，是否继续？", bjflObj.XLXSBJFL_BJBM.Equals("") ? "报价" : bjflObj.XLXSBJFL_BJBM));
                    Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;

                    if (Confirm.GetValue("IsQD").Trim().Equals(""))
                    {
                        Confirm.Ask("IsQD");
                    }
                    else if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                    {
                        Confirm.Clear();
                    }
                    else
                    {
                        if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                        {
                            Confirm.Clear();
                        }

                        // This branch does not use the factor write or CalcAfterBJDYZZChange. It
                        // rewrites the line prices with a single UPDATE built from SQL text below.
                        TDatabase database = TContextDatabases.GetDatabase("DBERP");
                        QueryBuilder sqlScriptRunner = new QueryBuilder(database);
                        string BJDID = txtBJDID.Text.Trim();
                        // XLXSBJFL_BJJCLLX selects the price-list difference formulas, and
                        // XLXSBJFL_LJJCLLX selects the material-cost rate formula. Both are
                        // compared exactly, without trimming, so a value such as " 1" with a
                        // leading space falls to the zero case.
                        string bjjclfs = bjflObj.XLXSBJFL_BJJCLLX;
                        string ljjclfs = bjflObj.XLXSBJFL_LJJCLLX;
                        // The default decimal places arrive as text. StrToFloat turns them into
                        // the exponent of the rounding unit below.
                        string bjjcljsdw = bjflObj.XLXSBJFL_CPBJMRXSWS;
                        // Rounding unit for the price-list difference amounts. It is 10 to the
                        // power of minus the category's default decimal places, written as
                        // fixed-point text so it can go straight into the SQL. "2" gives
                        // 0.010000000 and "0" gives 1.000000000. The decimal places must stay at 9
                        // or fewer, because F9 shows any smaller unit as zero and the SQL below
                        // divides by this unit.
                        string bjjcldwfz = Math.Pow(10, -1 * CMISproConvert.StrToFloat(bjjcljsdw)).ToString("F9");
                        // BeginTrans is the first step inside the try and CommitTrans the last. An
                        // exception while building or running the statement therefore reaches the
                        // catch before anything is committed.
                        try
                        {
                            database.BeginTrans();
                            // SQL text for the new line amount: quantity times intended price plus
                            // the adjustment amount, rounded to 2 places. It is pasted into every
                            // rate below, so each rate is measured against the amount after this
                            // update, not the stored XLXSBJDMX_BJJE.
                            string ssl = "RoundFix(XLXSBJDMX_BJSL*XLXSBJDMX_YXJG+XLXSBJDMX_TZBJJE,2)";
                            #region 修改表价

                            // The statement is built as one text. It holds fixed SET items, then a
                            // pair of price-list difference items and one material-cost item
                            // chosen by mode, then two fixed items and the WHERE clause.
                            sqlScriptRunner.Clear();
                            //修改表价
                            sqlScriptRunner.Add("update XLXSBJDMX set ");
                            // Every right-hand side in one UPDATE reads the row as it was before
                            // the update. The expressions below therefore see the old
                            // XLXSBJDMX_CPBJ, and reordering the SET items changes nothing.
                            sqlScriptRunner.Add("XLXSBJDMX_CPBJ=XLXSBJDMX_YXJG,");
                            // Percent change of the intended price over the pre-adjustment price,
                            // or 0 when that price is 0. For example, 80 to 100 gives 25.
                            sqlScriptRunner.Add("XLXSBJDMX_TZCPBJ=RoundFix(case when XLXSBJDMX_TZQCPBJ=0 then 0 else 100*(XLXSBJDMX_YXJG-XLXSBJDMX_TZQCPBJ)/XLXSBJDMX_TZQCPBJ end,15),");
                            // The pre-adjustment amount is the same product without the adjustment
                            // amount. For quantity 10, intended price 100 and adjustment 5, this
                            // gives 1000 here and 1005 for XLXSBJDMX_BJJE.
                            sqlScriptRunner.Add("XLXSBJDMX_TZQBJJE=RoundFix(XLXSBJDMX_BJSL*XLXSBJDMX_YXJG,2),");
                            #region 修改表价

                            //修改表价
                            sqlScriptRunner.Add("XLXSBJDMX_BJJE=" + ssl + ",");
                            #endregion
                            #region 修改表价价差
                            //修改表价价差
                            if (bjjclfs.Equals("1"))
                            {
                                // Mode 1 measures against the new amount. An amount of 1000 with a
                                // price-list amount of 800 gives 20.
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCL =case when " + ssl + "=0.0 then 0.0 else RoundFix(100*(" + ssl + "-XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL)/(" + ssl + "),2) end,");
                                // Rounds the difference to a whole number of units. With unit
                                // 0.01, a difference of 123.456 becomes RoundFix(12345.6,0)*0.01 =
                                // 123.46.
                                sqlScriptRunner.Add(string.Format("XLXSBJDMX_JGBBJJCE =RoundFix((" + ssl + "-RoundFix(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL,2))/{0},0)*{0}, ", bjjcldwfz));

                            }
                            else if (bjjclfs.Equals("2"))
                            {
                                // Mode 2 measures against the price-list amount, with the sign
                                // reversed. 800 and 1000 give -25.
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCL =case when XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL=0.0 then 0.0 else RoundFix(100*(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL-" + ssl + ")/(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL),2) end,");
                                // Mode 2 also reverses the sign of the difference amount. With a
                                // price-list amount of 800 against an amount of 1000 and unit
                                // 0.01, (800-1000)/0.01 = -20000, which rounds and multiplies back
                                // to -200.00.
                                sqlScriptRunner.Add(string.Format("XLXSBJDMX_JGBBJJCE =RoundFix((RoundFix(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL,2)-" + ssl + ")/{0},0)*{0}, ", bjjcldwfz));
                            }
                            else if (bjjclfs.Equals("3"))
                            {
                                // Mode 3 gives the price-list amount as a percentage of the amount
                                // (800 and 1000 give 80), and the difference amount is always 0.
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCL =case when " + ssl + "=0.0 then 0.0 else RoundFix(100*(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL)/(" + ssl + "),2) end,");
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCE =0, ");

                            }
                            else if (bjjclfs.Equals("4"))
                            {
                                // Mode 4 measures against the price-list amount. 1000 and 800 give
                                // 25.
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCL =case when XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL=0.0 then 0.0 else RoundFix(100*(" + ssl + " - XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL)/(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL),2) end,");
                                // The difference amount uses the same formula as mode 1. Only the
                                // rate's divisor differs between the two modes.
                                sqlScriptRunner.Add(string.Format("XLXSBJDMX_JGBBJJCE =RoundFix((" + ssl + " - RoundFix(XLXSBJDMX_JGBBJ*XLXSBJDMX_BJSL,2))/{0},0)*{0}, ", bjjcldwfz));

                            }
                            else
                            {
                                // Any other mode, including an empty one, zeroes both the rate and
                                // the difference amount.
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCL=0,");
                                sqlScriptRunner.Add("XLXSBJDMX_JGBBJJCE=0,");
                            }
                            #endregion 修改表价价差
                            #region 修改料价价差
                            //修改料价价差
                            if (ljjclfs.Equals("1"))
                            {
                                // Material-cost rate. Mode 1 compares with XLXSBJDMX_CLCB. Modes 2
                                // to 4 use XLXSBJDMX_BJDHQCLCB: mode 3 divides by that cost, and
                                // mode 4 gives the cost as a percentage of the amount.
                                sqlScriptRunner.Add("XLXSBJDMX_CLCBJCL =case when " + ssl + "=0.0 then 0.0 else RoundFix(100*(" + ssl + "-XLXSBJDMX_CLCB*XLXSBJDMX_BJSL)/(" + ssl + "),2) end,");
                            }
                            else if (ljjclfs.Equals("2"))
                            {
                                // Mode 2 divides by the new amount, as mode 1 does, but subtracts
                                // XLXSBJDMX_BJDHQCLCB times quantity. An amount of 1000 with a
                                // cost total of 600 gives 40.
                                sqlScriptRunner.Add("XLXSBJDMX_CLCBJCL =case when " + ssl + "=0.0 then 0.0 else RoundFix(100*(" + ssl + "-XLXSBJDMX_BJDHQCLCB*XLXSBJDMX_BJSL)/(" + ssl + "),2) end,");
                            }
                            else if (ljjclfs.Equals("3"))
                            {
                                // Mode 3 gives 25 for an amount of 1000 against a cost total of
                                // 800. A zero cost total gives 0 instead of dividing.
                                sqlScriptRunner.Add("XLXSBJDMX_CLCBJCL =case when XLXSBJDMX_BJDHQCLCB*XLXSBJDMX_BJSL=0.0 then 0.0 else RoundFix(100*(" + ssl + "-XLXSBJDMX_BJDHQCLCB*XLXSBJDMX_BJSL)/(XLXSBJDMX_BJDHQCLCB*XLXSBJDMX_BJSL),2) end,");
                            }
                            else if (ljjclfs.Equals("4"))
                            {
                                // Mode 4 gives 80 for a cost total of 800 against an amount of
                                // 1000.
                                sqlScriptRunner.Add("XLXSBJDMX_CLCBJCL =case when " + ssl + "=0.0 then 0.0 else RoundFix(100*(XLXSBJDMX_BJDHQCLCB*XLXSBJDMX_BJSL)/(" + ssl + "),2) end,");
                            }
                            else
                            {
                                // The material section writes only the rate. This UPDATE sets no
                                // material-cost difference amount in any mode.
                                sqlScriptRunner.Add("XLXSBJDMX_CLCBJCL=0,");
                            }
                            #endregion 修改料价价差
                            // Every fragment above ends in a comma because these two assignments
                            // always follow. Only the item written just before WHERE has no comma.
                            sqlScriptRunner.Add("XLXSBJDMX_BJTJCZ = 'YXJGBJ',");
                            // Whatever the modes, every updated line gets 'YXJGBJ' in
                            // XLXSBJDMX_BJTJCZ and 'N' in XLXSBJDMX_CLCBJCLSDBZ.
                            sqlScriptRunner.Add("XLXSBJDMX_CLCBJCLSDBZ='N'");
                            // The quotation id is bound as parameter pBJDID. Only the fragments
                            // chosen by mode and the rounding unit are pasted into the text.
                            sqlScriptRunner.Add(" where XLXSBJDMX_BJDID=:pBJDID ");
                            // Locked lines and lines whose intended price is 0 keep all their
                            // values.
                            sqlScriptRunner.Add("   and XLXSBJDMX_BJSDBZ<>'Y'");
                            sqlScriptRunner.Add("   and XLXSBJDMX_YXJG<>0.0");
                            sqlScriptRunner.ParamByName("pBJDID").Value = BJDID;
                            // A single statement changes all matching lines. If it throws, nothing
                            // has been committed and the catch rolls back.
                            database.ExecSQL(sqlScriptRunner);
                            database.CommitTrans();
                            #endregion
                        }
                        catch (Exception e)
                        {
                            // On failure the message is shown first and then the work is rolled
                            // back. The refresh below runs after either a commit or a rollback.
                            ShowMessage("批量调价-按意向价报价出现错误，请联系系统管理员！" + e.Message);
                            database.RollbackTrans();
                        }
                        // Refreshes the lines whether the update committed or rolled back.
                        btnRefreshDRBJDMX_Click(null, null);
                    }
                }
                else if (value.StartsWith("CLBJ"))
                {
                    // The database and builder are created before the confirmation check. They
                    // therefore also exist on the asking pass, where nothing uses them.
                    TDatabase database = TContextDatabases.GetDatabase("DBERP");
                    QueryBuilder sqlScriptRunner = new QueryBuilder(database);
                    sqlScriptRunner.Clear();
                    // Every "CL" in the key is removed, not only the prefix. "CLBJ12" gives the
                    // factor id "BJ12", and below "BJ" is removed as well, giving the column name
                    // XLXSBJDYZZ0_YZZ12.
                    string TZYZBID = value.Replace("CL", "");
                    TZYZXX objTZYZ = XLBJDUtils.GetYZXXByYZID(TZYZBID);
                    // An empty YZID means the factor was not found.
                    if (!string.IsNullOrEmpty(objTZYZ.XLXSTZYZ_YZID))
                    {
                        // The trimmed name and pricing mode are used only to build the prompt
                        // text.
                        string strYZName = objTZYZ.XLXSTZYZ_YZMC.Trim();
                        string strJJFS = objTZYZ.XLXSTZYZ_JJFS.Trim();
                        // Adds a unit suffix to the prompt: percent for JD, KD, DD and MD, amount
                        // for JJ.
                        if (strJJFS.Equals("JD") || strJJFS.Equals("KD") || strJJFS.Equals("DD") || strJJFS.Equals("MD"))
                            strYZName = strYZName + "(%)";
                        else if (strJJFS.Equals("JJ"))
                            strYZName = strYZName + "(元)";
                        Confirm.Register("IsQD", "即将清空当前记录所有明细的【" + strYZName + "】是否继续？");
                        Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;
                        if (Confirm.GetValue("IsQD").Trim().Equals(""))
                        {
                            Confirm.Ask("IsQD");
                        }
                        else
                            if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                        {
                            Confirm.Clear();
                        }
                        else
                        {
                            if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                            {
                                Confirm.Clear();
                            }

                            sqlScriptRunner.Clear();
                            // Zeroes the factor for the whole quotation, not only the checked
                            // lines. It runs outside a transaction, and the recalculation that
                            // follows is a separate step.
                            sqlScriptRunner.Add("update XLXSBJDYZZ0 set XLXSBJDYZZ0_YZZ" + TZYZBID.Replace("BJ", "") + " = 0 where XLXSBJDYZZ0_BJDID =:pBJDID ");
                            sqlScriptRunner.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                            database.ExecSQL(sqlScriptRunner);
                            //重算报价明细
                            string resultInfo = "";
                            // Recalculation runs only on the confirmed pass, after ExecSQL has
                            // returned. If ExecSQL throws, the method exits before reaching this
                            // call.
                            XLBJDCalcUtils.CalcAfterBJDYZZChange(database, sqlScriptRunner, txtBJDID.Text.Trim(),
                                1, "", false, false, false, "", DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
                            // A failure here is shown with a prefix, and the method still goes on
                            // to refresh. The refresh branches instead return without refreshing.
                            if (resultInfo.Equals(""))
                                ShowMessage("更新完成！");
                            else
                                ShowMessage("更新失败！" + resultInfo);
                            // Refreshes after both success and failure.
                            btnOnlyRefresh_Click(null, null);
                        }
                    }
                    else
                    {
                        ShowMessage("所选调价因子记录已不存在，请关闭页面后重试！");
                    }
                }
                else if (value.StartsWith("BJD_"))
                {
                    //全部调价
                    if (!detailGrid.CheckBox || string.IsNullOrEmpty(detailGrid.CheckedRows))
                        txtPLSZAll.Value = "Y";
                    else
                        txtPLSZAll.Value = "N";

                    // Every "BJD_" in the key is removed, so "BJD_12" gives the factor id "12".
                    // The whole-or-checked flag set above is passed on to the dialog as PLSZAll.
                    string TZGZBID = value.Replace("BJD_", "");
                    string csJGBID = "";
                    TZYZXX objTZYZ = XLBJDUtils.GetYZXXByYZID(TZGZBID);
                    // JGBID stays empty when the factor has none. SaveQuotationFactorCross runs
                    // before the dialog opens either way.
                    if (!string.IsNullOrEmpty(objTZYZ.XLXSTZYZ_JGBID))
                        csJGBID = objTZYZ.XLXSTZYZ_JGBID;
                    // Runs on every click of a BJD_ item, before the dialog opens, even when the
                    // factor lookup found no JGBID.
                    SaveQuotationFactorCross(txtBJDID.Text.Trim(), csJGBID);

                    // The refresh helper receives btnRefreshCLHQTZ's client id. The dialog also
                    // receives the client IDs of txtTZZ, btnRefreshLJJCL and txtPLSZAll, and the
                    // BJU002 and BJU003 values read with GetOption.
                    OpenFuncModuleDialogPageRefresh(100860072, "../Components/N_XLXSBJ/TZYZBJCList.aspx", btnRefreshCLHQTZ.ClientID, "JGBID=" + csJGBID
                        , "BJDID=" + txtBJDID.Text.Trim()
                            , "sBJU003=" + GetOption(100860000, "BJU003")
                     , "sBJFLID=" + categoryCombo.SelectedValue.Trim()
                     , "sBJU002=" + GetOption(100860000, "BJU002")
                     , "PLSZAll=" + txtPLSZAll.Value
                     , "txtTZZCID=" + txtTZZ.ClientID
                     , "btnRefreshLJJCL=" + btnRefreshLJJCL.ClientID
                     , "txtPLSZAllCID=" + txtPLSZAll.ClientID);


                }


                else if (value.Equals("PFJE") || value.Equals("JGBBJTZ") || value.Equals("JMBGS") || value.Equals("BJXJ") || value.Equals("BJXF") || value.Equals("BJSF") || value.Equals("BJJCLLX") || value.Equals("LJJCLLX") || value.IndexOf("BJ") >= 0)
                {
                    // Both flag lookups run for every key that reaches this branch, including
                    // BJSD, BJPLTJ and the dialog items that never read the flags. bFD is set for
                    // a BJD factor listed under TJMDID 100860071, and bFDPF for one listed under
                    // 100860080. The generic factor branch at the end uses the two flags to choose
                    // its dialog.
                    bool bFD = false;
                    if (CMISproDataBase.ExistsRecord("DBERP", string.Format("select 1 from XLXSTZYZ where XLXSTZYZ_TJMDID = {0} and XLXSTZYZ_YZID = '{1}' and XLXSTZYZ_MXBH='BJD'", 100860071, value.Replace("'", "''"))))
                    {
                        bFD = true;
                    }
                    bool bFDPF = false;
                    if (CMISproDataBase.ExistsRecord("DBERP", string.Format("select 1 from XLXSTZYZ where XLXSTZYZ_TJMDID = {0} and XLXSTZYZ_YZID = '{1}' and XLXSTZYZ_MXBH='BJD'", 100860080, value.Replace("'", "''"))))
                    {
                        bFDPF = true;
                    }
                    // TZYZBID holds the full key here. Only the generic factor branch at the end
                    // cuts it down to the part after '|'.
                    string TZYZBID = value;
                    string BJFLID = categoryCombo.SelectedValue.Trim();
                    // Uses the same rule as the BJD_ branch. With no checkbox column or no checked
                    // rows the value is "Y", for the whole quotation; otherwise it is "N", for the
                    // checked lines. The BJXF and BJSF branch can later change "Y" to "D".
                    if (!detailGrid.CheckBox || string.IsNullOrEmpty(detailGrid.CheckedRows))
                        txtPLSZAll.Value = "Y";
                    else
                        txtPLSZAll.Value = "N";
                    // Clears the hidden return fields so a dialog does not pick up values left by
                    // an earlier one.
                    txtPLSZYZList.Value = "";
                    txtBJSF.Value = "";
                    txtBJXF.Value = "";

                    // The lock, CZ reset, JMBGS and generic factor paths below use these. The
                    // dialog-only paths leave them unused.
                    TDatabase database = TContextDatabases.GetDatabase("DBERP");
                    QueryBuilder sqlScriptRunner = new QueryBuilder(database);

                    // Plain "BJSD" does nothing; only the "-SD" and "-JS" items act.
                    if (value.Equals("BJSD"))
                    {
                        return;
                    }
                    else if (value.Equals("BJSD-SD") || value.Equals("BJSD-JS"))
                    {
                        // sdbz is 'Y' for BJSD-SD and 'N' for BJSD-JS. It is written to
                        // XLXSBJDMX_BJSDBZ, the flag the YXJBJ update reads to skip lines marked
                        // 'Y'.
                        string sdbz = "";
                        if (value.Equals("BJSD-SD"))
                            sdbz = "Y";
                        else
                            sdbz = "N";
                        // "N" locks or unlocks the checked lines only; otherwise every line of the
                        // quotation is changed.
                        if (txtPLSZAll.Value.Trim().Equals("N"))
                        {
                            string lsXHList = "";
                            // This path walks NewRows with RowIsChecked and keeps every number,
                            // including empty ones, unlike the CheckedRows loops.
                            foreach (GridViewRow gvr in detailGrid.NewRows)
                            {
                                if (detailGrid.RowIsChecked(gvr))
                                {
                                    string sXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", gvr).Trim();
                                    lsXHList = lsXHList + sXH + ",";
                                }
                            }
                            lsXHList = lsXHList.TrimEnd(',');

                            sqlScriptRunner.Clear();
                            sqlScriptRunner.Add("update XLXSBJDMX set XLXSBJDMX_BJSDBZ = :pSDBZ where XLXSBJDMX_BJDID =:pBJDID ");
                            // The line condition comes from CMISproDataBase.GetWhereEqual, given
                            // the field name and the comma list. The quotation id and the flag
                            // remain bound parameters.
                            sqlScriptRunner.Add(" and " + CMISproDataBase.GetWhereEqual("XLXSBJDMX_XH", lsXHList));
                            sqlScriptRunner.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                            sqlScriptRunner.ParamByName("pSDBZ").Value = sdbz;
                            database.ExecSQL(sqlScriptRunner);

                            if (sdbz.Equals("Y"))
                                ShowMessage("已将勾选明细报价锁定标记更新为锁定！");
                            else
                                ShowMessage("已将勾选明细报价锁定标记更新为未锁定！");
                        }
                        else
                        {
                            sqlScriptRunner.Clear();
                            sqlScriptRunner.Add("update XLXSBJDMX set XLXSBJDMX_BJSDBZ = :pSDBZ where XLXSBJDMX_BJDID =:pBJDID ");
                            sqlScriptRunner.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                            sqlScriptRunner.ParamByName("pSDBZ").Value = sdbz;
                            database.ExecSQL(sqlScriptRunner);
                            if (sdbz.Equals("Y"))
                                ShowMessage("已将整单明细报价锁定标记更新为锁定！");
                            else
                                ShowMessage("已将整单明细报价锁定标记更新为未锁定！");
                        }
                        // Refreshes after both the checked-lines update and the whole-quotation
                        // update.
                        btnOnlyRefresh_Click(null, null);
                    }
                    #region 报价批量调价
                    else if (TZYZBID.Equals("BJPLTJ"))
                    {
                        // The batch adjustment dialog receives the header values, the category
                        // settings and the cached factor lists. It is opened with btnRefresh1 as
                        // its refresh button.
                        TPageParams pp = new TPageParams();
                        pp.UrlPath = "XLBJD_PLTJList.aspx";
                        pp.Title = "批量调价";
                        pp.AddString("BJRQ", quotationDateBox.Text);
                        pp.AddString("BJFLID", categoryCombo.SelectedValue.Trim());
                        pp.AddString("BJDID", txtBJDID.Text.Trim());
                        pp.AddString("XMMC", txtXM.Text.Trim());
                        // TotalAmountBox.Value is sent as its ToString text, while the other
                        // header fields are sent as trimmed text.
                        pp.AddString("BJDJE", TotalAmountBox.Value.ToString());
                        pp.AddString("JGBBJBM", bjflObj.XLXSBJFL_JGBBJBM);
                        pp.AddString("BJDHQLJBM", bjflObj.XLXSBJFL_BJDHQLJBM);
                        pp.AddString("JGBID", cbxJGBID.SelectedValue.Trim());
                        pp.AddString("JGCIDS", txtJGCIDS.Text.Trim());
                        pp.AddString("BJLY", txtBJLY.Text.Trim());
                        pp.AddString("JSBLFS", calcRatioMethodBox.Text.Trim());
                        pp.AddString("XSQYID", SalesAreaCombo.SelectedValue.Trim());
                        // Factor lists are fetched only while the box is empty and are then kept
                        // in the hidden boxes. The dictionary must contain all eight keys, or the
                        // indexer throws KeyNotFoundException.
                        if (txtBJDYZ.Text.Trim().Equals(""))
                        {
                            Dictionary<string, string> yzList = XLBJDUtils.GetBJDYZ(categoryCombo.SelectedValue.Trim());
                            txtBJDYZ.Text = yzList["BJDYZ"];
                            txtTJYSList.Text = yzList["TJYSList"];
                            txtYZWPIDList.Text = yzList["YZWPIDList"];
                            txtReadOnlyYZ.Text = yzList["ReadOnlyYZ"];
                            txtZDWPIDList.Text = yzList["ZDWPIDList"];
                            ScoreValueIdBox.Text = yzList["PFYZ"];
                            SupplementValueBox.Text = yzList["BTYZ"];
                            salesAmountFilterBox.Text = yzList["XSJEYZ"];
                        }
                        // Each category switch is sent as "Y" or "N", according to the category
                        // object's own test.
                        pp.AddString("XSBJDHQLJ", bjflObj.XSBJDHQLJ() ? "Y" : "N");
                        pp.AddString("XSLJ", bjflObj.XSLJ() ? "Y" : "N");
                        pp.AddString("XSJJ", bjflObj.XSJGBJJChecked() ? "Y" : "N");
                        pp.AddString("XSJCL", bjflObj.XSJCL() ? "Y" : "N");
                        pp.AddString("XSLJJCL", bjflObj.XSLJJCL() ? "Y" : "N");
                        pp.AddString("XSJSJ", bjflObj.XSJSJ() ? "Y" : "N");
                        // These mode and label fields are sent exactly as stored in the category,
                        // without trimming.
                        pp.AddString("JCLLX", bjflObj.XLXSBJFL_BJJCLLX);
                        pp.AddString("LJJCLLX", bjflObj.XLXSBJFL_LJJCLLX);
                        pp.AddString("XSTZJG", bjflObj.XLXSBJFL_XSTZCPBJ);
                        pp.AddString("XSTZZDXJ", bjflObj.XLXSBJFL_XSTZZDXJ);
                        pp.AddString("XSTZJE", bjflObj.XLXSBJFL_XSTZBJJE);
                        pp.AddString("YZWPIDList", txtYZWPIDList.Text.Trim());
                        pp.AddString("ReadOnlyYZ", txtReadOnlyYZ.Text.Trim());
                        pp.AddString("ZDWPIDList", txtZDWPIDList.Text.Trim());

                        pp.AddString("WPID", txtWPID.Value.Trim());
                        pp.AddString("JYF", bjflObj.XLXSBJFL_JYF);
                        pp.AddString("YSJDID", cbxYSJDID.SelectedValue.Trim());
                        pp.AddString("GYSID", cbxGYSID.SelectedValue.Trim());
                        pp.AddString("YFWLID", bjflObj.XLXSBJFL_YFWLID);
                        pp.AddString("BJHYF", bjflObj.XLXSBJFL_BJHYF);
                        pp.AddString("ZDXJJCLLX", bjflObj.XLXSBJFL_ZDXJJCLLX);
                        pp.AddString("XSZDXJ", bjflObj.XLXSBJFL_XSZDXJ);
                        pp.AddString("JMBGSYZID", bjflObj.XLXSBJFL_JMBGSYZID);

                        // NeedUpdBJDHQCLCB is sent only when the category flag is "Y" and the
                        // quotation has XLXSBJDCLHQ rows.
                        if (bjflObj.XLXSBJFL_TZCLHQ.Equals("Y"))
                        {
                            // The query only checks that a row exists for the quotation. Single
                            // quotes in the id are doubled before it is placed in the SQL text.
                            if (BraraRia.N_MISPRO.Utility.CMISproDataBase.ExistsRecord("DBERP", string.Format("select top 1 XLXSBJDCLHQ_BJCLID from XLXSBJDCLHQ where XLXSBJDCLHQ_BJDID='{0}'", txtBJDID.Text.Trim().Replace("'", "''"))))
                                pp.AddString("NeedUpdBJDHQCLCB", "Y");
                        }
                        // The two cached factor lists are sent without trimming, unlike the three
                        // id lists above.
                        pp.AddString("BJDYZ", txtBJDYZ.Text);//回填报价因子
                        pp.AddString("TJYSList", txtTJYSList.Text);//回填报价因子
                        // HiddenPJLX is sent only when the combo is hidden by its inline display
                        // style.
                        if (cbxPJLX.Style["display"] == "none")
                            pp.AddString("HiddenPJLX", "Y");
                        pp.AddString("CPBJMRXSWS", bjflObj.XLXSBJFL_CPBJMRXSWS);
                        // OpenDialogClickBtn receives btnRefresh1's client id directly, whereas
                        // the other dialog items pass their refresh button as a parameter.
                        OpenDialogClickBtn(pp, btnRefresh1.ClientID);

                    }
                    #endregion


                    #region 版价：版价降价、版价增价、版价打折、版价上浮 
                    else if (TZYZBID.Equals("JGBBJTZ") || TZYZBID.Equals("BJXJ") || TZYZBID.Equals("BJSL") || TZYZBID.Equals("BJXF") || TZYZBID.Equals("BJSF") || TZYZBID.Equals("BJJCLLX") || TZYZBID.Equals("LJJCLLX"))
                    {//批量选择值回填
                        // For BJXF and BJSF, whole-quotation mode with a selected grid row becomes
                        // a third mode, "D".
                        if (TZYZBID.Equals("BJXF") || TZYZBID.Equals("BJSF"))
                        {
                            if (txtPLSZAll.Value == "Y")
                            {
                                if (detailGrid.SelectedIndex >= 0)
                                {
                                    // The BJXF and BJSF branches below send "D" as PLSZAll, and
                                    // the value also remains in txtPLSZAll after this click.
                                    txtPLSZAll.Value = "D";
                                }
                            }
                        }
                        // All seven items open this one page with the price-list label and
                        // txtBJSL's client id. Each branch below adds a title, a TZBZ key equal to
                        // the menu key, the PLSZAll flag and its own refresh button.
                        TPageParams pageTemp = new TPageParams();
                        pageTemp.UrlPath = "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx";
                        pageTemp.AddString("JGBBJBM", bjflObj.XLXSBJFL_JGBBJBM);
                        pageTemp.AddString("txtBJSLCID", txtBJSL.ClientID);

                        if (TZYZBID.Equals("BJSL"))
                        {
                            pageTemp.Title = "批量调整报价数量";
                            pageTemp.AddString("TZBZ", "BJSL");
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("btnRefreshBJSL", btnRefreshBJSL.ClientID);

                        }
                        else if (TZYZBID.Equals("JGBBJTZ"))
                        {
                            // Collects the checked line numbers the same way as the BJBZPFYZIDCK
                            // branch, skipping empty and "0" numbers.
                            string lsXHList = "";
                            string[] strXHList = detailGrid.CheckedRows.Split(',');
                            foreach (string strXH in strXHList)
                            {
                                //根据排序列,获取排序修改后的选中行记录的实际真实物理行号
                                //(新增方式,选中行号变化,点排序后选中行号不变) 
                                int index = CMISproConvert.StrToInt(strXH.Trim());
                                string sXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", index);
                                if (!sXH.Equals("") && !sXH.Equals("0"))
                                {
                                    lsXHList = lsXHList + sXH + ",";
                                }
                            }
                            lsXHList = lsXHList.TrimEnd(',');

                            pageTemp.Title = "批量调整表价";
                            pageTemp.AddString("TZBZ", "JGBBJTZ");
                            // Passes the decimal places of the price-list column to the dialog.
                            pageTemp.AddString("JGBBJXSWS", detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJ").NumberDecimalPlace.ToString());
                            pageTemp.AddString("TZJGBBJ", bjflObj.XLXSBJFL_TZJGBBJ);
                            // This branch sends the line list in every mode. The generic factor
                            // branch builds one only when PLSZAll is "N".
                            pageTemp.AddString("sBJDXHList", lsXHList);
                            pageTemp.AddString("BJDID", txtBJDID.Text.Trim());
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("txtJGBBJTZCID", txtJGBBJTZ.ClientID);
                            pageTemp.AddString("btnRefreshJGBBJTZ", btnRefreshJGBBJTZ.ClientID);


                        }
                        else if (TZYZBID.Equals("BJSF"))
                        {
                            pageTemp.Title = "报价上浮%";
                            pageTemp.AddString("TZBZ", "BJSF");
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            // txtBJSF and txtBJXF are the return fields for these two dialogs, and
                            // both were emptied when this branch began.
                            pageTemp.AddString("txtBJSFCID", txtBJSF.ClientID);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("btnRefreshBJSF", btnRefreshBJSF.ClientID);
                        }
                        else if (TZYZBID.Equals("BJXF"))
                        {
                            pageTemp.Title = "报价下浮%";
                            pageTemp.AddString("TZBZ", "BJXF");
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtBJXFCID", txtBJXF.ClientID);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("btnRefreshBJXF", btnRefreshBJXF.ClientID);
                        }
                        else if (TZYZBID.Equals("BJJCLLX"))
                        {
                            // BJJCLLX, LJJCLLX and BJXJ also receive the category id. They share
                            // txtTZZ as the return field, and each has its own refresh button.
                            pageTemp.Title = "表价价差率%";
                            pageTemp.AddString("TZBZ", "BJJCLLX");
                            pageTemp.AddString("BJFLID", BJFLID);
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtTZZCID", txtTZZ.ClientID);
                            pageTemp.AddString("btnRefreshBJJCL", btnRefreshBJJCL.ClientID);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                        }
                        else if (TZYZBID.Equals("LJJCLLX"))
                        {
                            pageTemp.Title = "料价价差率%";
                            pageTemp.AddString("TZBZ", "LJJCLLX");
                            pageTemp.AddString("BJFLID", BJFLID);
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtTZZCID", txtTZZ.ClientID);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("btnRefreshLJJCL", btnRefreshLJJCL.ClientID);
                        }
                        else if (TZYZBID.Equals("BJXJ"))
                        {
                            pageTemp.Title = "报价限价";
                            pageTemp.AddString("TZBZ", "BJXJ");
                            pageTemp.AddString("BJFLID", BJFLID);
                            pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                            pageTemp.AddString("txtTZZCID", txtTZZ.ClientID);
                            pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                            pageTemp.AddString("btnRefreshBJXJ", btnRefreshBJXJ.ClientID);
                        }
                        // Opens the page built above for whichever of the seven keys matched. No
                        // database work happens in this branch.
                        OpenDialog(pageTemp);
                    }
                    #endregion

                    else if (value.StartsWith("CZ"))
                    {//取消调价
                        // Key form is "CZ|<id>|<name>|<suffix>". Part 2 labels the prompt, part 1
                        // is the factor id, and part 3 is appended to "sTJYSList". Fewer than four
                        // parts throws IndexOutOfRangeException.
                        string strCZ = string.Format("即将重置当前记录所有明细的【{0}】,是否继续？", value.Split('|')[2]);
                        // For "CZ|12|X|YF", the prompt names X. Below, the dictionary gets key
                        // "sTJYSListYF" with value "12", which is the same key the freight
                        // recalculation path uses.
                        Confirm.Register("IsQD", strCZ);
                        Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;

                        if (Confirm.GetValue("IsQD").Trim().Equals(""))
                        {
                            Confirm.Ask("IsQD");
                        }
                        else
                            if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                        {
                            Confirm.Clear();
                        }
                        else
                        {
                            if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                            {
                                Confirm.Clear();
                            }

                            Dictionary<string, string> tzgzFDPFBZ = new Dictionary<string, string>();
                            tzgzFDPFBZ.Add("sTJYSList" + value.Split('|')[3].Trim(), value.Split('|')[1].Trim());
                            string resultInfo = "";
                            // Uses option BJU003 where the refresh branches pass "M".
                            XLBJDUtils.AddXLXSBJDYZZ0(database, txtBJDID.Text.Trim(), BJFLID, GetOption(100860000, "BJU003"), tzgzFDPFBZ, false, "", 0.0, false, false, false, ref resultInfo);
                            if (!resultInfo.Equals(""))
                            {
                                this.ShowMessage(resultInfo);
                                return;
                            }

                            // Recalculates the lines only after the factor values were written
                            // without error.
                            XLBJDCalcUtils.CalcAfterBJDYZZChange(database, sqlScriptRunner, txtBJDID.Text.Trim(),
                             1, "", false, false, false, "", DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
                            if (!resultInfo.Equals(""))
                            {
                                this.ShowMessage(resultInfo);
                                return;
                            }
                            ShowMessage("更新完成！");
                            btnOnlyRefresh_Click(null, null);
                        }


                    }

                    else if (value.Equals("PFJE"))
                    {
                        // PFJE sends empty YZID and YZMC to the score list. The bFDPF path at the
                        // end sends one factor's id and name to the same page.
                        OpenFuncModuleDialogPageRefresh(100860080, "../Components/N_XLXSBJ/BJPF_FDList.aspx", btnRefreshCLHQTZ.ClientID, "BJDID=" + txtBJDID.Text.Trim(), "BJFLID=" + categoryCombo.SelectedValue.Trim(), "YZID=", "YZMC=", "XTCPBJYZ=" + bjflObj.XLXSBJFL_XTCPBJYZ);
                    }
                    else if (value.Equals("JMBGS"))
                    {
                        sqlScriptRunner.Clear();
                        // Left join: a factor with no XLXSBJDYZZ row yields DBNull, which ToString
                        // turns into an empty default, minimum and maximum.
                        sqlScriptRunner.Add("select XLXSBJDYZZ_YZZ,XLXSBJDYZZ_MINC,XLXSBJDYZZ_MAXC,XLXSTZYZ_YZMC,XLXSTZYZ_MRTJFW,XLXSTZYZ_JJFS,XLXSTZYZ_TJYS,isnull(XLXSTZYZ_BCYTJ,'N') as XLXSTZYZ_BCYTJ from XLXSTZYZ");
                        sqlScriptRunner.Add(" left join XLXSBJDYZZ on XLXSBJDYZZ_JGBID=XLXSTZYZ_JGBID and XLXSBJDYZZ_YZID=XLXSTZYZ_YZID");
                        sqlScriptRunner.Add(" where XLXSTZYZ_MXBH='BJD' and XLXSTZYZ_YZID=:pYZID ");
                        // The factor id comes from the category's JMBGS setting, not from the menu
                        // key.
                        sqlScriptRunner.ParamByName("pYZID").Value = bjflObj.XLXSBJFL_JMBGSYZID;
                        DataSet fdCheckData = database.OpenDataSet(sqlScriptRunner);
                        // When the factor row is missing, nothing is shown.
                        if (fdCheckData.Tables[0].Rows.Count > 0)
                        {
                            string jmbgs = "截面比公式";
                            // An empty category label falls back to the default name.
                            if (!string.IsNullOrEmpty(bjflObj.XLXSBJFL_JMBGSBM.Trim()))
                                jmbgs = bjflObj.XLXSBJFL_JMBGSBM.Trim();
                            // Only row 0 is read. The left join can return one row for each
                            // matching XLXSBJDYZZ record, and the query sets no order among them.
                            string YZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_YZZ"].ToString().Trim();
                            string MINYZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_MINC"].ToString().Trim();
                            string MAXYZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_MAXC"].ToString().Trim();
                            // Opens the generic factor page with JMBGS=Y. Besides the factor list
                            // field, it also passes the client id of txtPLSZJMBGS.
                            OpenDialogPage("../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx", "JMBGS=Y"
                                , "YZID=" + bjflObj.XLXSBJFL_JMBGSYZID
                                , "DefYZZ=" + YZZ
                                , "MinYZZ=" + MINYZZ
                                , "MaxYZZ=" + MAXYZZ
                                , "YZMC=" + jmbgs
                                , "JJFS=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_JJFS"].ToString().Trim()
                                , "JGBBJBM=" + bjflObj.XLXSBJFL_JGBBJBM
                                , "MRTJFW=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_MRTJFW"].ToString().Trim()
                                , "PLSZAll=" + txtPLSZAll.Value
                                , "txtPLSZAllCID=" + txtPLSZAll.ClientID
                                , "txtPLSZJMBGSCID=" + txtPLSZJMBGS.ClientID
                                , "txtPLSZYZListCID=" + txtPLSZYZList.ClientID
                                , "btnRefreshCID=" + btnRefreshBJDYZ.ClientID);
                        }
                    }
                    else
                    {
                        // Keys of the form "prefix|id" keep only the id.
                        if (TZYZBID.Contains("|"))
                            TZYZBID = TZYZBID.Trim().Split('|')[1];
                        sqlScriptRunner.Clear();
                        // This is the JMBGS query plus XLXSTZYZ_TJMDID, looked up by the id taken
                        // from the key.
                        sqlScriptRunner.Add("select XLXSBJDYZZ_YZZ,XLXSBJDYZZ_MINC,XLXSBJDYZZ_MAXC,XLXSTZYZ_YZMC,XLXSTZYZ_TJMDID,XLXSTZYZ_MRTJFW,XLXSTZYZ_JJFS,XLXSTZYZ_TJYS,isnull(XLXSTZYZ_BCYTJ,'N') as XLXSTZYZ_BCYTJ from XLXSTZYZ");
                        sqlScriptRunner.Add(" left join XLXSBJDYZZ on XLXSBJDYZZ_JGBID=XLXSTZYZ_JGBID and XLXSBJDYZZ_YZID=XLXSTZYZ_YZID");
                        sqlScriptRunner.Add(" where XLXSTZYZ_MXBH='BJD' and XLXSTZYZ_YZID=:pYZID ");
                        sqlScriptRunner.ParamByName("pYZID").Value = TZYZBID;
                        DataSet fdCheckData = database.OpenDataSet(sqlScriptRunner);
                        // Without a factor row, none of the three dialogs opens, whatever bFD and
                        // bFDPF hold.
                        if (fdCheckData.Tables[0].Rows.Count > 0)
                        {
                            // A factor with neither flag opens the generic factor dialog.
                            if (!bFD && !bFDPF)
                            {
                                string YZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_YZZ"].ToString().Trim();
                                string MINYZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_MINC"].ToString().Trim();
                                string MAXYZZ = fdCheckData.Tables[0].Rows[0]["XLXSBJDYZZ_MAXC"].ToString().Trim();
                                TPageParams pageTemp = new TPageParams();
                                pageTemp.UrlPath = "../Components/N_XLXSBJ/XLBJD_MX_YZInfo.aspx";
                                // Factors with TJMDID 102577028 use a different page.
                                if (fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_TJMDID"].ToString().Trim().Equals("102577028"))
                                {
                                    pageTemp.UrlPath = "../Components/N_XLXSBJ/XLBJD_YZ_ZBFWFInfo.aspx";
                                }
                                pageTemp.AddString("YZID", TZYZBID);
                                pageTemp.AddString("XMMC", txtXM.Text.Trim());
                                pageTemp.AddString("BJDJE", TotalAmountBox.Value.ToString());
                                pageTemp.AddString("DefYZZ", YZZ);
                                pageTemp.AddString("MinYZZ", MINYZZ);
                                pageTemp.AddString("MaxYZZ", MAXYZZ);
                                string lsXHList = string.Empty;
                                // Only "N" builds a line list; "Y" sends an empty one.
                                if (txtPLSZAll.Value == "N")
                                {
                                    // CheckedRows is never empty here, because txtPLSZAll is set
                                    // to "N" only when checkboxes are on and some row is checked.
                                    string[] strXHList = detailGrid.CheckedRows.Split(',');
                                    foreach (string strXH in strXHList)
                                    {
                                        //根据排序列,获取排序修改后的选中行记录的实际真实物理行号
                                        //(新增方式,选中行号变化,点排序后选中行号不变) 
                                        int index = CMISproConvert.StrToInt(strXH.Trim());
                                        string sXH = detailGrid.GetValueByFieldName("XLXSBJDMX_XH", index);
                                        if (!sXH.Equals("") && !sXH.Equals("0"))
                                        {
                                            lsXHList = lsXHList + sXH + ",";
                                        }
                                    }
                                    lsXHList = lsXHList.TrimEnd(',');
                                }



                                pageTemp.AddString("BJDXHList", lsXHList);
                                pageTemp.AddString("BJDID", txtBJDID.Text.Trim());
                                pageTemp.AddString("YZMC", fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim());
                                // The factor's TJMDID and pricing mode are sent exactly as read
                                // from the factor row, after trimming.
                                pageTemp.AddString("TJMDID", fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_TJMDID"].ToString().Trim());
                                pageTemp.AddString("JJFS", fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_JJFS"].ToString().Trim());
                                pageTemp.AddString("JGBBJBM", bjflObj.XLXSBJFL_JGBBJBM);
                                pageTemp.AddString("MRTJFW", fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_MRTJFW"].ToString().Trim());
                                pageTemp.AddString("PLSZAll", txtPLSZAll.Value);
                                pageTemp.AddString("txtPLSZAllCID", txtPLSZAll.ClientID);
                                pageTemp.AddString("txtPLSZYZListCID", txtPLSZYZList.ClientID);
                                pageTemp.AddString("btnRefreshCID", btnRefreshBJDYZ.ClientID);
                                OpenDialog(pageTemp);
                            }
                            else if (bFD)
                            {
                                // Freight factors need the project region first.
                                if (regionIdField.Value.Trim().Equals(""))
                                {
                                    // Returns before the pricing-mode test and the rule lookup.
                                    this.ShowMessage("请先指定项目所在地！");
                                    return;
                                }
                                // A freight factor must use mode JD or KD.
                                if (!fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_JJFS"].ToString().Trim().Equals("JD") && !fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_JJFS"].ToString().Trim().Equals("KD"))
                                {
                                    this.ShowMessage("运费因子的调价方式必须是：乘以(1+加点(%))、除以(1-扣点(%))！");
                                    return;
                                }
                                sqlScriptRunner.Clear();
                                sqlScriptRunner.Add("select XLXSBJDQYFZB_YFJSFS,XLXSBJDQYFZB_TCPBL,XLXSBJDQYFZB_LCPBL ");
                                sqlScriptRunner.Add(" from XLXSBJDQYFZB ");
                                sqlScriptRunner.Add("where XLXSBJDQYFZB_XZQHID=:pXZQHID ");
                                sqlScriptRunner.ParamByName("pXZQHID").Value = regionIdField.Value.Trim();
                                // Looks up the freight rule by the region id in regionIdField,
                                // which has already been checked to be non-empty.
                                DataSet dsYFZZ = database.OpenDataSet(sqlScriptRunner);
                                // Only the first rule row for the region is used.
                                if (dsYFZZ.Tables[0].Rows.Count > 0)
                                {
                                    string YFJSFS = dsYFZZ.Tables[0].Rows[0]["XLXSBJDQYFZB_YFJSFS"].ToString().Trim();
                                    // The exact values "1", "2" and "3" are tested first. Any
                                    // other value containing "3" or "4" (for example "4" or "34")
                                    // opens the list page. Everything else, including an empty
                                    // value, goes through the confirm-and-recalculate path.
                                    if (YFJSFS.Equals("1"))
                                    {
                                        // The mode 1 page refreshes through btnRefreshYFYZ1. The
                                        // mode 2 page below also receives the region id and
                                        // refreshes through btnRefreshYFYZ2.
                                        string _page = "BJYF_YJYZTJInfo.aspx";
                                        OpenDialogPage(_page, "BJDID=" + txtBJDID.Text.Trim(), "YZID=" + TZYZBID
                                      , "YZMC=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim()
                                      , "MRTJFW=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_MRTJFW"].ToString().Trim()
                                      , "JGBBJBM=" + bjflObj.XLXSBJFL_JGBBJBM
                                      , "txtPLSZYZListCID=" + txtPLSZYZList.ClientID
                                      , "btnRefreshCID=" + btnRefreshYFYZ1.ClientID
                                        );
                                    }
                                    else if (YFJSFS.Equals("2"))
                                    {
                                        string _page = "BJYF_JEBLTJInfo.aspx";
                                        OpenDialogPage(_page, "BJDID=" + txtBJDID.Text.Trim(), "YZID=" + TZYZBID
                                      , "YZMC=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim()
                                      , "MRTJFW=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_MRTJFW"].ToString().Trim()
                                      , "JGBBJBM=" + bjflObj.XLXSBJFL_JGBBJBM
                                      , "txtPLSZYZListCID=" + txtPLSZYZList.ClientID
                                      , "XZQHID=" + regionIdField.Value.Trim()
                                      , "btnRefreshCID=" + btnRefreshYFYZ2.ClientID
                                        );
                                    }
                                    else if (YFJSFS.Equals("3"))
                                    {
                                        // The mode 3 page also receives the mode value itself, as
                                        // YFJSFS.
                                        TPageParams pageTemp = new TPageParams();
                                        pageTemp.UrlPath = "../Components/N_XLXSBJ/BJYF_YZYJTJInfo.aspx";
                                        pageTemp.AddString("BJDID", txtBJDID.Text.Trim());
                                        pageTemp.AddString("YZID", TZYZBID);
                                        pageTemp.AddString("YZMC", fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim());
                                        pageTemp.AddString("txtPLSZYZListCID", txtPLSZYZList.ClientID);
                                        pageTemp.AddString("XZQHID", regionIdField.Value.Trim());
                                        pageTemp.AddString("YFJSFS", YFJSFS);
                                        // Only an option value of exactly 1.0 selects
                                        // btnRefreshYFYZ1; any other value selects
                                        // btnRefreshYFYZ3.
                                        double dYFFZf = CMISproConvert.StrToFloat(GetOption(100860071, "BJU026"));
                                        if (!(dYFFZf == 1.0))
                                            pageTemp.AddString("btnRefreshCID", btnRefreshYFYZ3.ClientID);
                                        else
                                            pageTemp.AddString("btnRefreshCID", btnRefreshYFYZ1.ClientID);
                                        OpenDialog(pageTemp);
                                    }
                                    else if (YFJSFS.Contains("3") || YFJSFS.Contains("4"))
                                    {
                                        // The list page receives the mode and region, and it
                                        // always refreshes through btnRefreshYFYZ1.
                                        OpenFuncModuleDialogPage(100860084, "BJYF_YZYJList.aspx", "BJDID=" + txtBJDID.Text.Trim(), "YZID=" + TZYZBID
                                     , "YZMC=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim()
                                     , "txtPLSZYZListCID=" + txtPLSZYZList.ClientID
                                     , "XZQHID=" + regionIdField.Value.Trim()
                                     , "YFJSFS=" + YFJSFS
                                     , "btnRefreshCID=" + btnRefreshYFYZ1.ClientID
                                       );
                                    }
                                    else
                                    {
                                        // Splits the setting on '|' as the score refresh branches
                                        // do. Part 1 names the setting in the prompt, and part 0
                                        // is written under key sTJYSListYF below.
                                        Confirm.Register("IsQD", string.Format("将更新{0}，是否继续？", XLBJDUtils.GetBJFLSYYFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[1].Trim()));
                                        Confirm.ShowBtnText = TConfirm.cBtnText.YESNO;

                                        if (Confirm.GetValue("IsQD").Trim().Equals(""))
                                        {
                                            Confirm.Ask("IsQD");
                                        }
                                        else
                                            if (Confirm.GetValue("IsQD").Trim().Equals("N"))
                                        {
                                            Confirm.Clear();
                                        }
                                        else
                                        {
                                            if (Confirm.GetValue("IsQD").Trim().Equals("Y"))
                                            {
                                                Confirm.Clear();
                                            }
                                            //更新报价检查方式
                                            #region 
                                            BraraRia.N_MISPRO.Data.TDatabase database2 = BraraRia.N_MISPRO.Data.TContextDatabases.GetDatabase("DBERP");
                                            // A second database object is created here because the
                                            // names database and sqlScriptRunner are already in
                                            // scope from the start of the branch.
                                            BraraRia.N_MISPRO.Data.QueryBuilder sqlScriptRunner2 = new BraraRia.N_MISPRO.Data.QueryBuilder(database2);
                                            Dictionary<string, string> tzgzFD_AT_YF = new Dictionary<string, string>();
                                            tzgzFD_AT_YF.Add("sTJYSListYF", XLBJDUtils.GetBJFLSYYFYZID(categoryCombo.SelectedValue.Trim()).Split('|')[0].Trim());
                                            string resultInfo = "";
                                            // The steps run in order: factor write, recalculation,
                                            // then refresh. Each runs only if the step before left
                                            // resultInfo empty.
                                            XLBJDUtils.AddXLXSBJDYZZ0(database2, txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), GetOption(100860000, "BJU003"), tzgzFD_AT_YF, false, "", 0.0, false, false, false, ref resultInfo);
                                            if (!resultInfo.Equals(""))
                                            {
                                                this.ShowMessage(resultInfo);
                                                return;
                                            }
                                            XLBJDCalcUtils.CalcAfterBJDYZZChange(database2, sqlScriptRunner2, txtBJDID.Text.Trim(),
                                                1, "", false, false, false, "", DateTime.MinValue, GetOption(100860000, "BJU002"), GetOption(100860000, "BJU003"), CurSession.UserId, CurSession.UserName, ref resultInfo);
                                            if (!resultInfo.Equals(""))
                                            {
                                                this.ShowMessage(resultInfo);
                                                return;
                                            }
                                            #endregion
                                            ShowMessage("更新完成！");
                                            btnOnlyRefresh_Click(null, null);
                                        }
                                    }
                                }
                                else
                                {
                                    // When the region has no freight rule, the message names the
                                    // selected province, city and county.
                                    this.ShowMessage(string.Format("项目所在地【{0}】尚未设置计算运费的规则！", this.customerProvinceCombo.SelectedItem.Text.Trim() + this.customerCityCombo.SelectedItem.Text.Trim() + this.customerCountyCombo.SelectedItem.Text.Trim()));
                                    return;
                                }
                            }
                            else if (bFDPF)
                            {
                                // When both flags are set, bFD takes this key, so this branch runs
                                // only for keys without the freight flag.
                                OpenFuncModuleDialogPageRefresh(100860080, "../Components/N_XLXSBJ/BJPF_FDList.aspx", btnRefreshCLHQTZ.ClientID, "BJDID=" + txtBJDID.Text.Trim(), "YZID=" + TZYZBID
                            , "YZMC=" + fdCheckData.Tables[0].Rows[0]["XLXSTZYZ_YZMC"].ToString().Trim(), "BJFLID=" + categoryCombo.SelectedValue.Trim()
                            , "XTCPBJYZ=" + bjflObj.XLXSBJFL_XTCPBJYZ);
                            }
                        }
                        else
                        {
                            // The factor record no longer exists.
                            ShowMessage("所选调价因子记录已不存在，请关闭页面后重试！");
                        }
                    }
                }


            }

            #endregion 
        }


    }

}
