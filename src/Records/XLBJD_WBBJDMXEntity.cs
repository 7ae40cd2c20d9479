/*
 * Builds the select for the detail lines of one foreign quotation, using the public fields as
 * filter settings that are read when SetQuerySql runs. The select list, joins and where clause are
 * appended in that order to the base QueryBuilder. IsJGEJGB(sJGBID) picks XLXSCLQD or XLXSJGBMX as
 * the price source, a factor list for sTargetBJDID adds the XLWBBJDMXYZZ join, and
 * ContentColumnCode adds the XLWBBJDNR join. These choices appear in both the select-list and join
 * sections, which must stay in step. Computed Y/N columns flag lines missing from the price or
 * reference tables, and NonComplianceQueryType narrows the rows to such lines.
 */
using System;
using BraraRia.N_MODEL.Page;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Common;
using BraraRia.N_MISPRO.Utility;

namespace BraraRia.Records
{
	/// <summary>
	/// 表名：XLWBBJDMX
	/// </summary>
	[EntityType(Db = "DBERP", Table = "XLWBBJDMX", IsWf = false, IsWhr = false, WhrPrefix = "", IsAttach = false, DocGrpId = "", DocFjs = "")]
	public class XLBJD_WBBJDMXEntity : EntityObject
    {
        /// <summary>
        /// If this is empty, the where clause adds 1 &lt;&gt; 1 and no rows come back; it is bound
        /// together with sBJDID.
        /// </summary>
        public string ForeignQuotationId = "";
        /// <summary>
        /// Defaults to a single space rather than empty, and is bound as the quotation id only when
        /// ForeignQuotationId is set.
        /// </summary>
        public string sBJDID = " ";
        /// <summary>
        /// Used only to decide whether the twenty factor columns and their join are read.
        /// </summary>
        public string sTargetBJDID = "";
        /// <summary>
        /// Chooses the price source through IsJGEJGB; otherwise it is bound as :pJGBID when
        /// PriceGroupIds is empty.
        /// </summary>
        public string sJGBID = "";
        /// <summary>
        /// When set, a line counts as unpriced in CLQWSC and in the type 5 filter only if this
        /// price table also lacks its entry.
        /// </summary>
        public string sJGFID = "";
        /// <summary>
        /// Id list given to GetWhereEqual; when non-empty it replaces sJGBID in the price join and
        /// in the type 5 filter.
        /// </summary>
        public string PriceGroupIds = "";
        /// <summary>
        /// ModelId, CategoryId and VoltageLevelId each filter by exact id, or, when set to the
        /// marker literal tested below, match lines whose id is null or blank.
        /// </summary>
        public string ModelId = "";
        public string CategoryId = "";
        public string VoltageLevelId = "";
        public string sXLYSID = "";
        public string UnitOfMeasure = "";
        public string SalesFlag = "";
        public string PurchasedFlag = "";
        /// <summary>
        /// Contains-match on XLWBBJDMX_BJCP, with * treated as × on both sides.
        /// </summary>
        public string QuoteProductName = "";
        /// <summary>
        /// 综合产品目录
        /// </summary>
        public string CompositeProductCategory = "";
        /// <summary>
        /// The values 1 to 5 each add a not-exists filter; any other non-empty value adds no
        /// filter.
        /// </summary>
        public string NonComplianceQueryType = "";
        /// <summary>
        /// Padded to two digits to select one numbered content column, e.g. 3 selects
        /// XLWBBJDNR_LMNR03.
        /// </summary>
        public string ContentColumnCode = "";

