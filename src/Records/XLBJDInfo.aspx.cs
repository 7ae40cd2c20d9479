/*
 * Reacts to a change of the selected quotation category by rebuilding the page around that
 * category. The sales-area list is rebound on every call. On a postback, the category's factor
 * configuration is loaded into hidden text boxes. In NEW or UPDATE state, each new detail row's
 * TZYZ_ factor cells are then filled from a series of XLBJDUtils lookups chosen by codes in
 * txtTJYSList. Next the net-price columns, the attachment panel and the detail-grid editability
 * are refreshed from category settings. Finally the tax checkbox is set and the menu and form
 * areas are updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Utility;
using System.Web.UI.WebControls;
namespace BraraRia.Records
{
    public partial class XLBJDInfo : BraraRia.N_MODEL.Page.BDOBillBase
    {
        #region 事件
        /// <summary>
        /// Handler for the category combo. The steps run in a fixed order: each later step reads
        /// the text boxes and category values that the earlier steps wrote. For example, the factor
        /// loop reads txtBJDYZ and salesAmountFilterBox, both filled from the BJDYZ dictionary
        /// earlier in the same call.
        /// </summary>
        protected void cbxBJFLID_SelectedIndexChanged(object sender, EventArgs e)
        {
            #region 绑定销售区域
            // The selected category value has its single quotes doubled so it sits inside the SQL
            // string literal. Areas flagged XSQY_TYBZ = 'Y' are left out. The XLXSBJFL_XSQYIDS
            // list is wrapped in commas on both sides, so the LIKE test matches whole IDs only.
            // For example, a list "01,03" becomes ",01,03," and matches area 03 but not area 3 or
            // 030. A null or blank list lets every remaining area through.
            TComboBox.SetComboBox("DBERP", SalesAreaCombo, string.Format(@"select XSQY_XSQYID,XSQY_XSQYMC from XSQY where isnull(XSQY_TYBZ,' ')<>'Y' 
                                                and exists(select 1 from XLXSBJFL where XLXSBJFL_BJFLID='{0}'
                                                          and (isnull(XLXSBJFL_XSQYIDS,' ')=' ' or ','||rtrim(XLXSBJFL_XSQYIDS)||',' like '%,'||rtrim(XSQY_XSQYID)||',%')
                                                          ) order by XSQY_XSQYID", categoryCombo.SelectedValue.Trim().Replace("'", "''")), true);

            #endregion
            // The area list above is rebound on the first load too, but the factor, column and
            // attachment refresh below only runs on a postback.
            if (IsPostBack)
            {
                #region 独立控制的方法 获取 评价用字典 计算用字典
                // The Dictionary indexer throws KeyNotFoundException for a missing key, so
                // GetBJDYZ must return all ten keys read below.
                Dictionary<string, string> BJDYZ = XLBJDUtils.GetBJDYZ(categoryCombo.SelectedValue.Trim());
                txtBJDYZ.Text = BJDYZ["BJDYZ"];
                txtTJYSList.Text = BJDYZ["TJYSList"];
                txtYZWPIDList.Text = BJDYZ["YZWPIDList"];
                txtReadOnlyYZ.Text = BJDYZ["ReadOnlyYZ"];
                txtZDWPIDList.Text = BJDYZ["ZDWPIDList"];

                // These five boxes hold the score, standard-score, supplement, sales-amount and
                // negative factor settings for the category. salesAmountFilterBox is read again
                // inside the row loop to decide which factors also get an amount column.
                ScoreValueIdBox.Text = BJDYZ["PFYZ"];
                StandardScoreIdBox.Text = BJDYZ["BZPFYZ"];
                SupplementValueBox.Text = BJDYZ["BTYZ"];
                salesAmountFilterBox.Text = BJDYZ["XSJEYZ"];
                NegativeValueBox.Text = BJDYZ["FSYZ"];

                // Called after the boxes are filled, so the factor columns are rebuilt from the
                // newly selected category's lists rather than the previous one's.
                ReBuildYZColByBJFL(txtBJDYZ.Text.Trim(), txtTJYSList.Text.Trim(), txtYZWPIDList.Text.Trim(), txtReadOnlyYZ.Text.Trim(), txtZDWPIDList.Text.Trim());
                #endregion

                #region 明细中取自动计算的因子
                // Only rows held in NewRows are recalculated, and only while the bill is being
                // created or edited. In VIEW state the stored factor values are left untouched.
                if (detailGrid.NewRows.Count > 0)
                {
                    if ((ControlState == BraraRia.N_MISPRO.TControlState.NEW) || (ControlState == BraraRia.N_MISPRO.TControlState.UPDATE))
                    {
                        // For each new row, every configured factor is first reset to "0". Then
                        // each enabled lookup group writes its results into cells named "TZYZ_"
                        // plus the returned factor ID. If two groups return the same ID, both
                        // write to the same cell, so the block order decides which write is issued
                        // last.
                        foreach (GridViewRow JY in detailGrid.NewRows)
                        {
                            #region 评价与明细列相关的项目
                            // These values are read once per row and passed as filters to most of
                            // the lookups below.
                            string WGCPBZ = detailGrid.GetValueByFieldName("XLXSBJDMX_WGCPBZ", JY).Trim();
                            string PJJLDW = detailGrid.GetValueByFieldName("XLXSBJDMX_JLDW", JY).ToString().Trim();
                            // PJJE does not come from the row. It is the same option value (number
                            // 100860000, key "BJU003") for every row.
                            string PJJE = GetOption(100860000, "BJU003");
                            string PJXHID = detailGrid.GetValueByFieldName("XLXSBJDMX_XLXHID", JY).ToString().Trim();
                            string PJGGID = detailGrid.GetValueByFieldName("XLXSBJDMX_XLGGID", JY).ToString().Trim();
                            string PJXLBZID = detailGrid.GetValueByFieldName("XLXSBJDMX_XLBZID", JY).ToString().Trim();
                            string PJQDID = detailGrid.GetValueByFieldName("XLXSBJDMX_DYDJID", JY).ToString().Trim();
                            string PJYSID = detailGrid.GetValueByFieldName("XLXSBJDMX_XLYSID", JY).ToString().Trim();
                            // A quantity that cannot be parsed becomes 0. This skips every group
                            // guarded by PJSL != 0: codes 2, 3, E, M, G, F, H, K, L and 6.
                            double PJSL = CMISproConvert.StrToFloat(detailGrid.GetValueByFieldName("XLXSBJDMX_BJSL", JY).ToString().Trim(), 0);
                            #endregion
                            #region 根据价格评估配置的通用比较因子，都默认填的为0
                            // Each entry in txtBJDYZ has the form "ID|rest", and only the part
                            // before '|' names the column. For example, "X1|a,X2|b" zeroes TZYZ_X1
                            // and TZYZ_X2 before any lookup fills them.
                            foreach (string YZID in txtBJDYZ.Text.Split(','))
                            {
                                detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID.Split('|')[0], "0");
                            }
                            #endregion
                            #region 空
                            Dictionary<string, double> ZZYZ_0 = new Dictionary<string, double>();
                            // txtTJYSList is tested with ",code,", so the list must carry a
                            // leading and a trailing comma. For example, ",1,E," enables groups 1
                            // and E, while a list "1,E" would miss code 1.
                            if (txtTJYSList.Text.Trim().Contains(",空,"))
                            {
                                // The row's WGCPBZ flag is passed as a bool that is true only for
                                // exactly "Y"; the next argument is fixed at false.
                                ZZYZ_0 = XLBJDUtils.GetBJDYZZ0(categoryCombo.SelectedValue.Trim(), WGCPBZ.Equals("Y"), false, PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_0.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_0[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 1： 标准产品_折扣： 评估【标准产品_折扣】按条件抓取标准产品的折扣比例
                            Dictionary<string, double> ZZYZ_1 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",1,"))
                            {
                                // Group 1 also filters on the selected evaluation type, cbxPJLX.
                                ZZYZ_1 = XLBJDUtils.GetBJDYZZ1(categoryCombo.SelectedValue.Trim(), cbxPJLX.SelectedValue.Trim(), PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_1.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_1[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 2： 标准产品_特惠成本系数： 评估【标准产品_特惠成本系数】按条件抓取标准产品的产品成本。
                            Dictionary<string, double> ZZYZ_2 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",2,"))
                            {
                                // A zero quantity skips this group, so its factors keep the "0"
                                // written at the start of the row.
                                if (PJSL != 0)
                                {
                                    ZZYZ_2 = XLBJDUtils.GetBJDYZZ2(categoryCombo.SelectedValue.Trim(), PJQDID, PJSL, PJXHID, PJJLDW, PJJE, PJGGID, PJXLBZID, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_2.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_2[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region 3：标准产品_优惠控制：评估【标准产品_优惠控制】按条件抓取标准中的包含的优惠列表。
                            Dictionary<string, double> ZZYZ_3 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",3,"))
                            {
                                if (PJSL != 0)
                                {
                                    ZZYZ_3 = XLBJDUtils.GetBJDYZZ3(categoryCombo.SelectedValue.Trim(), PJSL, PJXHID, PJGGID, PJXLBZID, PJQDID, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_3.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_3[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region E： 标准产品_折现毛利： 评估【标准产品_折现毛利】按条件抓取标准产品的销售价减去产品的标准成本时再计算其折现毛利。
                            Dictionary<string, double> ZZYZ_E = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",E,"))
                            {
                                if (PJSL != 0)
                                {
                                    // The spec and model lookup returns a string dictionary. Its
                                    // "ZXJM" entry is parsed to a number and passed to the E
                                    // calculation together with the quantity.
                                    Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                    ZZYZ_E = XLBJDUtils.GetBJDYZZE(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, CMISproConvert.StrToFloat(xxjg["ZXJM"]), PJSL, PJJLDW, PJJE, PJGGID, PJXLBZID, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_E.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_E[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region M
                            Dictionary<string, double> ZZYZ_M = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",M,"))
                            {
                                if (PJSL != 0)
                                {
                                    ZZYZ_M = XLBJDUtils.GetBJDYZZM(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, PJSL, PJJLDW, PJJE, PJGGID, PJXLBZID, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_M.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_M[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region G : 标准产品_安调比
                            Dictionary<string, double> ZZYZ_G = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",G,"))
                            {
                                if (PJSL != 0)
                                {
                                    Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                    // Group G uses both the XXJGID and the parsed ZXJM from the
                                    // same spec and model lookup.
                                    ZZYZ_G = XLBJDUtils.GetBJDYZZG(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, xxjg["XXJGID"], CMISproConvert.StrToFloat(xxjg["ZXJM"]), PJSL, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_G.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_G[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region F： 标准产品_配置毛利率： 评估【标准产品_配置毛利率】按条件抓取标准产品的销售价减去产品的配置成本时再计算其配置毛利率。
                            Dictionary<string, double> ZZYZ_F = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",F,"))
                            {
                                if (PJSL != 0)
                                {
                                    Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                    // Group F passes XXJGID but not ZXJM, unlike groups E and G.
                                    ZZYZ_F = XLBJDUtils.GetBJDYZZF(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, xxjg["XXJGID"], PJSL, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_F.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_F[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region H：标准产品_反向折现标杆： 评估【标准产品_反向折现标杆】按条件抓取标准产品的折现毛利除以备案的标杆折现毛利得出的标杆折现毛利率。
                            Dictionary<string, double> ZZYZ_H = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",H,"))//标准产品_反向折现标杆
                            {
                                if (PJSL != 0)
                                {
                                    Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                    // Group H filters on the row's XLYSID as well as the parsed
                                    // ZXJM.
                                    ZZYZ_H = XLBJDUtils.GetBJDYZZH(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, PJYSID, CMISproConvert.StrToFloat(xxjg["ZXJM"]), PJSL, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_H.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_H[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region K：标准产品_成本系数： 评估【标准产品_成本系数】按条件抓取标准产品的产品成本。
                            Dictionary<string, double> ZZYZ_K = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",K,"))
                            {
                                if (PJSL != 0)
                                {
                                    ZZYZ_K = XLBJDUtils.GetBJDYZZK(categoryCombo.SelectedValue.Trim(), PJSL, PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_K.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_K[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region L：标准产品_特殊服务费： 评估【标准产品_特殊服务费】按条件抓取标准产品的服务费价格。
                            Dictionary<string, double> ZZYZ_L = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",L,"))
                            {
                                if (PJSL != 0)
                                {
                                    ZZYZ_L = XLBJDUtils.GetBJDYZZL(categoryCombo.SelectedValue.Trim(), PJXLBZID, PJSL, PJJLDW, PJJE, PJXHID, PJGGID, PJQDID, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_L.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_L[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region 4：折扣及优惠控制：评估【折扣及优惠控制】按条件抓取折扣及优惠控制中的折扣额，。
                            Dictionary<string, double> ZZYZ_4 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",4,"))
                            {
                                // Group 4 has no quantity guard, so it runs even when PJSL is 0.
                                ZZYZ_4 = XLBJDUtils.GetBJDYZZ4(categoryCombo.SelectedValue.Trim(), PJXHID, PJJLDW, PJJE, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_4.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_4[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 5： 标准产品_通知单折扣： 评估【标准产品_通知单折扣】
                            Dictionary<string, double> ZZYZ_5 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",5,"))
                            {
                                // Group 5 reads ZXJM through its own lookup and filters on the
                                // sales area selected in the combo that was rebound at the top of
                                // this handler.
                                string ZXJM = XLBJDUtils.GetZXJMByXLGGID(PJGGID, PJXHID);
                                ZZYZ_5 = XLBJDUtils.GetBJDYZZ5(categoryCombo.SelectedValue.Trim(), SalesAreaCombo.SelectedValue.Trim(), PJXHID, PJXLBZID, PJQDID, CMISproConvert.StrToFloat(ZXJM), PJJLDW, PJJE, PJGGID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_5.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_5[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 6：标准产品_其他备件小计： 评估【标准产品_其他备件小计】按条件抓取明细中的其他备件的小计合计
                            Dictionary<string, double> ZZYZ_6 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",6,"))
                            {
                                if (PJSL != 0)
                                {
                                    // Group 6 passes only the category, quantity, unit, option
                                    // value and bill ID; no product key from the row is used.
                                    ZZYZ_6 = XLBJDUtils.GetBJDYZZ6(categoryCombo.SelectedValue.Trim(), PJSL, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                    foreach (string YZID in ZZYZ_6.Keys)
                                    {
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_6[YZID].ToString());
                                    }
                                }
                            }
                            #endregion
                            #region 7：评估【标准产品_估计毛利率】按条件抓取标准产品的销售价减去产品的标准成本时再计算标准产品的估计毛利率。
                            Dictionary<string, double> ZZYZ_7 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",7,"))
                            {
                                // Group 7 runs without a quantity check, yet needs XXJGID and ZXJM
                                // from the spec and model lookup.
                                Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                ZZYZ_7 = XLBJDUtils.GetBJDYZZ7(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, xxjg["XXJGID"], CMISproConvert.StrToFloat(xxjg["ZXJM"]), PJJLDW, PJJE, PJGGID, PJXLBZID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_7.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_7[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 8:标准产品_反馈区选内容： 评估【标准产品_反馈区选内容】按条件抓取标准产品填报的反馈区的反馈状态。
                            Dictionary<string, double> ZZYZ_8 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",8,"))
                            {
                                // Group 8 is the only group filtered by the selected payment
                                // terms.
                                ZZYZ_8 = XLBJDUtils.GetBJDYZZ8(categoryCombo.SelectedValue.Trim(), paymentTermsCombo.SelectedValue.Trim(), PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_8.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_8[YZID].ToString());
                                }
                            }
                            #endregion
                            #region 9:标准产品_估计成本系数： 评估【标准产品_估计成本系数】按条件抓取标准产品的产品真实成本。
                            Dictionary<string, double> ZZYZ_9 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",9,"))
                            {
                                ZZYZ_9 = XLBJDUtils.GetBJDYZZ9(categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, PJJLDW, PJJE, PJGGID, PJXLBZID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_9.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_9[YZID].ToString());
                                }
                            }
                            #endregion
                            #region A:标准备件_价格系数： 评估【标准备件_价格系数】按条件抓取明细中的非标准品的价格。
                            Dictionary<string, double> ZZYZ_A1 = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",A,"))
                            {
                                // Group A writes each factor value and may also write an amount
                                // column.
                                ZZYZ_A1 = XLBJDUtils.GetBJDYZZA(categoryCombo.SelectedValue.Trim(), PJXHID, PJGGID, PJXLBZID, PJQDID, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_A1.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_A1[YZID].ToString());
                                    #region 在原定义上，修改销售金额的时候 需要同时修改
                                    // A comma is put in front of the filter box text so the first
                                    // entry can match the ",ID|" test, which matches whole IDs
                                    // only. For example, with "A1|x,A2|y", ID A2 matches but ID 2
                                    // does not.
                                    if (("," + salesAmountFilterBox.Text.Trim()).Contains("," + YZID + "|"))
                                    {
                                        // The amount column holds the factor value times the row
                                        // quantity, rounded by RoundX to two decimals. For
                                        // example, a value of 12.5 with a quantity of 3 stores
                                        // 37.5.
                                        detailGrid.EditNewRow(JY.RowIndex, "TZYZJE_" + YZID, NumberUtils.RoundX(ZZYZ_A1[YZID] * PJSL, 2).ToString().Trim());
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            #region B：标准备件_评分值：按备件方案中评分值匹配明细中的备件的评分值。
                            Dictionary<string, double> ZZYZ_B1 = new Dictionary<string, double>();
                            // This block and the next two are not gated by txtTJYSList. Each one
                            // runs whenever the category has a scheme ID configured, and it uses
                            // only the part of that ID before '|'.
                            string sBZPFFAID = XLBJDUtils.GetBJFLSYBZPFYZID(categoryCombo.SelectedValue.Trim());
                            if (!sBZPFFAID.Equals(""))
                            {
                                sBZPFFAID = sBZPFFAID.Split('|')[0];
                                // The standard-score scheme ID, the row's product keys and the
                                // bill ID select the score values.
                                ZZYZ_B1 = XLBJDUtils.GetBJDBZPFYZZ(sBZPFFAID, PJXHID, PJGGID, PJXLBZID, PJQDID, PJJLDW, PJJE, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_B1.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_B1[YZID].ToString());
                                }
                            }
                            #endregion
                            #region C：标准产品_其他备件评分值： 通过采购配置件的采购数量的合计值与标准商品对应的备件采购的数量的比值计算
                            Dictionary<string, double> ZZYZ_C1 = new Dictionary<string, double>();
                            string PFFAID = XLBJDUtils.GetBJFLSYCPWJPFYZID(categoryCombo.SelectedValue.Trim());
                            if (!PFFAID.Equals(""))
                            {
                                PFFAID = PFFAID.Split('|')[0];
                                // Unlike the other scheme lookups, this one also receives the row
                                // quantity, even when it is zero.
                                ZZYZ_C1 = XLBJDUtils.GetBJDCPWJPFYZZ(PFFAID, PJXHID, PJGGID, PJXLBZID, PJQDID, PJJLDW, PJJE, txtBJDID.Text.Trim(), PJSL);
                                foreach (string YZID in ZZYZ_C1.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_C1[YZID].ToString());
                                }
                            }
                            #endregion
                            #region D : 差旅费用 差旅费用按员工所在地的地市县抓取出差核定表中的出差定额。按行政区划码抓取
                            Dictionary<string, double> ZZYZ_D1 = new Dictionary<string, double>();
                            string sYFFAID = XLBJDUtils.GetBJFLSYYFYZID(categoryCombo.SelectedValue.Trim());
                            if (!sYFFAID.Equals(""))
                            {
                                sYFFAID = sYFFAID.Split('|')[0];
                                // The travel lookup uses the region hidden field and the txtTJ and
                                // txtLJ values. Of the row's fields, only the model ID is used, so
                                // rows with the same model get the same values.
                                ZZYZ_D1 = XLBJDUtils.GetYFYZZ(sYFFAID, regionIdField.Value, PJXHID, txtTJ.Value, txtLJ.Value);
                                foreach (string YZID in ZZYZ_D1.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_D1[YZID].ToString());
                                }
                            }
                            #endregion
                            #region B： 标准配置件_价格： 评估【标准配置件_价格】按条件抓取标准产品包含的配件的销售价格。
                            Dictionary<string, double> ZZYZ_B = new Dictionary<string, double>();
                            // This is a second "B" code block, gated by ",B," in txtTJYSList, and
                            // is separate from the score-scheme block above. It filters on the
                            // selected usage unit.
                            if (txtTJYSList.Text.Trim().Contains(",B,"))
                            {
                                ZZYZ_B = XLBJDUtils.GetBJDYZZB(categoryCombo.SelectedValue.Trim(), usageUnitCombo.SelectedValue.Trim(), PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_B.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_B[YZID].ToString());
                                }
                            }
                            #endregion
                            #region C： 标准产品_分摊价： 评估【标准产品_分摊价】按条件抓取标准产品的销售价格的管理分摊价格。
                            Dictionary<string, double> ZZYZ_C = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",C,"))
                            {
                                Dictionary<string, string> xxjg = XLBJDUtils.GetXXJGIDByXLGGID(PJGGID, PJXHID);
                                // Group C passes the bill ID as its first argument, ahead of the
                                // category, unlike the other groups.
                                ZZYZ_C = XLBJDUtils.GetBJDYZZC(txtBJDID.Text.Trim(), categoryCombo.SelectedValue.Trim(), PJXHID, PJQDID, CMISproConvert.StrToFloat(xxjg["ZXJM"]), PJJLDW, PJJE, PJGGID, PJXLBZID);
                                foreach (string YZID in ZZYZ_C.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_C[YZID].ToString());
                                }
                            }
                            #endregion 
                            #region D：标准产品_成本： 评估【标准产品_成本】按条件抓取标准产品的产品成本。
                            Dictionary<string, double> ZZYZ_D = new Dictionary<string, double>();
                            if (txtTJYSList.Text.Trim().Contains(",D,"))
                            {
                                // Only the part of XLYSID before '|' is passed to group D.
                                ZZYZ_D = XLBJDUtils.GetBJDYZZD(categoryCombo.SelectedValue.Trim(), PJYSID.Split('|')[0].Trim(), PJJLDW, PJJE, PJXHID, PJGGID, PJXLBZID, PJQDID, txtBJDID.Text.Trim());
                                foreach (string YZID in ZZYZ_D.Keys)
                                {
                                    detailGrid.EditNewRow(JY.RowIndex, "TZYZ_" + YZID, ZZYZ_D[YZID].ToString());
                                }
                            }
                            #endregion

                        }
                        // Called once, after every new row has received its factor values.
                        detailGrid.CommitEdit();
                    }
                }
                #endregion
                #region 动态刷新 净价列名称以及 评估表的列名称 显示时间保留小数位数
                // Category settings drive the net-price column titles, the vendor button and the
                // insert rule applied further down.
                QuotationCategory BJDJSJJList = XLBJDUtils.GetBJFLXX(categoryCombo.SelectedValue.Trim());
                // The hidden-column list depends on the three Y/N flags. It is reused below to
                // skip control rows and is passed to the attachment loader.
                string sJJColList = XLBJDUtils.GetHidJSLMList(categoryCombo.SelectedValue.Trim(), IsXjyFlag.Value.Equals("Y"), IsSjyFlag.Value.Equals("Y"), IsHjyFlag.Value.Equals("Y"));
                AdjustPriceBox.Text = BJDJSJJList.XLXSBJFL_TZJGBBJ;
                txtTZBJDHQLJ.Text = BJDJSJJList.XLXSBJFL_TZBJDHQLJ;
                //更新界面上净价列名称
                ReBuildJJColByBJFL(AdjustPriceBox.Text.Trim(), txtTZBJDHQLJ.Text.Trim(), DecimalPlaces, sJJColList);
                //判断是否显示 主流供应厂商
                if (!BJDJSJJList.XLXSBJFL_ZLGZCLS.Equals(""))
                {
                    // Exactly one of the two controls is visible. A non-empty XLXSBJFL_ZLGZCLS
                    // shows the button and hides the label; an empty value does the reverse.
                    QualityWorkButton.Visible = true;
                    KbLabel.Visible = false;
                }
                else
                {
                    QualityWorkButton.Visible = false;
                    KbLabel.Visible = true;
                }
                #endregion
                #region 原来是客户级显示 现在改成 单据级显示
                // bOK records whether a control row applies to this bill. bHavaFLID records
                // whether any examined row had a category list. The panel visibility changes only
                // when bHavaFLID is true.
                bool bOK = false;
                bool bHavaFLID = false;
                DataSet dsKZ = XLBJDUtils.GetKZXX();
                if (dsKZ.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsKZ.Tables[0].Rows)
                    {
                        // This is a substring test, so a DYZD value that appears anywhere inside
                        // the hidden-column list causes the row to be skipped.
                        if (sJJColList.Trim().Contains(dr["XLXSBJKZXXSZ_DYZD"].ToString().Trim()))
                        {
                            continue;
                        }
                        else
                        {
                            string sWGCPBZ = dr["XLXSBJKZXXSZ_XSBZ"].ToString().Trim();
                            // An empty WPID is treated as "0010" for the product-type match.
                            string sWPID = txtWPID.Value.Trim().Equals("") ? "0010" : txtWPID.Value.Trim();
                            string sSYBJFLID = dr["XLXSBJKZXXSZ_SYBJFLID"].ToString().Trim(); ;
                            // This is set before the category check, so a row that fails that
                            // check still enables the visibility update.
                            if (!sSYBJFLID.Equals("")) bHavaFLID = true;
                            string sBJFL = categoryCombo.SelectedValue.Trim();

                            string sConfWGCPBZ = "," + sWGCPBZ + ",";
                            // A blank XSBZ list matches every product type. Otherwise the WPID
                            // must be one of its comma-separated entries.
                            if (!sWGCPBZ.Equals("") && !sConfWGCPBZ.Contains("," + sWPID + ","))
                            {
                                continue;
                            }

                            string sConfBJFL = "," + sSYBJFLID + ",";
                            // The same rule applies to categories. For example, a list "01,02"
                            // with the selected category 03 skips the row, while a blank list
                            // accepts every category.
                            if (!sSYBJFLID.Equals("") && !sConfBJFL.Contains("," + sBJFL + ","))
                            {
                                continue;
                            }

                            bOK = true;
                            // ShowFJXX is only ever set to true here, and only when
                            // AutoShowAttachments is on.
                            if (AutoShowAttachments) ShowFJXX = true;
                            // The first matching row ends the search, so later rows are not
                            // examined and cannot set bHavaFLID.
                            break;
                        }
                    }
                }
                // When no examined row had a category list, the label, panel and attachment state
                // are left as they were.
                if (bHavaFLID)
                {
                    Mac.MacLog.TraceFormat("cbxBJFLID_SelectedIndexChanged：{0}", bOK ? "Y" : "N");
                    this.divFJXXLabel.Visible = bOK;
                    this.attachmentPanel.Visible = bOK;
                    if (ControlState == TControlState.NEW)
                    {
                        // The mode letter follows the control state: "A" for NEW, "C" for UPDATE,
                        // "E" for VIEW and an empty string otherwise.
                        LoadFJXX(true, "A", this.txtBJDID.Text, this.attachmentPanel, sJJColList.Trim());
                        setFJXXControlState(this.attachmentPanel, true, this.txtBJDID.Text, false, "");
                    }
                    else if (ControlState == TControlState.UPDATE)
                    {
                        LoadFJXX(true, "C", this.txtBJDID.Text, this.attachmentPanel, sJJColList.Trim());
                        setFJXXControlState(this.attachmentPanel, true, this.txtBJDID.Text, false, "");
                    }
                    else if (ControlState == TControlState.VIEW)
                    {
                        LoadFJXX(true, "E", this.txtBJDID.Text, this.attachmentPanel, sJJColList.Trim());
                        setFJXXControlState(this.attachmentPanel, true, this.txtBJDID.Text, false, "");
                    }
                    else
                    {
                        LoadFJXX(true, "", this.txtBJDID.Text, this.attachmentPanel, sJJColList.Trim());
                        // Only in the fallback state is the second flag passed as false.
                        setFJXXControlState(this.attachmentPanel, false, this.txtBJDID.Text, false, "");
                    }
                }
                #endregion

                #region 取当前产品类型线下要录入备案产品的物料ID
                // When YXLRBJCP rejects the current product type for the category's LRBJCPWPID,
                // row insertion is turned off and the five key columns become read-only. This
                // handler never makes them writable again.
                if (!YXLRBJCP(BJDJSJJList.XLXSBJFL_LRBJCPWPID, txtWPID.Value.Trim()))
                {
                    detailGrid.CanInsert = false;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_XLXHID").ReadOnly = true;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_XLGGID").ReadOnly = true;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_XLBZID").ReadOnly = true;
                    detailGrid.FindColumnByFieldName("XLBZ_XLBZMS").ReadOnly = true;
                    detailGrid.FindColumnByFieldName("XLXSBJDMX_DYDJID").ReadOnly = true;
                }
                #endregion
            }
            // This runs on the first load as well as on postbacks. The tax box is checked for
            // every category except "04", which unchecks it and sets txtJZBJHS to "N".
            includeTaxCheck.Checked = true;
            if (categoryCombo.SelectedValue.Trim() == "04")
            {
                includeTaxCheck.Checked = false;
                txtJZBJHS.Text = "N";
            }
            // The price-table combo and the menu and form areas are refreshed last, after all
            // category-driven values have been set.
            SetcbxJGBID();
            MenuAreaUpdate();
            FormAreaUpdate();
        }
        #endregion
    }
}
