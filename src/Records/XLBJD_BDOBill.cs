using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    /// <summary>
    /// 线缆销售报价单表头 (table XLXSBJD): the quotation page's header entity. Each property maps one
    /// header column to the page control that shows it (CtrlName); setting BJDID makes the entity
    /// load that quotation (EntitySelSql takes it as :BJDID). XLXSBJDMX holds the lines.
    /// Controls that only mirror another one (txtKHID and customerCombo show txtHidKHID,
    /// paymentTermsCombo shows paymentTermsBox, txtTXY mirrors cbxTXY, the province,
    /// city and county combos are worked out from regionIdField) and the page's working fields
    /// (old values, category factor lists, dialog return fields) are not mapped.
    /// </summary>
    [TableMap(DB = "DBERP", DbTableName = "XLXSBJD", Umid = 100860174, IsWorkFlow = true, UseWhr = false,
        EntitySelSql = @"select XLXSBJD_BJDID,XLXSBJD_BJRQ,XLXSBJD_BJFLID,XLXSBJD_JGBID,XLXSBJD_CLJGBID,XLXSBJD_TJ,XLXSBJD_LJ,
       XLXSBJD_XSQYID,XLXSBJD_ZJE,XLXSBJD_ZZL,XLXSBJD_LRL,XLXSBJD_YSFY,XLXSBJD_FJS,XLXSBJD_ZDXJJCL,XLXSBJD_LJJCL,
       XLXSBJD_SYDWID,XLXSBJD_KHID,XLXSBJD_KH,XLXSBJD_XSJLMC,XLXSBJD_XSBMID,XLXSBJD_TXY,XLXSBJD_KHLXR,XLXSBJD_LXDH,
       XLXSBJD_KHDH,XLXSBJD_FKQXNR,XLXSBJD_FKSM,XLXSBJD_PJLX,XLXSBJD_XZQHID,XLXSBJD_XXDZ,XLXSBJD_XMID,XLXSBJD_XMMC,
       XLXSBJD_YSJDID,XLXSBJD_GYSID,XLXSBJD_CZJSXY,XLXSBJD_KQZYZDBS,XLXSBJD_JZBJHS,XLXSBJD_BZ,XLXSBJD_BJSM,
       XLXSBJD_SQR,XLXSBJD_SQRGH,XLXSBJD_SQRID,XLXSBJD_SQRQ,XLXSBJD_SQDH,XLXSBJD_ZDQRRGH,XLXSBJD_ZDZDLX,
       XLXSBJD_ZT,XLXSBJD_FZBZ,XLXSBJD_YBJDIDS,XLXSBJD_PTBB,XLXSBJD_DRSJ,
       XLXSBJD_WFID,XLXSBJD_WFINST,XLXSBJD_WPID,XLXSBJD_HANDLER,XLXSBJD_AWAITER,
       XLXSBJD_WHR,XLXSBJD_WHRID,XLXSBJD_WHSJ,XLXSBJD_DOCGRPID
  from XLXSBJD
 where XLXSBJD_BJDID=:BJDID")]
    public class XLBJD_BDOBill : EntityManager
    {
        private string bjdid = "";

        public XLBJD_BDOBill()
        {
            Param.Add("BJDID", "");
        }

        /// <summary>The quotation's lines.</summary>
        public XLXSBJDMXEntity XLXSBJDMX { get; } = new XLXSBJDMXEntity();

        /// <summary>原报价单号: the quotation this one was branched or copied from.</summary>
        public string sYBJDID { get; set; } = "";

        /// <summary>The quotation shown; setting it points the record statement (and the lines) at it.</summary>
        [ColumnMap(DbField = "XLXSBJD_BJDID", DbTitle = "报价单号", DefaultValue = "", IsAllowNull = false, IsKey = true, Type = FieldType.ftString, Length = 30, CtrlName = "txtBJDID")]
        public string BJDID
        {
            get { return bjdid; }
            set
            {
                bjdid = (value ?? "").Trim();
                Param.Add("BJDID", bjdid);
                XLXSBJDMX.BJDID = bjdid;
            }
        }

        [ColumnMap(DbField = "XLXSBJD_BJRQ", DbTitle = "报价日期", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "quotationDateBox")]
        public string BJRQ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_BJFLID", DbTitle = "报价分类", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "categoryCombo")]
        public string BJFLID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_JGBID", DbTitle = "价格表", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "cbxJGBID")]
        public string JGBID { get; set; }

        /// <summary>拆分材料时默认计费价格表: "ZZZZZZZZ" when the category has split materials, else the price table.</summary>
        [ColumnMap(DbField = "XLXSBJD_CLJGBID", DbTitle = "材料计费价格表", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtCLJGBID")]
        public string CLJGBID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_TJ", DbTitle = "铜价", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtTJ")]
        public double TJ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_LJ", DbTitle = "铝价", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtLJ")]
        public double LJ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XSQYID", DbTitle = "销售区域", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "SalesAreaCombo")]
        public string XSQYID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZJE", DbTitle = "总金额", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "TotalAmountBox")]
        public double ZJE { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZZL", DbTitle = "总重量", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtZZL")]
        public double ZZL { get; set; }

        [ColumnMap(DbField = "XLXSBJD_LRL", DbTitle = "利润率", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtLRL")]
        public double LRL { get; set; }

        [ColumnMap(DbField = "XLXSBJD_YSFY", DbTitle = "运输费用", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtYSFY")]
        public double YSFY { get; set; }

        [ColumnMap(DbField = "XLXSBJD_FJS", DbTitle = "附件数", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtFJS")]
        public double FJS { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZDXJJCL", DbTitle = "最低限价价差率", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtZDXJJCL")]
        public double ZDXJJCL { get; set; }

        [ColumnMap(DbField = "XLXSBJD_LJJCL", DbTitle = "料价价差率", DefaultValue = "0", IsAllowNull = true, IsKey = false, Type = FieldType.ftNumeric, Length = 18, CtrlName = "txtLJJCL")]
        public double LJJCL { get; set; }

        [ColumnMap(DbField = "XLXSBJD_SYDWID", DbTitle = "使用单位", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "usageUnitCombo")]
        public string SYDWID { get; set; }

        /// <summary>The customer id travels in txtHidKHID: save copies txtKHID or customerCombo into it, load copies it back to both.</summary>
        [ColumnMap(DbField = "XLXSBJD_KHID", DbTitle = "客户代码", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtHidKHID")]
        public string KHID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_KH", DbTitle = "客户", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtKH")]
        public string KH { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XSJLMC", DbTitle = "销售经理", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "cbxXSJLMC")]
        public string XSJLMC { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XSBMID", DbTitle = "销售部门", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "cbxXSBMID")]
        public string XSBMID { get; set; }

        /// <summary>销售员: edited in cbxTXY; txtTXY mirrors it after saving.</summary>
        [ColumnMap(DbField = "XLXSBJD_TXY", DbTitle = "销售员", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "cbxTXY")]
        public string TXY { get; set; }

        [ColumnMap(DbField = "XLXSBJD_KHLXR", DbTitle = "客户联系人", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtKHLXR")]
        public string KHLXR { get; set; }

        [ColumnMap(DbField = "XLXSBJD_LXDH", DbTitle = "联系电话", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtLXDH")]
        public string LXDH { get; set; }

        [ColumnMap(DbField = "XLXSBJD_KHDH", DbTitle = "客户电话", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtKHDH")]
        public string KHDH { get; set; }

        /// <summary>付款期限内容: saved from paymentTermsCombo when it is shown, loaded back into it.</summary>
        [ColumnMap(DbField = "XLXSBJD_FKQXNR", DbTitle = "付款期限内容", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "paymentTermsBox")]
        public string FKQXNR { get; set; }

        [ColumnMap(DbField = "XLXSBJD_FKSM", DbTitle = "付款说明", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 500, CtrlName = "txtFKSM")]
        public string FKSM { get; set; }

        [ColumnMap(DbField = "XLXSBJD_PJLX", DbTitle = "付款方式", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "cbxPJLX")]
        public string PJLX { get; set; }

        /// <summary>所在地 (行政区划): county, else city, else province; the three combos are worked out from it.</summary>
        [ColumnMap(DbField = "XLXSBJD_XZQHID", DbTitle = "所在地", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "regionIdField")]
        public string XZQHID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XXDZ", DbTitle = "详细地址", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtXXDZ")]
        public string XXDZ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XMID", DbTitle = "项目代码", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "txtXMID")]
        public string XMID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_XMMC", DbTitle = "项目", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtXM")]
        public string XMMC { get; set; }

        [ColumnMap(DbField = "XLXSBJD_YSJDID", DbTitle = "运输方式", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "cbxYSJDID")]
        public string YSJDID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_GYSID", DbTitle = "运输单位", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "cbxGYSID")]
        public string GYSID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_CZJSXY", DbTitle = "财政结算协议", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "cbxCZJSXY")]
        public string CZJSXY { get; set; }

        [ColumnMap(DbField = "XLXSBJD_KQZYZDBS", DbTitle = "跨区专用指定标识", DefaultValue = "N", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 1, CtrlName = "chkKQZYZDBS")]
        public string KQZYZDBS { get; set; }

        /// <summary>基准报价含税 (Y/N): the tax check box; the calculation reads it as fJZBJHS.</summary>
        [ColumnMap(DbField = "XLXSBJD_JZBJHS", DbTitle = "含税", DefaultValue = "Y", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 1, CtrlName = "includeTaxCheck")]
        public string JZBJHS { get; set; }

        /// <summary>报价备注 (the box was txtBZ; its helper dialog fills field "BZ").</summary>
        [ColumnMap(DbField = "XLXSBJD_BZ", DbTitle = "备注", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 1000, CtrlName = "RemarkBox")]
        public string BZ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_SQR", DbTitle = "申请人", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtSQR")]
        public string SQR { get; set; }

        [ColumnMap(DbField = "XLXSBJD_SQRGH", DbTitle = "申请人工号", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtSQRGH")]
        public string SQRGH { get; set; }

        [ColumnMap(DbField = "XLXSBJD_SQRID", DbTitle = "申请人ID", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtSQRID")]
        public string SQRID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_SQRQ", DbTitle = "申请日期", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "applyDateField")]
        public string SQRQ { get; set; }

        /// <summary>报价申请单号: set once the quotation's request has been raised.</summary>
        [ColumnMap(DbField = "XLXSBJD_SQDH", DbTitle = "报价申请单号", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "ApplicantRequestNoField")]
        public string SQDH { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZDQRRGH", DbTitle = "撞单确认人工号", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtZDQRRGH")]
        public string ZDQRRGH { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZDZDLX", DbTitle = "自动撞单类型", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 500, CtrlName = "txtZDZDLX")]
        public string ZDZDLX { get; set; }

        [ColumnMap(DbField = "XLXSBJD_ZT", DbTitle = "状态", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 1, CtrlName = "txtZT")]
        public string ZT { get; set; }

        /// <summary>复制标志: N new, Y copy, A branch.</summary>
        [ColumnMap(DbField = "XLXSBJD_FZBZ", DbTitle = "复制标志", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 1, CtrlName = "txtFZBZ")]
        public string FZBZ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_YBJDIDS", DbTitle = "原报价单号", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtYBJDIDS")]
        public string YBJDIDS { get; set; }

        [ColumnMap(DbField = "XLXSBJD_PTBB", DbTitle = "平台版本", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtPTBB")]
        public string PTBB { get; set; }

        [ColumnMap(DbField = "XLXSBJD_DRSJ", DbTitle = "导入时间", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "txtDRSJ")]
        public string DRSJ { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WFID", DbTitle = "流程", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtWFID")]
        public string WFID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WFINST", DbTitle = "流程实例", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtWFINST")]
        public string WFINST { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WPID", DbTitle = "工作项", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 10, CtrlName = "txtWPID")]
        public string WPID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_HANDLER", DbTitle = "处理人", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtHANDLER")]
        public string HANDLER { get; set; }

        [ColumnMap(DbField = "XLXSBJD_AWAITER", DbTitle = "待处理人", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 200, CtrlName = "txtAWAITER")]
        public string AWAITER { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WHR", DbTitle = "维护人", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 50, CtrlName = "txtWHR")]
        public string WHR { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WHRID", DbTitle = "维护人ID", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 20, CtrlName = "txtWHRID")]
        public string WHRID { get; set; }

        [ColumnMap(DbField = "XLXSBJD_WHSJ", DbTitle = "维护时间", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 30, CtrlName = "modifiedTime")]
        public string WHSJ { get; set; }

        /// <summary>The attachments' document group, kept in the master page's txtDOCGRPID.</summary>
        [ColumnMap(DbField = "XLXSBJD_DOCGRPID", DbTitle = "附件组", DefaultValue = "", IsAllowNull = true, IsKey = false, Type = FieldType.ftString, Length = 0, CtrlName = "txtDOCGRPID")]
        public string DOCGRPID { get; set; }

        /// <summary>
        /// 判断相同报价产品的报价不同: checks the lines of quotation sBJDID that quote the same product
        /// (same XLXSBJDMX_BJCP, in the same unit; a line without a unit counts as in unit sBJU003)
        /// at different product prices (XLXSBJDMX_CPBJ). Each such product adds one line
        /// "<display numbers>：<product>" to sError, e.g. "1,3：YJV 3*2.5". Lines without a product
        /// are not compared, and mode "N" (sXTCPBJYZ, the category's XLXSBJFL_XTCPBJYZ) checks
        /// nothing. Returns true when no product has differing prices.
        /// </summary>
        public static bool JudgeDifBJCP(string sBJDID, string sBJU003, ref string sError, string sXTCPBJYZ)
        {
            if (sError == null) sError = "";
            if ((sXTCPBJYZ ?? "").Trim().Equals("N")) return true;

            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder sql = new QueryBuilder(db);
            sql.Add("select XLXSBJDMX_BJCP,XLXSBJDMX_JLDW,XLXSBJDMX_CPBJ,XLXSBJDMX_XSSX,XLXSBJDMX_XH");
            sql.Add("  from XLXSBJDMX");
            sql.Add(" where XLXSBJDMX_BJDID=:pBJDID and isnull(XLXSBJDMX_BJCP,' ')<>' '");
            sql.Add(" order by XLXSBJDMX_XSSX,XLXSBJDMX_XH");
            sql.ParamByName("pBJDID").Value = (sBJDID ?? "").Trim();
            DataTable lines = db.OpenDataSet(sql).Tables[0];

            string sDefaultUnit = (sBJU003 ?? "").Trim();
            // Products in order of their first line, each with its lines' display numbers and prices.
            List<string> keys = new List<string>();
            Dictionary<string, string> products = new Dictionary<string, string>();
            Dictionary<string, List<string>> numbers = new Dictionary<string, List<string>>();
            Dictionary<string, HashSet<decimal>> prices = new Dictionary<string, HashSet<decimal>>();
            foreach (DataRow row in lines.Rows)
            {
                string sBJCP = row["XLXSBJDMX_BJCP"].ToString().Trim();
                string sJLDW = row["XLXSBJDMX_JLDW"].ToString().Trim();
                if (sJLDW.Equals("")) sJLDW = sDefaultUnit;
                string key = sBJCP + "\t" + sJLDW;
                if (!products.ContainsKey(key))
                {
                    keys.Add(key);
                    products.Add(key, sBJCP);
                    numbers.Add(key, new List<string>());
                    prices.Add(key, new HashSet<decimal>());
                }
                string sXSSX = row["XLXSBJDMX_XSSX"].ToString().Trim();
                numbers[key].Add(sXSSX.Equals("") ? row["XLXSBJDMX_XH"].ToString().Trim() : sXSSX);
                object price = row["XLXSBJDMX_CPBJ"];
                prices[key].Add(price == DBNull.Value ? 0m : Convert.ToDecimal(price, CultureInfo.InvariantCulture));
            }

            StringBuilder text = new StringBuilder();
            foreach (string key in keys)
            {
                if (prices[key].Count <= 1) continue;
                if (text.Length > 0) text.Append("\r\n");
                text.Append(string.Join(",", numbers[key])).Append("：").Append(products[key]);
            }
            if (text.Length == 0) return true;
            sError = sError.Equals("") ? text.ToString() : sError + "\r\n" + text;
            return false;
        }
    }

    /// <summary>
    /// 线缆销售报价单明细 (table XLXSBJDMX): the quotation's lines as the grid shows them. Set BJDID and
    /// the filters; SetQuerySql() is the statement (all lines that pass the filters, by display
    /// order XSSX then XH), as the export runs it, and the inherited Query() runs it and keeps the
    /// page curPageIndex of curPageSize lines in Entites and the count of all in RecordCount.
    /// </summary>
    [TableMap(DB = "DBERP", DbTableName = "XLXSBJDMX")]
    public class XLXSBJDMXEntity : EntityObject
    {
        private static readonly Regex FactorId = new Regex(@"^BJ(0[1-9]|1[0-9]|20)$", RegexOptions.IgnoreCase);

        /// <summary>报价单号 whose lines are read; blank reads none.</summary>
        public string BJDID { get; set; } = "";

        // Filters of the grid's filter row: each is a substring of its column's text; blank is no filter.
        /// <summary>显示顺序</summary>
        public string sXSSXFilter { get; set; } = "";
        /// <summary>型号</summary>
        public string sXLXHIDFilter { get; set; } = "";
        /// <summary>规格</summary>
        public string sXLGGIDFilter { get; set; } = "";
        /// <summary>标准 (matched against "id|name" as shown)</summary>
        public string sXLBZIDFilter { get; set; } = "";
        /// <summary>电压等级</summary>
        public string sDYDJIDFilter { get; set; } = "";
        /// <summary>颜色 (matched against "id|name" as shown)</summary>
        public string sXLYSIDFilter { get; set; } = "";
        /// <summary>报价产品; '*' and '×' count alike</summary>
        public string sBJCPFilter { get; set; } = "";
        /// <summary>产品目录 (XLXSBJDMX_CPMLMC)</summary>
        public string sCPMLFilter { get; set; } = "";
        /// <summary>综合产品目录 (XLXSBJDMX_ZHCPMLMC)</summary>
        public string sZHCPMLFilter { get; set; } = "";
        /// <summary>价格表报价</summary>
        public string sJGBBJFilter { get; set; } = "";
        /// <summary>最低限价价差率</summary>
        public string sZDXJJCLFilter { get; set; } = "";
        /// <summary>备注</summary>
        public string sBZFilter { get; set; } = "";

        /// <summary>
        /// 被比对报价单 (page parameter BZBJDID): when set, only lines whose product (model and spec)
        /// is also quoted on that quotation.
        /// </summary>
        public string sBZBJDIDFilter { get; set; } = "";
        /// <summary>With sBZBJDIDFilter: "Y" makes the standard (XLBZID) part of the product too.</summary>
        public string sCPCFXLBZ { get; set; } = "";

        /// <summary>
        /// 销售金额因子 (the category's XSJEYZ list, comma separated, "id|..." items): each factor
        /// BJ01..BJ20 in it adds a column TZYZJE_&lt;id&gt; = factor value × quantity, rounded to 2.
        /// </summary>
        public string sXSYZJEFilter { get; set; } = "";

        /// <summary>All lines of BJDID that pass the filters, by display order XSSX then XH.</summary>
        public override QueryBuilder SetQuerySql()
        {
            QueryBuilder tTSQL = base.SetQuerySql();
            tTSQL.Add("select XLXSBJDMX_BJDID,XLXSBJDMX_XH,XLXSBJDMX_XSSX,XLXSBJDMX_BJCP,XLXSBJDMX_BJCPSD,");
            tTSQL.Add("       XLXSBJDMX_XLXHID,XLXSBJDMX_XLGGID,");
            // Standard and colour show as "id|name", as the export and the factor lookups read them.
            tTSQL.Add("       case when isnull(XLXSBJDMX_XLBZID,' ')=' ' then '' else rtrim(XLXSBJDMX_XLBZID)||'|'||isnull(rtrim(XLBZ_XLBZLXMC),'') end as XLXSBJDMX_XLBZID,");
            tTSQL.Add("       XLBZ_XLBZMS,XLXSBJDMX_DYDJID,");
            tTSQL.Add("       case when isnull(XLXSBJDMX_XLYSID,' ')=' ' then '' else rtrim(XLXSBJDMX_XLYSID)||'|'||isnull(rtrim(XLYSB_XLYSMC),'') end as XLXSBJDMX_XLYSID,");
            tTSQL.Add("       XLXSBJDMX_JLDW,XLXSBJDMX_BJSL,XLXSBJDMX_CLZL,");
            tTSQL.Add("       XLXSBJDMX_CLCB,XLXSBJDMX_BJDHQCLCB,XLXSBJDMX_BJDHQCLCBTZ,XLXSBJDMX_JGBJJ,");
            tTSQL.Add("       XLXSBJDMX_JGBBJ,XLXSBJDMX_JGBBJTZ,XLXSBJDMX_JGBBJGXSJ,XLXSBJDMX_JGBBJJCL,XLXSBJDMX_JGBBJJCE,XLXSBJDMX_JGBBJLJJCL,");
            tTSQL.Add("       XLXSBJDMX_CLCBJCL,XLXSBJDMX_CLCBJCLSDBZ,");
            tTSQL.Add("       XLXSBJDMX_TZQCPBJ,XLXSBJDMX_TZCPBJ,XLXSBJDMX_CPBJ,XLXSBJDMX_YXJG,");
            tTSQL.Add("       XLXSBJDMX_TZQZDXJ,XLXSBJDMX_TZZDXJ,XLXSBJDMX_ZDXJ,XLXSBJDMX_ZDXJJCL,XLXSBJDMX_ZDXJBJDID,");
            tTSQL.Add("       XLXSBJDMX_TZQBJJE,XLXSBJDMX_TZBJJE,XLXSBJDMX_BJJE,XLXSBJDMX_CJ,");
            tTSQL.Add("       XLXSBJDMX_BJSDBZ,XLXSBJDMX_BJTJCZ,XLXSBJDMX_WGCPBZ,XLXSBJDMX_JGFBZ,XLXSBJDMX_DZSC,");
            tTSQL.Add("       XLXSBJDMX_XDXLXHID,XLXSBJDMX_XDXLBZID,XLXSBJDMX_GYKH,");
            tTSQL.Add("       XLXSBJDMX_CPMLMC,XLXSBJDMX_ZHCPMLMC,XLXSBJDMX_BZ,");
            tTSQL.Add("       XLXSBJDMX_WHR,XLXSBJDMX_WHRID,XLXSBJDMX_WHSJ");
            // The quotation factors BJ01..BJ20 of the line (XLXSBJDYZZ0_YZZ01..20), 0 when none.
            for (int i = 1; i <= 20; i++)
            {
                string n = i.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                tTSQL.Add(string.Format("      ,isnull(XLXSBJDYZZ0_YZZ{0},0) as TZYZ_BJ{0}", n));
            }
            foreach (string n in SalesAmountFactors())
                tTSQL.Add(string.Format("      ,round(isnull(XLXSBJDYZZ0_YZZ{0},0)*isnull(XLXSBJDMX_BJSL,0),2) as TZYZJE_BJ{0}", n));
            tTSQL.Add("  from XLXSBJDMX");
            tTSQL.Add("  left join XLBZ on XLBZ_XLBZID=XLXSBJDMX_XLBZID");
            tTSQL.Add("  left join XLYSB on XLYSB_XLYSID=XLXSBJDMX_XLYSID");
            tTSQL.Add("  left join XLXSBJDYZZ0 on XLXSBJDYZZ0_BJDID=XLXSBJDMX_BJDID and XLXSBJDYZZ0_XH=XLXSBJDMX_XH");
            tTSQL.Add(" where XLXSBJDMX.XLXSBJDMX_BJDID=:pBJDID");
            tTSQL.ParamByName("pBJDID").Value = (BJDID ?? "").Trim();

            AddFilter(tTSQL, "cast(XLXSBJDMX_XSSX as varchar(20))", "pXSSX", sXSSXFilter);
            AddFilter(tTSQL, "XLXSBJDMX_XLXHID", "pXLXHID", sXLXHIDFilter);
            AddFilter(tTSQL, "XLXSBJDMX_XLGGID", "pXLGGID", sXLGGIDFilter);
            AddFilter(tTSQL, "rtrim(XLXSBJDMX_XLBZID)||'|'||isnull(rtrim(XLBZ_XLBZLXMC),'')", "pXLBZID", sXLBZIDFilter);
            AddFilter(tTSQL, "XLXSBJDMX_DYDJID", "pDYDJID", sDYDJIDFilter);
            AddFilter(tTSQL, "rtrim(XLXSBJDMX_XLYSID)||'|'||isnull(rtrim(XLYSB_XLYSMC),'')", "pXLYSID", sXLYSIDFilter);
            AddFilter(tTSQL, "replace(XLXSBJDMX_BJCP,'*','×')", "pBJCP", (sBJCPFilter ?? "").Replace('*', '×'));
            AddFilter(tTSQL, "XLXSBJDMX_CPMLMC", "pCPMLMC", sCPMLFilter);
            AddFilter(tTSQL, "XLXSBJDMX_ZHCPMLMC", "pZHCPMLMC", sZHCPMLFilter);
            AddFilter(tTSQL, "cast(XLXSBJDMX_JGBBJ as varchar(40))", "pJGBBJ", sJGBBJFilter);
            AddFilter(tTSQL, "cast(XLXSBJDMX_ZDXJJCL as varchar(40))", "pZDXJJCL", sZDXJJCLFilter);
            AddFilter(tTSQL, "XLXSBJDMX_BZ", "pBZ", sBZFilter);

            if (!(sBZBJDIDFilter ?? "").Trim().Equals(""))
            {
                tTSQL.Add("   and exists(select 1 from XLXSBJDMX BZMX where BZMX.XLXSBJDMX_BJDID=:pBZBJDID");
                tTSQL.Add("                 and BZMX.XLXSBJDMX_XLXHID=XLXSBJDMX.XLXSBJDMX_XLXHID and BZMX.XLXSBJDMX_XLGGID=XLXSBJDMX.XLXSBJDMX_XLGGID");
                if ((sCPCFXLBZ ?? "").Trim().Equals("Y"))
                    tTSQL.Add("                 and isnull(BZMX.XLXSBJDMX_XLBZID,' ')=isnull(XLXSBJDMX.XLXSBJDMX_XLBZID,' ')");
                tTSQL.Add("              )");
                tTSQL.ParamByName("pBZBJDID").Value = sBZBJDIDFilter.Trim();
            }

            tTSQL.Add(" order by XLXSBJDMX_XSSX,XLXSBJDMX_XH");
            return tTSQL;
        }

        private static void AddFilter(QueryBuilder sql, string expression, string param, string value)
        {
            string text = (value ?? "").Trim();
            if (text.Equals("")) return;
            sql.Add("   and " + expression + " like :" + param);
            sql.ParamByName(param).Value = "%" + text + "%";
        }

        /// <summary>The two-digit numbers of the factors BJ01..BJ20 named in sXSYZJEFilter.</summary>
        private List<string> SalesAmountFactors()
        {
            List<string> result = new List<string>();
            foreach (string item in (sXSYZJEFilter ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string id = item.Split('|')[0].Trim();
                if (!FactorId.IsMatch(id)) continue;
                string n = id.Substring(2);
                if (!result.Contains(n)) result.Add(n);
            }
            return result;
        }
    }

}
