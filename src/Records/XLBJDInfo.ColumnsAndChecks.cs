/*
 * Controls which detail-grid columns and toolbar buttons of the quotation page are shown, and runs
 * database steps used when a quotation is saved and checked. SetProfitColumnVisibility decides
 * visibility from the selected quotation category, the current workflow step, whether the current
 * user is the applicant, active modules and a per-menu list of controls to hide. Later steps in it
 * override earlier ones. SetGridVisible_BJFLID can then reduce the grid to a fixed set of columns
 * in browse state. The remaining methods store two-character name fragments for one quotation,
 * copy template factor values into it, and run the factor-value check that either opens a dialog
 * or falls through to auto analysis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Data;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MODEL.Page;
using Newtonsoft.Json;

namespace BraraRia.Records
{
    public partial class XLBJDInfo : BDOBillBase
    {
        #region 隐藏控制字段
        /// <summary>
        /// 录入报价产品处理
        /// </summary>
        private void SetProfitColumnVisibility(string sJLRBJCP, string sWPID, string sHidJSLMList)
        {
            // The category record is read from the combo's current value, so the combo must
            // already hold the quotation's category when this runs.
            QuotationCategory refBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
            string sTZYZ = "";
            if (!refBJFLXX.XLXSBJFL_XSYLRYZID.Trim().Equals(""))
            {
                // Only apostrophes are doubled before the values go into the SQL text. Padding the
                // list with commas makes the LIKE match whole items: a list "A,B" becomes ",A,B,"
                // and matches '%,B,%' but not '%,AB,%'. A blank list matches any step.
                if (CMISproDataBase.ExistsRecord("DBERP", string.Format(@"SELECT 1 FROM XLXSTZYZ WHERE XLXSTZYZ_MXBH='BJD' AND XLXSTZYZ_YZID='{0}' AND (ISNULL(XLXSTZYZ_WPIDLIST,' ') = ' ' OR (','||rtrim(XLXSTZYZ_WPIDLIST)||',') like '%,{1},%') ", refBJFLXX.XLXSBJFL_XSYLRYZID.Trim().Replace("'", "''"), sWPID.Replace("'", "''"))))
                {
                    sTZYZ = refBJFLXX.XLXSBJFL_XSYLRYZID.Trim();
                }
            }

            // The three total-amount controls start visible on every call, and only the branches
            // below hide them.
            TotalAmountLink.Visible = true;
            TotalAmountLabel.Visible = true;
            TotalAmountBox.Visible = true;
            // An empty step ID is handled like step "0010". Both hide the same pricing columns,
            // and only when sJLRBJCP is "Y".
            if (sWPID.Equals(""))
            {
                if (sJLRBJCP.Equals("Y"))
                {
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_BJDHQCLCB").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCB").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBJJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJ").Visible = false;
                    // This builds the names TZYZ_BJ01 to TZYZ_BJ20. For j = 7, PadLeft turns "7"
                    // into "07".
                    for (int j = 1; j <= 20; j++)
                    {
                        detailGrid.FindColumnByFieldName("TZYZ_BJ" + j.ToString().Trim().PadLeft(2, '0')).Visible = false;
                    }
                    // This runs after the loop on purpose. If sTZYZ is "BJ03", TZYZ_BJ03 is hidden
                    // by the loop and shown again here, so only the matched factor column stays
                    // visible.
                    if (!sTZYZ.Equals(""))
                        detailGrid.FindColumnByFieldName("TZYZ_" + sTZYZ).Visible = true;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQCPBJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZCPBJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_CPBJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQZDXJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZZDXJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQBJJE").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_TZBJJE").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_BJJE").Visible = false;
                    TotalAmountLink.Visible = false;
                    TotalAmountLabel.Visible = false;
                    TotalAmountBox.Visible = false;
                    detailGrid.FindColumnByFieldName("TZHDJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_CLZL").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCBJCL").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJLJJCL").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCL").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCE").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJ").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJJCL").Visible = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_BJSDBZ").Visible = false;

                    // IsYKJJG becomes true as soon as any ID in the comma list XSYKJJGHJ is
                    // currently at workflow step "0010". An empty list leaves it false.
                    bool IsYKJJG = false;
                    if (!refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim().Equals(""))
                    {
                        string[] sWPIDList = refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim().Split(',');
                        for (int i = 0; i < sWPIDList.Length; i++)
                        {
                            string sBZSWID = BraraRia.N_WORKFLOW.TWorkflow.Utils.WFGetBZSWID("XLXSBJ_BJD", sWPIDList[i].Trim());
                            if (sBZSWID.Equals("0010"))
                            {
                                IsYKJJG = true;
                                break;
                            }
                        }

                        //根据是否已经开教教研进行相应的设置
                        if (!refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Equals("") && IsYKJJG == true)
                        {
                            // Each configured suffix gets the XLXSBJDMX_ prefix. The columns are
                            // shown after the hides above, so a configured column wins even if it
                            // was hidden a few lines earlier.
                            string[] sColList = refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Split(',');
                            for (int i = 0; i < sColList.Length; i++)
                            {
                                detailGrid.FindColumnByFieldName("XLXSBJDMX_" + sColList[i].Trim()).Visible = true;
                            }
                        }
                    }
                    // For "Y" the block that turns buttons back on is skipped, so these buttons
                    // stay hidden. The custom hide list further down can only hide more.
                    ProfitButton.Visible = false;
                    MaterialCostButton.Visible = false;
                    AccumulateButton.Visible = false;
                    QuoteButton.Visible = false;
                    MaterialUsageLinkButton.Visible = false;
                    AllocateButton.Visible = false;
                    FeedbackButton.Visible = false;
                }
            }
            else
            {
                // The step of the quotation's own workflow item decides whether the full hide set
                // applies. Any step other than "0010" falls through to the applicant check.
                string sBZSWID = BraraRia.N_WORKFLOW.TWorkflow.Utils.WFGetBZSWID("XLXSBJ_BJD", sWPID);
                if (sBZSWID.Equals("0010"))
                {
                    if (sJLRBJCP.Equals("Y"))
                    {
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_BJDHQCLCB").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCB").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBJJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJ").Visible = false;
                        for (int j = 1; j <= 20; j++)
                        {
                            detailGrid.FindColumnByFieldName("TZYZ_BJ" + j.ToString().Trim().PadLeft(2, '0')).Visible = false;
                        }
                        if (!sTZYZ.Equals(""))
                            detailGrid.FindColumnByFieldName("TZYZ_" + sTZYZ).Visible = true;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQCPBJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZCPBJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_CPBJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQZDXJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZZDXJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQBJJE").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_TZBJJE").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_BJJE").Visible = false;
                        TotalAmountLink.Visible = false;
                        TotalAmountLabel.Visible = false;
                        TotalAmountBox.Visible = false;
                        detailGrid.FindColumnByFieldName("TZHDJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_CLZL").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCBJCL").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJLJJCL").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCL").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCE").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJ").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJJCL").Visible = false;
                        detailGrid.FindColumnByFieldName("XLXSBJDMX_BJSDBZ").Visible = false;

                        // This repeats the empty-ID logic. The loop variable is named sTempBZSWID
                        // because sBZSWID is already in scope.
                        bool IsYKJJG = false;
                        if (!refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim().Equals(""))
                        {
                            string[] sWPIDList = refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim().Split(',');
                            for (int i = 0; i < sWPIDList.Length; i++)
                            {
                                string sTempBZSWID = BraraRia.N_WORKFLOW.TWorkflow.Utils.WFGetBZSWID("XLXSBJ_BJD", sWPIDList[i].Trim());
                                if (sTempBZSWID.Equals("0010"))
                                {
                                    IsYKJJG = true;
                                    break;
                                }
                            }
                            //根据是否已经开教教研进行相应的设置
                            if (!refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Equals("") && IsYKJJG == true)
                            {
                                string[] sColList = refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Split(',');
                                for (int i = 0; i < sColList.Length; i++)
                                {
                                    detailGrid.FindColumnByFieldName("XLXSBJDMX_" + sColList[i].Trim()).Visible = true;
                                }
                            }
                        }
                        ProfitButton.Visible = false;
                        MaterialCostButton.Visible = false;
                        AccumulateButton.Visible = false;
                        QuoteButton.Visible = false;
                        MaterialUsageLinkButton.Visible = false;
                        AllocateButton.Visible = false;
                        FeedbackButton.Visible = false;
                    }
                }
                else
                {
                    // The narrower hide set applies only when the page's applicant ID equals the
                    // logged-in user's ID. Otherwise, and when sJLRBJCP is not "Y", no column is
                    // changed in this branch.
                    if (txtSQRID.Value.Trim().Equals(CurSession.RYID.Trim()))
                    {
                        if (sJLRBJCP.Equals("Y"))
                        {
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_BJJE").Visible = false;
                            TotalAmountLink.Visible = false;
                            TotalAmountLabel.Visible = false;
                            TotalAmountBox.Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_CPBJ").Visible = false;
                            // An empty XSYKJJGHJ shows the configured columns at any step.
                            // Otherwise sWPID must be one item of that list: with "A,B" and sWPID
                            // "B", ",A,B," contains ",B,".
                            if (refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim().Equals(""))
                            {
                                if (!refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Equals(""))
                                {
                                    string[] sColList = refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Split(',');
                                    for (int i = 0; i < sColList.Length; i++)
                                    {
                                        detailGrid.FindColumnByFieldName("XLXSBJDMX_" + sColList[i].Trim()).Visible = true;
                                    }
                                }
                            }
                            else
                            {
                                if (("," + refBJFLXX.XLXSBJFL_XSYKJJGHJ.Trim() + ",").Contains("," + sWPID + ","))
                                {
                                    if (!refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Equals(""))
                                    {
                                        string[] sColList = refBJFLXX.XLXSBJFL_XSYKJJGLM.Trim().Split(',');
                                        for (int i = 0; i < sColList.Length; i++)
                                        {
                                            detailGrid.FindColumnByFieldName("XLXSBJDMX_" + sColList[i].Trim()).Visible = true;
                                        }
                                    }
                                }
                            }
                            // These hides run after the shows above, so a configured column that
                            // is also in this list ends hidden, the reverse of the other two
                            // branches. This branch leaves XLXSBJDMX_BJSDBZ and XLXSBJDMX_TZQBJJE
                            // as they were.
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_BJDHQCLCB").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCB").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBJJ").Visible = false;
                            for (int j = 1; j <= 20; j++)
                            {
                                detailGrid.FindColumnByFieldName("TZYZ_BJ" + j.ToString().Trim().PadLeft(2, '0')).Visible = false;
                            }
                            if (!sTZYZ.Equals(""))
                                detailGrid.FindColumnByFieldName("TZYZ_" + sTZYZ).Visible = true;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQCPBJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_TZCPBJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_TZBJJE").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_TZQZDXJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_TZZDXJ").Visible = false;
                            detailGrid.FindColumnByFieldName("TZHDJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_CLZL").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_CLCBJCL").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJLJJCL").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCL").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_JGBBJJCE").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJ").Visible = false;
                            detailGrid.FindColumnByFieldName("XLXSBJDMX_ZDXJJCL").Visible = false;
                            ProfitButton.Visible = false;
                            MaterialCostButton.Visible = false;
                            AccumulateButton.Visible = false;
                            QuoteButton.Visible = false;
                            MaterialUsageLinkButton.Visible = false;
                            AllocateButton.Visible = false;
                            FeedbackButton.Visible = false;
                        }
                    }
                }
            }
            // This whole block runs only when sJLRBJCP is not "Y". It recomputes each button from
            // permissions and can turn buttons back on that the branches above did not touch.
            if (!sJLRBJCP.Equals("Y"))
            {
                //报价录入
                if (CheckLL())
                {
                    ProfitButton.Visible = true;
                }
                else
                {
                    ProfitButton.Visible = false;
                }

                //立即定响
                if (CheckLJ())
                {
                    AccumulateButton.Visible = true;
                }
                else
                {
                    AccumulateButton.Visible = false;
                }

                // WFGetYHSWID gives a comma list of IDs for step "0030". Feedback is offered when
                // sWPID is one whole item of that list, or for the special value "ZZZZ".
                string MXWorkFlowId = BraraRia.N_WORKFLOW.TWorkflow.Utils.WFGetYHSWID(WorkFlowId, "0030");
                if ((("," + MXWorkFlowId + ",").Contains("," + sWPID + ",") || sWPID.Equals("ZZZZ")))
                {
                    FeedbackButton.Visible = true;
                }
                else
                {
                    FeedbackButton.Visible = false;
                }

                // Material cost and quote are always shown in this block. Only the custom hide
                // list below can turn them off again.
                MaterialCostButton.Visible = true;
                QuoteButton.Visible = true;
                //使用报价因子取值功能
                if (CheckModule("102579007"))
                {
                    MaterialUsageLinkButton.Visible = true;
                    // The allocate button depends on CheckYLZDFP only while module 102109005 is
                    // inactive. The check below overrides it.
                    if (CheckYLZDFP()) AllocateButton.Visible = true; else AllocateButton.Visible = false;
                    //如果启用主动取量，使用确认材料用量认领取量按钮
                    if (N_MISPRO.TableCache.DSActiveModule.IsActiveModule(102109005))
                    {
                        MaterialUsageLinkButton.Visible = true;
                        AllocateButton.Visible = false;
                        MaterialUsageLinkButton.Caption = "材料用量认领";
                    }
                }
                else
                {
                    MaterialUsageLinkButton.Visible = false;
                    AllocateButton.Visible = false;
                }
            }

            //隐藏菜单对应按钮(定制)
            if (!sHidJSLMList.Trim().Equals(""))
            {
                string[] RList = sHidJSLMList.Split(',');
                for (int i = 0; i < RList.Length; i++)
                {
                    string sCol = RList[i].Trim();
                    // Known button names map to one or more controls. Any other item is treated as
                    // a grid field name.
                    switch (sCol)
                    {
                        case "btnMXOper":
                            btnMXOper.Visible = false;
                            break;
                        case "btnCLCB":
                            MaterialCostButton.Visible = false;
                            break;
                        case "btnBJLR":
                            ProfitButton.Visible = false;
                            break;
                        case "btnLJ":
                            AccumulateButton.Visible = false;
                            break;
                        case "btnBJ":
                            QuoteButton.Visible = false;
                            break;
                        case "btnCLCYZD":
                            MaterialUsageLinkButton.Visible = false;
                            // "btnCLCYZD" hides both material-usage buttons at once, because the
                            // active-module check above can swap which of the two is visible.
                            AllocateButton.Visible = false;
                            break;
                        case "btnZDFX":
                            AutoAnalysisButton.Visible = false;
                            break;
                        case "btnBJFK":
                            FeedbackButton.Visible = false;
                            break;
                        case "txtBZ":
                            RemarkBox.Visible = false;
                            RemarkLink.Visible = false;
                            RemarkLabel.Visible = false;
                            break;
                        default:
                            // The null check lets the list name fields this grid lacks without
                            // failing. Hiding XLXSBJDMX_BJJE also hides the total-amount controls,
                            // which go with that column.
                            if (detailGrid.FindColumnByFieldName(sCol) != null)
                            {
                                detailGrid.FindColumnByFieldName(sCol).Visible = false;
                                if (sCol.Equals("XLXSBJDMX_BJJE"))
                                {
                                    TotalAmountLink.Visible = false;
                                    TotalAmountLabel.Visible = false;
                                    TotalAmountBox.Visible = false;
                                }
                            }
                            break;
                    }
                }
            }

            //如果报价申请单已经生成，报价修改不做处理
            if (!ApplicantRequestNoField.Value.Trim().Equals("") && CheckXSYBJSQ_SS())
            {
                FeedbackButton.Visible = false;
            }
        }

        /// <summary>
        /// 设置明细栏目可见
        /// </summary>
        private void SetGridVisible_BJFLID(string sBJFLID)
        {
            // The category is loaded before the early returns, so it is looked up even on calls
            // that change nothing.
            QuotationCategory refBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());

            if (sBJFLID.Equals("")) return;
            // Columns are reduced only in browse state. In other states this method leaves the
            // grid untouched.
            if (ControlState != TControlState.BrowseState)
            {
                return;
            }

            //取所配的项目
            string sXMList = GetOption(100860000, "BJU012");
            // Returns when the option is empty or already lists this category ID. Only then
            // does every column stay as it is.
            if (("," + sXMList + ",").Contains("," + sBJFLID + ",")) return;
            if (sXMList.Equals("")) return;
            // Only the keys of this dictionary are used, as a whitelist of data fields that keep
            // their current visibility. The values are never read.
            Dictionary<string, string> pColList = new Dictionary<string, string>();
            pColList.Add("XLXSBJDMX_XSSX", "XLXSBJDMX_XSSX");
            pColList.Add("XLXSBJDMX_XLXHID", "XLXSBJDMX_XLXHID");
            pColList.Add("XLXSBJDMX_XLGGID", "XLXSBJDMX_XLGGID");
            pColList.Add("XLXSBJDMX_XLBZID", "XLXSBJDMX_XLBZID");
            pColList.Add("XLBZ_XLBZMS", "XLBZ_XLBZMS");
            pColList.Add("XLXSBJDMX_DYDJID", "XLXSBJDMX_DYDJID");
            pColList.Add("XLXSBJDMX_BJCP", "XLXSBJDMX_BJCP");
            pColList.Add("XLXSBJDMX_JLDW", "XLXSBJDMX_JLDW");
            pColList.Add("XLXSBJDMX_BJSL", "XLXSBJDMX_BJSL");
            pColList.Add("XLXSBJDMX_CPBJ", "XLXSBJDMX_CPBJ");
            // XLXSBJDMX_BJJE is added in both branches but only once per call, so Add does not
            // meet a duplicate key. The adjusted-amount columns are kept only when the category
            // enables them.
            if (refBJFLXX.XSTZBJJEChecked())
            {
                pColList.Add("XLXSBJDMX_TZQBJJE", "XLXSBJDMX_TZQBJJE");
                pColList.Add("XLXSBJDMX_TZBJJE", "XLXSBJDMX_TZBJJE");
                pColList.Add("XLXSBJDMX_BJJE", "XLXSBJDMX_BJJE");
            }
            else
            {
                pColList.Add("XLXSBJDMX_BJJE", "XLXSBJDMX_BJJE");
            }

            // XLXSBJDMX_ZDXJJCL is kept only when the limit-price columns are enabled and the
            // category's ZDXJJCLLX type is not blank.
            if (refBJFLXX.XSZDXJ())
            {
                pColList.Add("XLXSBJDMX_ZDXJ", "XLXSBJDMX_ZDXJ");
                if (!refBJFLXX.XLXSBJFL_ZDXJJCLLX.Trim().Equals(""))
                    pColList.Add("XLXSBJDMX_ZDXJJCL", "XLXSBJDMX_ZDXJJCL");
            }
            pColList.Add("XLXSBJDMX_BZ", "XLXSBJDMX_BZ");
            pColList.Add("XLXSBJDMX_WHR", "XLXSBJDMX_WHR");
            pColList.Add("XLXSBJDMX_WHSJ", "XLXSBJDMX_WHSJ");

            // This only hides columns and never shows any. A whitelisted column that was hidden
            // earlier, for example by SetProfitColumnVisibility, stays hidden.
            for (int i = 0; i < detailGrid.Columns.Count; i++)
            {
                if (!pColList.ContainsKey(detailGrid.Columns[i].DataField))
                {
                    detailGrid.Columns[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// 添加改变字段
        /// </summary>
        private void AddChangedField(Dictionary<string, string> dicChangedField, string sEventField, string sEventValue)
        {
            // Adds the field or overwrites it, so the last value recorded for a field wins and no
            // duplicate-key exception can occur.
            if (dicChangedField.ContainsKey(sEventField)) dicChangedField[sEventField] = sEventValue;
            else dicChangedField.Add(sEventField, sEventValue);
        }
        #endregion

        #region 报价单报价调整因子值内部计算处理
        /// <summary>
        /// 删除报价单的项目名称词组(撞单分析用)
        /// </summary>
        private void DelXLXSBJZDCZ(TDatabase dberp, QueryBuilder SQL, string sBJDID)
        {
            // The builder passed in is shared with the caller. Clearing it first drops any SQL
            // text left from an earlier statement.
            SQL.Clear();
            SQL.Add("delete from XLXSBJZDCZ where XLXSBJZDCZ_BJDID = :pBJDID");
            SQL.ParamByName("pBJDID").Value = sBJDID;
            // This removes every fragment row of the quotation. Run it before InsXLXSBJZDCZ when
            // the name is rebuilt.
            dberp.ExecSQL(SQL);
        }

        /// <summary>
        /// 插入报价单的项目名称词组(撞单分析用)
        /// </summary>
        private void InsXLXSBJZDCZ(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sXM, CMISproSession CurSession)
        {
            // An empty name inserts nothing. A one-character name also yields no pairs and so
            // inserts nothing.
            if (!sXM.Equals(""))
            {
                List<string> aCh = new List<string>();
                List<string> aCh2 = new List<string>();
                aCh.Clear();
                aCh2.Clear();
                // Regex "." matches each character except '\n'. Newlines are dropped, and the
                // characters on either side of a newline become neighbours.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(".");
                foreach (System.Text.RegularExpressions.Match match in regex.Matches(sXM))
                {
                    aCh.Add(match.Value);
                }
                string s = "";
                // Each neighbouring pair is upper-cased and kept once. For "abab" the pairs are
                // AB, BA, AB, which leaves AB and BA. A pair is skipped only when both characters
                // are whitespace, so "B " is kept.
                for (int i = 1; i < aCh.Count; i++)
                {
                    s = aCh[i - 1] + aCh[i];
                    s = s.ToUpper();
                    if (!aCh2.Contains(s) && !s.Trim().Equals(""))
                    {
                        aCh2.Add(s);
                    }
                }

                // One parameterised insert is reused for every fragment, with only XLXSBJZDCZ_XMCZ
                // changing. All rows of one call therefore share the same maintainer and
                // timestamp. Nothing is deleted here, so calling this twice for the same quotation
                // without DelXLXSBJZDCZ first stores each fragment twice.
                SQL.Clear();
                SQL.Add(" insert into XLXSBJZDCZ(XLXSBJZDCZ_BJDID, XLXSBJZDCZ_XMCZ, XLXSBJZDCZ_WHR, XLXSBJZDCZ_WHRID, XLXSBJZDCZ_WHSJ) ");
                SQL.Add(" values(:XLXSBJZDCZ_BJDID, :XLXSBJZDCZ_XMCZ, :XLXSBJZDCZ_WHR, :XLXSBJZDCZ_WHRID, :XLXSBJZDCZ_WHSJ) ");
                SQL.ParamByName("XLXSBJZDCZ_BJDID").Value = sBJDID;
                SQL.ParamByName("XLXSBJZDCZ_WHR").Value = CurSession.UserName;
                SQL.ParamByName("XLXSBJZDCZ_WHRID").Value = CurSession.UserId;
                SQL.ParamByName("XLXSBJZDCZ_WHSJ").Value = DateTime.Now;
                for (int i = 0; i < aCh2.Count; i++)
                {
                    SQL.ParamByName("XLXSBJZDCZ_XMCZ").Value = aCh2[i];
                    dberp.ExecSQL(SQL);
                }
            }
        }

        /// <summary>
        /// 获取哈希表
        /// </summary>
        /// <param name="sSQLParam"></param>
        /// <returns></returns>
        private Hashtable GetHashtableValue(string sSQLParam)
        {
            // An empty or blank input returns an empty table.
            Hashtable hashtable = new Hashtable();
            hashtable.Clear();
            if (!sSQLParam.Trim().Equals(""))
            {
                // Colons and semicolons both split the text, and each token is paired with the one
                // after it. For "A:1;B:2" the tokens are A, 1, B, 2, giving A→1 and B→2.
                string[] arr = sSQLParam.Split(new char[] { ':', ';' });
                // The extra i++ makes the loop step by two. An odd final token without a partner
                // is ignored. Keys are not trimmed, and a repeated key makes Hashtable.Add throw.
                for (int i = 0; i + 1 < arr.Length; i++)
                {
                    hashtable.Add(arr[i], arr[i + 1]);
                    i++;
                }
            }
            return hashtable;
        }
        #endregion

        /// <summary>
        /// 统计报价单因子值值
        /// </summary>
        private void SaveQuotationFactorCross(string sBJDID, string sJGBID)
        {
            // This opens its own DBERP database and query builder instead of taking them from the
            // caller.
            TDatabase dberp = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder SQL = new QueryBuilder(dberp);

            SQL.Add(" merge into XLXSBJDYZZC tar ");
            SQL.Add(" using ");
            SQL.Add(" (select XLXSBJDYZZC_JGBID as JGBID,XLXSBJDYZZC_YZID as YZID,XLXSBJDYZZC_CPMLID as CPMLID,XLXSBJDYZZC_ZXJMSX as ZXJMSX ,XLXSBJDYZZC_ZXJMXX as ZXJMXX, ");
            SQL.Add(" XLXSBJDYZZC_CPMLYZZ as CPMLYZZ, XLXSBJDYZZC_RDTYZZ as RDTYZZ,XLXSBJDYZZC_NHYZZ as NHYZZ,XLXSBJDYZZC_PBYZZ as PBYZZ ");
            // The source rows are the template factor values of pricing table sJGBID, meaning
            // those rows whose quotation ID is blank.
            SQL.Add(" from XLXSBJDYZZC where XLXSBJDYZZC_JGBID=:pJGBID and ISNULL(XLXSBJDYZZC_BJDID, ' ') = ' '");
            SQL.Add(" ) a ");
            // A template row counts as present when the quotation already has a row with the same
            // pricing table, factor, catalogue ID and both range bounds (ZXJMSX and ZXJMXX).
            SQL.Add(" on ( XLXSBJDYZZC_JGBID = a.JGBID and XLXSBJDYZZC_YZID = a.YZID and XLXSBJDYZZC_CPMLID = a.CPMLID and XLXSBJDYZZC_ZXJMSX = a.ZXJMSX and XLXSBJDYZZC_ZXJMXX = a.ZXJMXX ");
            SQL.Add(" and XLXSBJDYZZC_BJDID = :pBJDID )");
            // There is no WHEN MATCHED part, so existing rows of the quotation keep their values.
            // Running this again only adds template rows that are still missing.
            SQL.Add(" when not matched then ");
            SQL.Add(" insert (XLXSBJDYZZC_JGBID, XLXSBJDYZZC_BJDID, XLXSBJDYZZC_CPMLID,XLXSBJDYZZC_ZXJMSX,XLXSBJDYZZC_ZXJMXX,XLXSBJDYZZC_YZID,");
            SQL.Add(" XLXSBJDYZZC_CPMLYZZ, XLXSBJDYZZC_RDTYZZ,XLXSBJDYZZC_PBYZZ,XLXSBJDYZZC_NHYZZ,XLXSBJDYZZC_WHR, XLXSBJDYZZC_WHRID, XLXSBJDYZZC_WHSJ )");
            // Each copied row takes the quotation ID from :pBJDID and records the current user and
            // time as its maintainer.
            SQL.Add(" values(a.JGBID,:pBJDID,a.CPMLID,a.ZXJMSX,a.ZXJMXX,a.YZID,a.CPMLYZZ,a.RDTYZZ,a.PBYZZ,a.NHYZZ,:pWHR,:pWHRID,:pWHSJ )");

            SQL.ParamByName("pJGBID").Value = sJGBID;
            SQL.ParamByName("pBJDID").Value = sBJDID;
            SQL.ParamByName("pWHR").Value = CurSession.UserName;
            SQL.ParamByName("pWHRID").Value = CurSession.UserId;
            SQL.ParamByName("pWHSJ").Value = DateTime.Now;
            dberp.ExecSQL(SQL);
        }

        /// <summary>
        /// 因子值校验或自动分析
        /// </summary>
        /// <param name="sBJDID">报价单ID</param>
        /// <param name="sBJFLID">报价分类ID</param>
        private void ShowBJSLYZZCheckOrZDFX(TDatabase dberp, QueryBuilder SQL, string sBJDID, string sBJFLID , string sBJU003, string sXTCPBJYZ)
        {
            QuotationCategory refBJFLXX = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());

            // The returned dictionary holds lists keyed by factor type. An empty dictionary means
            // the check found nothing to ask the user about.
            Dictionary<string, string> dicBJSLYZZCheck = XLBJDCalcUtils.BJSLYZZCheck(dberp, SQL, sBJDID, sBJFLID, sBJU003);

            // The dialog branch and the else branch exclude each other. When the check returns
            // entries, neither the duplicate-price check nor auto analysis runs on this call.
            if (dicBJSLYZZCheck.Count > 0)
            {
                // Each key sTJYSListX found in the result is passed to the dialog under the name
                // sYZIDListX. Keys that are missing are simply not passed.
                TPageParams pageParams = new TPageParams();
                pageParams.UrlPath = "XLBJD_YZZCheck.aspx";
                pageParams.Title = "因子值校验";
                //因子值列表
                pageParams.AddString("BJDID", sBJDID);
                pageParams.AddString("BJFLID", sBJFLID);
                pageParams.AddString("BJBM", refBJFLXX.XLXSBJFL_BJBM.Trim());
                //特殊值因子列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSList2"))
                    pageParams.AddString("sYZIDList2", dicBJSLYZZCheck["sTJYSList2"]);
                //特殊值因子列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSList3"))
                    pageParams.AddString("sYZIDList3", dicBJSLYZZCheck["sTJYSList3"]);
                //特殊值因子列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSList6"))
                    pageParams.AddString("sYZIDList6", dicBJSLYZZCheck["sTJYSList6"]);
                //计算器因子列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSListE"))
                    pageParams.AddString("sYZIDListE", dicBJSLYZZCheck["sTJYSListE"]);
                //公式插入列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSListG"))
                    pageParams.AddString("sYZIDListG", dicBJSLYZZCheck["sTJYSListG"]);
                //公式因子值列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSListF"))
                    pageParams.AddString("sYZIDListF", dicBJSLYZZCheck["sTJYSListF"]);
                //报价参数值列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSListH"))
                    pageParams.AddString("sYZIDListH", dicBJSLYZZCheck["sTJYSListH"]);
                //特殊值因子列表
                if (dicBJSLYZZCheck.ContainsKey("sTJYSListM"))
                    pageParams.AddString("sYZIDListM", dicBJSLYZZCheck["sTJYSListM"]);

                // The refresh button's client ID is handed over together with the parameters for
                // the check dialog.
                OpenDialogClickBtn(pageParams, btnRefreshYZZCheck.ClientID);
            }
            else
            {
                // A category value of "N" turns off the comparison of prices for identical quoted
                // products. Any other value, blank included, runs it.
                if (!refBJFLXX.XLXSBJFL_XTCPBJYZ.Trim().Equals("N"))
                {
                    string sError = "";
                    // JudgeDifBJCP reports through the ref string. A non-empty result lists the
                    // display numbers of identical products with differing prices.
                    XLBJD_BDOBill.JudgeDifBJCP(sBJDID, sBJU003, ref sError, refBJFLXX.XLXSBJFL_XTCPBJYZ.Trim());
                    if (!sError.Equals(""))
                    {
                        ShowMessage("如下显示序号的相同报价产品的报价不同！\r\n" + sError);
                    }
                }

                // Auto analysis starts by itself only when option 100860068 has its ZDZD setting
                // at "Y".
                ParameterSettings pXLXSBJPZXX = XLBJDUtils.GetXLXSBJPZXX(100860068);
                if (pXLXSBJPZXX.XLXSBJPZ_ZDZD == "Y")
                {
                    SQL.Clear();
                    // This looks up the quotation by txtBJDID's text. It returns a row only while
                    // XLXSBJD_ZDQRRGH is blank, so auto analysis is triggered only before that
                    // field is filled.
                    SQL.Add("select XLXSBJD_ZDQRRGH from XLXSBJD where XLXSBJD_BJDID = :pBJDID and isnull(XLXSBJD_ZDQRRGH,' ') = ' ' ");
                    SQL.ParamByName("pBJDID").Value = txtBJDID.Text.Trim();
                    DataSet ds = dberp.OpenDataSet(SQL);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The handler is called directly with null sender and event arguments, so
                        // it must not rely on either.
                        btnZDFX_Click(null, null);
                    }
                }
            }
        }
    }
}