        public override QueryBuilder SetQuerySql()
        {
            // Text is appended to the base builder, and ParamByName values bind to the :names used
            // in that text.
            QueryBuilder tTSQL = base.SetQuerySql();
            tTSQL.Add("   select XLWBBJDMX_DRHH,XLWBBJDMX_BJCP, XLWBBJDMX_WLID, XLWBBJDMX_XLXHID,XLWBBJDMX_XLGGID,  ");
            if (!ContentColumnCode.Equals(""))
            {
                // The fixed alias keeps the result column name the same, whichever numbered column
                // is chosen.
                tTSQL.Add(string.Format("  XLWBBJDNR_LMNR{0} as XLWBBJDNR_LMNR, ", ContentColumnCode.PadLeft(2, '0')));
            }
            // Category and colour come back as right-trimmed id|name pairs, e.g. id A with name B
            // gives A|B.
            tTSQL.Add("   RTRIM(XLWBBJDMX_XLBZID)||'|'||RTRIM(XLBZ_XLBZLXMC) AS XLWBBJDMX_XLBZID,XLWBBJDMX_DYDJID,RTRIM(XLWBBJDMX_XLYSID)||'|'||RTRIM(XLYSB_XLYSMC) AS XLWBBJDMX_XLYSID,  XLWBBJDMX_JLDW,XLWBBJDMX_BJSL,XLWBBJDMX_CPBJ,XLWBBJDMX_YXJG,XLWBBJDMX_YSCP,XLWBBJDMX_KHWLID,XLWBBJDMX_YZ, ");
            tTSQL.Add(" XLWBBJDMX_FBH,XLWBBJDMX_CPBJXJ,XLWBBJDMX_BJJEXJ,XLWBBJDMX_WGCPBZ,XLWBBJDMX_JMBGS,XLWBBJDMX_LSJGBBJ,XLWBBJDMX_BZ,XLWBBJDMX_XDBZ, ");

            // Opens the CLQWSC case. For JGEJGB it is Y when the XLXSCLQD row is missing or its
            // WPID is not ZZZZ; otherwise it is Y when no XLXSJGBMX row joined.
            if (XLBJDUtils.IsJGEJGB(sJGBID))
            {
                tTSQL.Add("  case when ( isnull(XLXSCLQD_WPID,' ') <> 'ZZZZ' ");
            }
            else
            {
                tTSQL.Add("   case when ( isnull(XLXSJGBMX_JGBID,' ') = ' '  ");
            }

            if (!sJGFID.Equals(""))
            {
                // Adds a further condition: Y also requires that the sJGFID table has no row for
                // the same model, spec, category and voltage.
                tTSQL.Add("  and not exists (select 1 from XLXSJGBMX JGBMX WHERE JGBMX.XLXSJGBMX_JGBID = :pJGFID  and JGBMX.XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and JGBMX.XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID ");
                tTSQL.Add("   and JGBMX.XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and JGBMX.XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' '))");
                tTSQL.ParamByName("pJGFID").Value = sJGFID;
            }

            // Closes the case condition that was opened above and extended by the optional sJGFID
            // clause.
            tTSQL.Add("   ) then 'Y' else 'N' end as CLQWSC,");

            // XHBHG, GGBHG and DYDJBHG are Y only when the line has an id and the joined reference
            // row is missing. A blank id gives N; e.g. a set model id with no XLXHB row gives Y.
            tTSQL.Add("   case when isnull(XLWBBJDMX_XLXHID,' ') = ' ' then 'N' when isnull(XLXHB_XLXHID,' ') = ' ' then 'Y' else 'N' end as XHBHG,");
            tTSQL.Add("   case when isnull(XLWBBJDMX_XLGGID,' ') = ' ' then 'N' when isnull(XLGGB_XLGGID,' ') = ' ' then 'Y' else 'N' end as GGBHG,");
            tTSQL.Add("   case when isnull(XLWBBJDMX_DYDJID,' ') = ' ' then 'N' when isnull(XLDYDJB_DYDJID,' ') = ' ' then 'Y' else 'N' end as DYDJBHG ");
            tTSQL.Add("  ,isnull(XLWBBJDMX_ZHCPMLMC,' ') as XLWBBJDMX_ZHCPMLMC,isnull(XLWBBJDMX_CPMLMC,' ') as XLWBBJDMX_CPMLMC,XLWBBJDMX_PWQDID,XLWBBJDMX_PWQDWLMC,XLWBBJDMX_PWQDMS,XLWBBJDMX_GWWLBM ");

            // With a factor list, the twenty real factor columns are read. Otherwise twenty zero
            // columns with the same names keep the result shape unchanged.
            if (XLWBBJDUtils.GetWBBJDDRYZList(sTargetBJDID).Length > 0)
            {
                tTSQL.Add("  ,XLWBBJDMXYZZ_YZZ01,XLWBBJDMXYZZ_YZZ02,XLWBBJDMXYZZ_YZZ03,XLWBBJDMXYZZ_YZZ04,XLWBBJDMXYZZ_YZZ05 ");
                tTSQL.Add("  ,XLWBBJDMXYZZ_YZZ06,XLWBBJDMXYZZ_YZZ07,XLWBBJDMXYZZ_YZZ08,XLWBBJDMXYZZ_YZZ09,XLWBBJDMXYZZ_YZZ10 ");
                tTSQL.Add("  ,XLWBBJDMXYZZ_YZZ11,XLWBBJDMXYZZ_YZZ12,XLWBBJDMXYZZ_YZZ13,XLWBBJDMXYZZ_YZZ14,XLWBBJDMXYZZ_YZZ15 ");
                tTSQL.Add("  ,XLWBBJDMXYZZ_YZZ16,XLWBBJDMXYZZ_YZZ17,XLWBBJDMXYZZ_YZZ18,XLWBBJDMXYZZ_YZZ19,XLWBBJDMXYZZ_YZZ20 ");
            }
            else
            {
                // e.g. i = 7 appends ,0.0 as XLWBBJDMXYZZ_YZZ07.
                for (int i = 1; i <= 20; i++) tTSQL.Add(string.Format(" ,0.0 as XLWBBJDMXYZZ_YZZ{0}", i.ToString().PadLeft(2, '0')));
            }

            tTSQL.Add("   from XLWBBJDMX ");
            if (XLBJDUtils.IsJGEJGB(sJGBID))
            {
                // Joined only in the branch whose CLQWSC case reads XLXSCLQD_WPID; a null category
                // or voltage is compared as a single space.
                tTSQL.Add("   left join XLXSCLQD on XLXSCLQD_XLXHID=XLWBBJDMX_XLXHID and XLXSCLQD_XLGGID=XLWBBJDMX_XLGGID and XLXSCLQD_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSCLQD_DYDJID=isnull(XLWBBJDMX_DYDJID,' ') ");
            }
            tTSQL.Add("   left join XLXHB on XLXHB_XLXHID=XLWBBJDMX_XLXHID ");
            tTSQL.Add("   left join XLXSBJXLGGTHB XLXSBJXLGGTHB_GG on XLXSBJXLGGTHB_GG.XLXSBJXLGGTHB_XLGGID = XLWBBJDMX_XLGGID ");
            // The spec is found only through its replacement id in XLXSBJXLGGTHB, and it must
            // match the model's XLGGJDGZ value, or 0 when the model has none. Without a
            // replacement row XLGGB stays unmatched, so GGBHG is Y.
            tTSQL.Add("   left join XLGGB on XLGGB_XLGGID=isnull(XLXSBJXLGGTHB_GG.XLXSBJXLGGTHB_XLGGIDCH,' ') and XLGGB_XLGGJDGZ = isnull(XLXHB_XLGGJDGZ,'0') ");
            tTSQL.Add("   left join XLBZ on XLBZ_XLBZID=XLWBBJDMX_XLBZID ");
            tTSQL.Add("   left join XLDYDJB on XLDYDJB_DYDJID=XLWBBJDMX_DYDJID ");
            tTSQL.Add("   left join XLYSB on XLYSB_XLYSID=XLWBBJDMX_XLYSID ");
            // Both forms of the price join share the category and voltage conditions appended
            // after the if/else.
            if (!XLBJDUtils.IsJGEJGB(sJGBID))
            {
                if (PriceGroupIds.Equals(""))
                {
                    tTSQL.Add("   left join XLXSJGBMX on XLXSJGBMX_JGBID = :pJGBID  and XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID ");
                    tTSQL.ParamByName("pJGBID").Value = sJGBID;
                }
                else
                {
                    // When PriceGroupIds is set, it takes the place of the single sJGBID
                    // parameter; only the first of its tables that prices the line is joined, so
                    // the line is listed once.
                    tTSQL.Add("   left join XLXSJGBMX on XLXSJGBMX_JGBID = (select min(JGBMX.XLXSJGBMX_JGBID) from XLXSJGBMX JGBMX where " + CMISproDataBase.GetWhereEqual("JGBMX.XLXSJGBMX_JGBID", PriceGroupIds)
                        + " and JGBMX.XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and JGBMX.XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID and JGBMX.XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and JGBMX.XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' '))"
                        + " and XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID ");
                }
                tTSQL.Add("   and XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' ') ");
            }
            if (!ContentColumnCode.Equals(""))
            {
                // The content row is matched on quotation, foreign quotation and import line
                // number, the same keys used by the factor join.
                tTSQL.Add("  left join XLWBBJDNR on XLWBBJDNR_BJDID = XLWBBJDMX_BJDID and XLWBBJDNR_WBBJDID = XLWBBJDMX_WBBJDID and XLWBBJDNR_DRHH = XLWBBJDMX_DRHH ");
            }
            if (XLWBBJDUtils.GetWBBJDDRYZList(sTargetBJDID).Length > 0)
            {
                // Must stay paired with the factor select columns above, which name this table's
                // columns.
                tTSQL.Add("  left join XLWBBJDMXYZZ on XLWBBJDMXYZZ_WBBJDID=XLWBBJDMX_WBBJDID ");
                tTSQL.Add("    and XLWBBJDMXYZZ_DRHH=XLWBBJDMX_DRHH and XLWBBJDMXYZZ_BJDID=XLWBBJDMX_BJDID ");
            }
            // The always-true clause lets every later condition begin with and.
            tTSQL.Add("   where 1 = 1 ");
            if (!ForeignQuotationId.Equals(""))
            {
                tTSQL.Add("   and XLWBBJDMX_WBBJDID =:XLWBBJDMX_WBBJDID and XLWBBJDMX_BJDID=:XLWBBJDMX_BJDID ");
                tTSQL.ParamByName("XLWBBJDMX_WBBJDID").Value = ForeignQuotationId;
                tTSQL.ParamByName("XLWBBJDMX_BJDID").Value = sBJDID;
            }
            else
            {
                // Without a foreign quotation id the query returns no rows instead of every line.
                tTSQL.Add("  and  1 <> 1 ");
            }
            if (!string.IsNullOrEmpty(ModelId))
            {
                // The marker literal selects blank ids; isnull turns null into a space, so null
                // and blank ids both match.
                if (ModelId.Equals("空"))
                {
                    tTSQL.Add("  and isnull(XLWBBJDMX_XLXHID,' ') = ' ' ");
                }
                else
                {
                    tTSQL.Add("  and XLWBBJDMX_XLXHID = :XLWBBJDMX_XLXHID");
                    tTSQL.ParamByName("XLWBBJDMX_XLXHID").Value = ModelId;
                }
            }
            if (!string.IsNullOrEmpty(CategoryId))
            {
                if (CategoryId.Equals("空"))
                {
                    tTSQL.Add("  and isnull(XLWBBJDMX_XLBZID,' ') = ' ' ");
                }
                else
                {
                    tTSQL.Add("  and XLWBBJDMX_XLBZID = :XLWBBJDMX_XLBZID");
                    tTSQL.ParamByName("XLWBBJDMX_XLBZID").Value = CategoryId;
                }
            }
            if (!string.IsNullOrEmpty(VoltageLevelId))
            {
                if (VoltageLevelId.Equals("空"))
                {
                    tTSQL.Add("  and isnull(XLWBBJDMX_DYDJID,' ') = ' ' ");
                }
                else
                {
                    tTSQL.Add("  and XLWBBJDMX_DYDJID = :XLWBBJDMX_DYDJID");
                    tTSQL.ParamByName("XLWBBJDMX_DYDJID").Value = VoltageLevelId;
                }
            }
            if (!string.IsNullOrEmpty(sXLYSID))
            {
                tTSQL.Add("  and XLWBBJDMX_XLYSID = :XLWBBJDMX_XLYSID");
                tTSQL.ParamByName("XLWBBJDMX_XLYSID").Value = sXLYSID;
            }
            if (!string.IsNullOrEmpty(UnitOfMeasure))
            {
                tTSQL.Add("  and XLWBBJDMX_JLDW = :XLWBBJDMX_JLDW");
                tTSQL.ParamByName("XLWBBJDMX_JLDW").Value = UnitOfMeasure;
            }
            if (!string.IsNullOrEmpty(SalesFlag))
            {
                tTSQL.Add("  and XLWBBJDMX_XDBZ = :XLWBBJDMX_XDBZ");
                tTSQL.ParamByName("XLWBBJDMX_XDBZ").Value = SalesFlag;
            }
            if (!string.IsNullOrEmpty(PurchasedFlag))
            {
                tTSQL.Add("  and XLWBBJDMX_WGCPBZ = :XLWBBJDMX_WGCPBZ");
                tTSQL.ParamByName("XLWBBJDMX_WGCPBZ").Value = PurchasedFlag;
            }
            //**产品说明
            if (!string.IsNullOrEmpty(QuoteProductName))
            {
                // Stored and searched text both map * to ×, so a search for 3*4 finds stored 3×4
                // or 3*4.
                tTSQL.Add("  and replace(XLWBBJDMX_BJCP,'*','×') like :XLWBBJDMX_BJCP");
                tTSQL.ParamByName("XLWBBJDMX_BJCP").Value = "%" + QuoteProductName.Replace('*', '×') + "%";
            }
            //**综合产品目录
            if (!string.IsNullOrEmpty(CompositeProductCategory) && XLBJDUtils.GetXLXSBJPZXX(100860000).XLXSBJPZ_XSCPML == "Z")
            {
                // Applied only when the setting read by GetXLXSBJPZXX(100860000) has
                // XLXSBJPZ_XSCPML equal to Z; otherwise this field is ignored.
                tTSQL.Add("  and XLWBBJDMX_ZHCPMLMC like :ZHCPML ");
                tTSQL.ParamByName("ZHCPML").Value = "%" + this.CompositeProductCategory + "%";
            }
            if (!string.IsNullOrEmpty(NonComplianceQueryType))
            {
                // Type 1 keeps lines whose model id is not in XLXHB, and lines with a null id also
                // pass.
                if (NonComplianceQueryType.Equals("1"))
                {
                    tTSQL.Add(" and not exists (select 1 from XLXHB WHERE XLXHB_XLXHID = XLWBBJDMX_XLXHID) ");
                }
                else if (NonComplianceQueryType.Equals("2"))
                {
                    // Type 2 keeps lines with no replacement row that points at an existing XLGGB
                    // spec; unlike GGBHG, it does not check the model's XLGGJDGZ.
                    tTSQL.Add(" and not exists (select XLXSBJXLGGTHB_BHG2.XLXSBJXLGGTHB_XLGGID from XLXSBJXLGGTHB XLXSBJXLGGTHB_BHG2 ");
                    tTSQL.Add("   left join XLGGB on XLGGB_XLGGID = XLXSBJXLGGTHB_BHG2.XLXSBJXLGGTHB_XLGGIDCH ");
                    tTSQL.Add("   where XLXSBJXLGGTHB_BHG2.XLXSBJXLGGTHB_XLGGID = XLWBBJDMX_XLGGID ");
                    tTSQL.Add("     and isnull(XLGGB.XLGGB_XLGGID,' ')<>' ') ");
                }
                else if (NonComplianceQueryType.Equals("3"))
                {
                    // Type 3 compares a null voltage as a space, so such a line is kept unless
                    // XLDYDJB has a space id.
                    tTSQL.Add(" and not exists (select 1 from XLDYDJB WHERE XLDYDJB_DYDJID = isnull(XLWBBJDMX_DYDJID,' ')) ");
                }
                else if (NonComplianceQueryType.Equals("4"))
                {
                    // Type 4 keeps a line that fails any of the type 1, 2 or 3 checks.
                    tTSQL.Add(" and ( not exists (select 1 from XLXHB WHERE XLXHB_XLXHID = XLWBBJDMX_XLXHID) ");
                    tTSQL.Add(" or not exists (select XLXSBJXLGGTHB_BHG4.XLXSBJXLGGTHB_XLGGID from XLXSBJXLGGTHB XLXSBJXLGGTHB_BHG4 ");
                    tTSQL.Add("   left join XLGGB on XLGGB_XLGGID = XLXSBJXLGGTHB_BHG4.XLXSBJXLGGTHB_XLGGIDCH ");
                    tTSQL.Add("   where XLXSBJXLGGTHB_BHG4.XLXSBJXLGGTHB_XLGGID = XLWBBJDMX_XLGGID ");
                    tTSQL.Add("     and isnull(XLGGB.XLGGB_XLGGID,' ')<>' ') ");
                    tTSQL.Add(" or not exists (select 1 from XLDYDJB WHERE XLDYDJB_DYDJID = isnull(XLWBBJDMX_DYDJID,' ')) ) ");
                }
                else if (NonComplianceQueryType.Equals("5"))
                {
                    // Type 5 keeps unpriced lines. For JGEJGB that means no XLXSCLQD row with WPID
                    // ZZZZ; otherwise no XLXSJGBMX row in sJGBID or in any PriceGroupIds table.
                    if (XLBJDUtils.IsJGEJGB(sJGBID))
                        tTSQL.Add(" and not exists (select 1 from XLXSCLQD WHERE XLXSCLQD_WPID='ZZZZ' and XLXSCLQD_XLXHID=XLWBBJDMX_XLXHID and XLXSCLQD_XLGGID = XLWBBJDMX_XLGGID and XLXSCLQD_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSCLQD_DYDJID=isnull(XLWBBJDMX_DYDJID,' ')) ");
                    else
                    {
                        if (PriceGroupIds.Equals(""))
                        {
                            tTSQL.Add(" and not exists (select 1 from XLXSJGBMX WHERE XLXSJGBMX_JGBID = :pJGBID5 and XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID and XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' ')) ");
                            tTSQL.ParamByName("pJGBID5").Value = sJGBID;
                        }
                        else
                        {
                            tTSQL.Add(" and not exists (select 1 from XLXSJGBMX WHERE " + CMISproDataBase.GetWhereEqual("XLXSJGBMX_JGBID", PriceGroupIds) + " and XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID and XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' ')) ");
                        }
                    }
                    // When sJGFID is set, the line must also be missing from that table, which is
                    // the same rule CLQWSC applies.
                    if (!sJGFID.Equals(""))
                    {
                        tTSQL.Add(" and not exists (select 1 from XLXSJGBMX WHERE XLXSJGBMX_JGBID = :pJGFID5 and XLXSJGBMX_XLXHID=XLWBBJDMX_XLXHID and XLXSJGBMX_XLGGID = XLWBBJDMX_XLGGID and XLXSJGBMX_XLBZID=isnull(XLWBBJDMX_XLBZID,' ') and XLXSJGBMX_DYDJID=isnull(XLWBBJDMX_DYDJID,' ')) ");
                        tTSQL.ParamByName("pJGFID5").Value = sJGFID;
                    }
                }
            }

            // Lines come back in import line order.
            tTSQL.Add("order by XLWBBJDMX_DRHH ");
            return tTSQL;
        }
    }
}
