/*
 * Matches detail rows of table XLWBBJDMX (filtered by the WBBJDID from the text box and a BJDID)
 * to local model, spec, voltage and standard codes, by running SQL through QueryBuilder against
 * the DBERP database. SelectMatchForXLXHIDAndXLGGID maps external model/spec/voltage through table
 * XLWBBJDXHGGDZB in four MERGE passes, from most to least specific. SelectMatchForXLBZIDAndDYDJID
 * writes the DRHH list from QueryGrid_Checked into V_XLWBBJDMX under a new batch ID, and may call
 * MatchForXLBZIDAndDYDJID, which filters on that batch. It then may update CPMLMC, deletes the
 * batch and refreshes the grid. Both matchers store temporary marker values in XLWBBJDMX_WHR/WHRID
 * between statements, so their statements must run in the written order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using BraraRia.N_MISPRO.Web;
using BraraRia.N_MISPROAPP.Session;
using BraraRia.N_MODEL.Page;
using BraraRia.N_WORKFLOW;
using BraraRia.N_WORKFLOW.Node;
using BraraRia.N_TABLE.Entity;
using BraraRia.N_MISPROAPP.Utility;
using MisproUtils = BraraRia.N_MISPRO.Utility.MISproUtils;

namespace BraraRia.Records
{
    /// <summary>
    /// 配件明细
    /// </summary>
    public partial class MatchListPage : OperationBase
    {
        /// <summary>
        /// 根据外部型号、规格对照表匹配本地型号、规格、电压等级
        /// </summary>
        private void SelectMatchForXLXHIDAndXLGGID()
        {
            // The text box supplies the WBBJDID that every statement in this method filters on.
            sWBBJDID = txtWBBJDID.Text.Trim();
            sXLBJDID = XLBJDUtils.FetEmptyStr(PageParam.GetRTrimString("SELBJDID"));
            TDatabase db = TContextDatabases.GetDatabase("DBERP");

            QueryBuilder tsql = new QueryBuilder(db);
            try
            {
                tsql.Clear();

                // Pass 1 of 4 uses mapping rows whose external model, spec and voltage are all
                // set, and matches detail rows on all three.
                tsql.Add("merge into XLWBBJDMX tar  ");
                tsql.Add("   using (  ");
                tsql.Add("           select XLWBBJDXHGGDZB_WBXLXHID as WBXLXHID,XLWBBJDXHGGDZB_WBXLGGID as WBXLGGID,XLWBBJDXHGGDZB_WBDYDJID as WBDYDJID, ");
                tsql.Add("               XLWBBJDXHGGDZB_XLXHID as XLXHID, XLWBBJDXHGGDZB_XLGGID as XLGGID,XLWBBJDXHGGDZB_DYDJID as DYDJID, ");
                tsql.Add("               XLWBBJDMX_WBBJDID as WBBJDID, XLWBBJDMX_DRHH as DRHH");
                tsql.Add("           from XLWBBJDXHGGDZB");
                // The WHERE below tests detail columns, so mapping rows with no matching detail
                // row are dropped and this left join acts as an inner join.
                tsql.Add("               left join XLWBBJDMX on XLWBBJDMX_XLXHID = XLWBBJDXHGGDZB_WBXLXHID and XLWBBJDXHGGDZB_WBXLGGID=XLWBBJDMX_XLGGID and XLWBBJDXHGGDZB_WBDYDJID=XLWBBJDMX_DYDJID");
                tsql.Add("               where 1=1   ");
                tsql.Add("               and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID  ");
                // These tables store an unset key as a single space, so <>' ' means "filled in".
                // Passes 2 to 4 pick the other blank patterns of spec and voltage.
                tsql.Add("               and XLWBBJDXHGGDZB_WBXLXHID<>' ' and XLWBBJDXHGGDZB_WBXLGGID<>' ' and XLWBBJDXHGGDZB_WBDYDJID<>' '  ");
                tsql.Add("       ) sor  ");
                tsql.Add("   on(   ");
                // Target rows are matched by document and import line number DRHH. If the mapping
                // yields two source rows for one DRHH, the MERGE fails and control goes to the
                // catch below.
                tsql.Add("           tar.XLWBBJDMX_WBBJDID = sor.WBBJDID  ");
                tsql.Add("       and tar.XLWBBJDMX_DRHH = sor.DRHH  ");
                tsql.Add("       and tar.XLWBBJDMX_WBBJDID=:pWBBJDID and tar.XLWBBJDMX_BJDID=:pBJDID  ");
                tsql.Add("       )   ");
                tsql.Add("   when matched then update set   ");
                // WHR='XHGGDY' is a temporary marker. Later passes skip rows that carry it, so a
                // more specific match is never overwritten by a looser one.
                tsql.Add("   tar.XLWBBJDMX_XLXHID =sor.XLXHID, tar.XLWBBJDMX_XLGGID=isnull(sor.XLGGID,' '), tar.XLWBBJDMX_DYDJID=isnull(sor.DYDJID,' '),tar.XLWBBJDMX_WHR='XHGGDY' ");
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                db.ExecSQL(tsql);

                //--外部序号、规格 转为本地序号、规格、电压等级

                tsql.Clear();

                // Pass 2 handles mapping rows with external model and spec set but no external
                // voltage. It joins on model and spec only.
                tsql.Add("merge into XLWBBJDMX tar  ");
                tsql.Add("   using (  ");
                tsql.Add("           select XLWBBJDXHGGDZB_WBXLXHID as WBXLXHID,XLWBBJDXHGGDZB_WBXLGGID as WBXLGGID,XLWBBJDXHGGDZB_WBDYDJID as WBDYDJID, ");
                // A blank local spec or voltage in the mapping keeps the detail row's current
                // value. Example: external spec 'G1' mapped to local spec ' ' leaves XLGGID as
                // 'G1', because the join made the detail spec equal the external spec.
                tsql.Add("               XLWBBJDXHGGDZB_XLXHID as XLXHID, CASE WHEN isnull(XLWBBJDXHGGDZB_XLGGID,' ')=' ' then XLWBBJDMX_XLGGID else XLWBBJDXHGGDZB_XLGGID end as XLGGID,");
                tsql.Add("               CASE WHEN isnull(XLWBBJDXHGGDZB_DYDJID,' ')=' ' THEN XLWBBJDMX_DYDJID ELSE XLWBBJDXHGGDZB_DYDJID END as DYDJID, ");
                tsql.Add("               XLWBBJDMX_WBBJDID as WBBJDID, XLWBBJDMX_DRHH as DRHH");
                tsql.Add("           from XLWBBJDXHGGDZB");
                tsql.Add("               left join XLWBBJDMX on XLWBBJDMX_XLXHID = XLWBBJDXHGGDZB_WBXLXHID and XLWBBJDXHGGDZB_WBXLGGID=XLWBBJDMX_XLGGID");
                tsql.Add("               where 1=1   ");
                tsql.Add("               and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ");
                tsql.Add("               and XLWBBJDXHGGDZB_WBXLXHID<>' ' and XLWBBJDXHGGDZB_WBXLGGID<>' ' and XLWBBJDXHGGDZB_WBDYDJID=' '  ");
                tsql.Add("       ) sor  ");
                tsql.Add("   on(   ");
                tsql.Add("           tar.XLWBBJDMX_WBBJDID = sor.WBBJDID  ");
                tsql.Add("       and tar.XLWBBJDMX_DRHH = sor.DRHH  ");
                tsql.Add("       and tar.XLWBBJDMX_WBBJDID=:pWBBJDID and tar.XLWBBJDMX_BJDID=:pBJDID   ");
                // Skips rows matched in pass 1.
                tsql.Add("   AND tar.XLWBBJDMX_WHR <> 'XHGGDY' ");
                tsql.Add("       )   ");
                tsql.Add("   when matched then update set   ");
                // This pass marks its rows in WHRID, not WHR, so pass 3 has to test both columns.
                tsql.Add("   tar.XLWBBJDMX_XLXHID =sor.XLXHID, tar.XLWBBJDMX_XLGGID=isnull(sor.XLGGID,' '), tar.XLWBBJDMX_DYDJID=isnull(sor.DYDJID,' '),tar.XLWBBJDMX_WHRID='XHGGDY' ");
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                db.ExecSQL(tsql);


                tsql.Clear();

                // Pass 3 handles mapping rows with model and voltage set but a blank external
                // spec. It joins on model and voltage.
                tsql.Add("merge into XLWBBJDMX tar  ");
                tsql.Add("   using (  ");
                tsql.Add("           select XLWBBJDXHGGDZB_WBXLXHID as WBXLXHID,XLWBBJDXHGGDZB_WBXLGGID as WBXLGGID,XLWBBJDXHGGDZB_WBDYDJID as WBDYDJID, ");
                tsql.Add("               XLWBBJDXHGGDZB_XLXHID as XLXHID, CASE WHEN isnull(XLWBBJDXHGGDZB_XLGGID,' ')=' ' then XLWBBJDMX_XLGGID else XLWBBJDXHGGDZB_XLGGID end as XLGGID,");
                tsql.Add("               CASE WHEN isnull(XLWBBJDXHGGDZB_DYDJID,' ')=' ' THEN XLWBBJDMX_DYDJID ELSE XLWBBJDXHGGDZB_DYDJID END as DYDJID, ");
                tsql.Add("               XLWBBJDMX_WBBJDID as WBBJDID, XLWBBJDMX_DRHH as DRHH");
                tsql.Add("           from XLWBBJDXHGGDZB");
                tsql.Add("               left join XLWBBJDMX on XLWBBJDMX_XLXHID = XLWBBJDXHGGDZB_WBXLXHID and XLWBBJDXHGGDZB_WBDYDJID=XLWBBJDMX_DYDJID");
                tsql.Add("               where 1=1   ");
                tsql.Add("               and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ");
                tsql.Add("               and XLWBBJDXHGGDZB_WBXLXHID<>' ' and XLWBBJDXHGGDZB_WBXLGGID=' ' and XLWBBJDXHGGDZB_WBDYDJID<>' '  ");
                tsql.Add("       ) sor  ");
                tsql.Add("   on(   ");
                tsql.Add("           tar.XLWBBJDMX_WBBJDID = sor.WBBJDID  ");
                tsql.Add("       and tar.XLWBBJDMX_DRHH = sor.DRHH  ");
                tsql.Add("       and tar.XLWBBJDMX_WBBJDID=:pWBBJDID and tar.XLWBBJDMX_BJDID=:pBJDID   ");
                // Rows already matched by pass 1 (WHR) or pass 2/3 (WHRID) are left alone.
                tsql.Add("   AND tar.XLWBBJDMX_WHR <> 'XHGGDY'  AND tar.XLWBBJDMX_WHRID <> 'XHGGDY' ");
                tsql.Add("       )   ");
                tsql.Add("   when matched then update set   ");
                tsql.Add("   tar.XLWBBJDMX_XLXHID =sor.XLXHID, tar.XLWBBJDMX_XLGGID=isnull(sor.XLGGID,' '), tar.XLWBBJDMX_DYDJID=isnull(sor.DYDJID,' '),tar.XLWBBJDMX_WHRID='XHGGDY' ");
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                db.ExecSQL(tsql);


                tsql.Clear();

                // Pass 4 is the loosest: the mapping gives only an external model, and the join is
                // on model alone.
                tsql.Add("merge into XLWBBJDMX tar  ");
                tsql.Add("   using (  ");
                tsql.Add("           select XLWBBJDXHGGDZB_WBXLXHID as WBXLXHID,XLWBBJDXHGGDZB_WBXLGGID as WBXLGGID,XLWBBJDXHGGDZB_WBDYDJID as WBDYDJID, ");
                tsql.Add("               XLWBBJDXHGGDZB_XLXHID as XLXHID, CASE WHEN isnull(XLWBBJDXHGGDZB_XLGGID,' ')=' ' then XLWBBJDMX_XLGGID else XLWBBJDXHGGDZB_XLGGID end as XLGGID,");
                tsql.Add("               CASE WHEN isnull(XLWBBJDXHGGDZB_DYDJID,' ')=' ' THEN XLWBBJDMX_DYDJID ELSE XLWBBJDXHGGDZB_DYDJID END as DYDJID, ");
                tsql.Add("               XLWBBJDMX_WBBJDID as WBBJDID, XLWBBJDMX_DRHH as DRHH");
                tsql.Add("           from XLWBBJDXHGGDZB");
                tsql.Add("               left join XLWBBJDMX on XLWBBJDMX_XLXHID = XLWBBJDXHGGDZB_WBXLXHID");
                tsql.Add("               where 1=1   ");
                tsql.Add("               and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ");
                tsql.Add("               and XLWBBJDXHGGDZB_WBXLXHID<>' ' and XLWBBJDXHGGDZB_WBXLGGID=' ' and XLWBBJDXHGGDZB_WBDYDJID=' '  ");
                tsql.Add("       ) sor  ");
                tsql.Add("   on(   ");
                tsql.Add("           tar.XLWBBJDMX_WBBJDID = sor.WBBJDID  ");
                tsql.Add("       and tar.XLWBBJDMX_DRHH = sor.DRHH  ");
                tsql.Add("       and tar.XLWBBJDMX_WBBJDID=:pWBBJDID and tar.XLWBBJDMX_BJDID=:pBJDID   ");
                tsql.Add("   AND tar.XLWBBJDMX_WHR <> 'XHGGDY'  AND tar.XLWBBJDMX_WHRID <> 'XHGGDY' ");
                tsql.Add("       )   ");
                tsql.Add("   when matched then update set   ");
                // As the last pass it sets no marker, because no later pass needs to skip these
                // rows.
                tsql.Add("   tar.XLWBBJDMX_XLXHID =sor.XLXHID, tar.XLWBBJDMX_XLGGID=isnull(sor.XLGGID,' '), tar.XLWBBJDMX_DYDJID=isnull(sor.DYDJID,' ') ");
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                db.ExecSQL(tsql);

                //最后还原为空
                tsql.Clear();
                // Replaces both temporary markers with the current user's name and ID. Every row
                // touched by passes 1 to 3 ends up stamped with the user, and no 'XHGGDY' value is
                // left behind.
                tsql.Add("UPDATE XLWBBJDMX SET XLWBBJDMX_WHR=:pWHR,XLWBBJDMX_WHRID=:pWHRID WHERE XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID AND (XLWBBJDMX_WHR='XHGGDY' or XLWBBJDMX_WHRID='XHGGDY') ");
                tsql.ParamByName("pWHR").Value = CurSession.UserName;
                tsql.ParamByName("pWHRID").Value = CurSession.UserId;
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                db.ExecSQL(tsql);

                // Runs once, after all four passes and the marker reset, so it sees the final
                // local model, spec and voltage.
                XLBJDUtils.SyncXLXSBJXLGGTHB_ByXLWBBJDMX_Batch(db, CurSession, sWBBJDID);
            }
            catch (Exception ex)
            {
                // The error text includes the full exception. The method returns without calling
                // the sync step.
                db.RollbackTrans();
                ShowMessage("匹配出现错误，请联系系统管理员。错误信息：" + ex);
                return;
            }
        }
        /// <summary>
        /// 根据标准编码、电压等级匹配
        /// </summary>
        /// <param name="bClearXLBZIDAndDYDJID">是否清空已匹配的标准编码、电压等级（即上次点击过匹配的数据）</param>
        /// <param name="sJGBID">指定的价格表是否是明细价格表，如果是，则取父表价格表进行匹配</param>
        private void SelectMatchForXLBZIDAndDYDJID(bool bClearXLBZIDAndDYDJID, string sJGBID)
        {


            // When XLBJDUtils.IsJGEJGB is false, sJGBID is replaced by the ID that GetJGCIDS
            // returns for "JGB" before any matching.
            if (!XLBJDUtils.IsJGEJGB(sJGBID))
            {
                sJGBID = GetJGCIDS(sJGBID, "JGB");
            }
            // QueryGrid_Checked fills sDRHHList as a comma-separated DRHH list. An empty list
            // means no rows are checked, and then the matchers act on the whole document.
            string sDRHHList = "";
            QueryGrid_Checked(ref sDRHHList);
            // The server-time stamp and the new ID together identify this call's batch in
            // V_XLWBBJDMX. Example: if the highest existing V_XLWBBJDMX_ID is 41, this batch uses
            // 42.
            DateTime TimeStamp = MISproUtils.GetServerTime();
            int VnewID = BraraRia.N_MISPRO.Utility.CMISproDataBase.GetMaxXH("DBERP", "V_XLWBBJDMX", "V_XLWBBJDMX_ID", "") + 1;
            InsertV_XLWBBJDMX(sDRHHList, VnewID, TimeStamp);

            // Matching runs unless option BJU028 for 100860043 is exactly "Y". The batch rows are
            // still inserted and deleted either way.
            if (GetOption(100860043, "BJU028") != "Y")
                MatchForXLBZIDAndDYDJID(bClearXLBZIDAndDYDJID, sJGBID, sDRHHList, VnewID);

            // Uses the 100860000 settings, which are separate from those the matcher reads for
            // 100860043. UpdateCPMLMC runs only when XLXSBJPZ_XSCPML is "Z".
            ParameterSettings pzxx = XLBJDUtils.GetXLXSBJPZXX(100860000);
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder tsql1 = new QueryBuilder(db);
            string xlspz = pzxx.XLXSBJPZ_XSCPML;
            if (xlspz == "Z")
            {
                XLWBBJDUtils.UpdateCPMLMC(db, tsql1, sWBBJDID, sXLBJDID, sDRHHList, VnewID);
            }
            // Removes this call's batch rows only after every statement that filters on VnewID has
            // run.
            DelV_XLWBBJDMX(VnewID, TimeStamp);
            //刷新列表
            btnCallBack_Click(null, null);
        }
        /// <summary>
        /// Writes one V_XLWBBJDMX row per DRHH, all with the same ID and stamp. The matcher's
        /// "exists" subqueries use these rows to limit updates to the chosen lines. Example:
        /// "3,5,8" gives three rows with ID VnewID.
        /// </summary>
        private void InsertV_XLWBBJDMX(string sDRHHList, int VnewID, DateTime TimeStamp)
        {
            // With no DRHH list nothing is written. The matcher then leaves out its batch filter,
            // so this case does not narrow anything.
            if (string.IsNullOrEmpty(sDRHHList)) return;
            string[] DRHH = sDRHHList.Split(',');
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder tsql = new QueryBuilder(db);
            tsql.Clear();
            tsql.Add(" insert into V_XLWBBJDMX(V_XLWBBJDMX_ID,V_XLWBBJDMX_DRHH,V_XLWBBJDMX_TIMESTAMP,V_XLWBBJDMX_WHR,V_XLWBBJDMX_WHRID,V_XLWBBJDMX_WHSJ)");
            tsql.Add(" values(:V_XLWBBJDMX_ID,:V_XLWBBJDMX_DRHH,:V_XLWBBJDMX_TIMESTAMP,:V_XLWBBJDMX_WHR,:V_XLWBBJDMX_WHRID,:V_XLWBBJDMX_WHSJ )");
            // The same QueryBuilder is reused for each insert; all parameters are set again on
            // every pass.
            for (int i = 0; i < DRHH.Length; i++)
            {
                tsql.ParamByName("V_XLWBBJDMX_ID").Value = VnewID;
                tsql.ParamByName("V_XLWBBJDMX_DRHH").Value = DRHH[i];
                tsql.ParamByName("V_XLWBBJDMX_TIMESTAMP").Value = TimeStamp;
                tsql.ParamByName("V_XLWBBJDMX_WHR").Value = CurSession.UserName;
                tsql.ParamByName("V_XLWBBJDMX_WHRID").Value = CurSession.UserId;
                // WHSJ takes the web server's local clock, while the TIMESTAMP column holds the
                // database server time used as the delete key.
                tsql.ParamByName("V_XLWBBJDMX_WHSJ").Value = DateTime.Now;
                db.ExecSQL(tsql);
            }
        }

        private void DelV_XLWBBJDMX(int VnewID, DateTime TimeStamp)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            QueryBuilder tsql = new QueryBuilder(db);
            tsql.Clear();
            // The delete keys on both ID and stamp, so it only removes rows written with this
            // call's stamp, even if the same ID exists under another stamp.
            tsql.Add(" delete from V_XLWBBJDMX where V_XLWBBJDMX_ID=:V_XLWBBJDMX_ID and V_XLWBBJDMX_TIMESTAMP=:V_XLWBBJDMX_TIMESTAMP ");
            tsql.ParamByName("V_XLWBBJDMX_ID").Value = VnewID;
            tsql.ParamByName("V_XLWBBJDMX_TIMESTAMP").Value = TimeStamp;
            db.ExecSQL(tsql);
        }
        /// <summary>
        /// 根据标准编码、电压等级匹配
        /// </summary>
        /// <param name="bClearXLBZIDAndDYDJID">是否清空已匹配的标准编码、电压等级（即上次点击过匹配的数据）</param>
        /// <param name="sJGBID">指定的价格表是否是明细价格表，如果是，则取父表价格表进行匹配</param>
        /// <param name="VnewID">自增ＩＤ</param>
        /// <param name="sDRHHList">选择明细列表</param>
        private void MatchForXLBZIDAndDYDJID(bool bClearXLBZIDAndDYDJID, string sJGBID, string sDRHHList, int VnewID)
        {
            string sBJDStd = string.Empty; //标件对标准编码
            // When option BZDPPDY is "Y", the clear step below resets only the standard and keeps
            // the existing voltage.
            bool bclearIsHasByMR = XLBJDUtils.GetXLXSBJPZXX(100860043).XLXSBJPZ_BZDPPDY.Trim().Equals("Y");
            sWBBJDID = txtWBBJDID.Text.Trim();
            // An empty page parameter becomes a single space, which these tables use as their
            // blank value.
            sSELBJDID = PageParam.GetRTrimString("SELBJDID").Equals("") ? " " : PageParam.GetRTrimString("SELBJDID");
            TDatabase db = TContextDatabases.GetDatabase("DBERP");

            QueryBuilder tsql = new QueryBuilder(db);
            string bkStr;
            // Clearing resets standard codes from an earlier match to the default standard (a
            // single space if that resolves empty). It touches only rows whose model and spec are
            // both set.
            if (bClearXLBZIDAndDYDJID)
            {
                tsql.Clear();
                tsql.Add("update XLWBBJDMX ");
                tsql.Add(" set XLWBBJDMX_XLBZID =:pXLBZID  ");
                if (!bclearIsHasByMR) tsql.Add(" , XLWBBJDMX_DYDJID=' '  ");
                tsql.Add("  where XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ");
                tsql.Add("    and XLWBBJDMX_XLXHID <> ' ' and XLWBBJDMX_XLGGID <> ' ' ");
                // This same batch filter appears in every later statement. It limits the update to
                // the DRHH lines written to V_XLWBBJDMX under VnewID.
                if (!sDRHHList.Equals(""))
                {
                    tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                    tsql.ParamByName("pNewID").Value = VnewID;
                }
                tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                tsql.ParamByName("pBJDID").Value = sSELBJDID;
                bkStr = XLBJDUtils.GetBZXLZBZID("", XLBJDUtils.GetDefaultXLBZID(), null);
                tsql.ParamByName("pXLBZID").Value = (bkStr.Equals(""))
                     ? " " : bkStr;
                db.ExecSQL(tsql);
            }

            #region 匹配

            //0 输出类型，1默认标准类型
            string sPPPZXSX = "A"; string XLXSBJPZ_MRXLBZID = "FirstBZ"; string XLXSBJPZ_MRDYDJ = "minDY";
            // sPPPZXSX defaults to "A" and comes from the 100860043 settings. The default standard
            // ("FirstBZ") and voltage ("minDY") come from 100860000 when set, and are passed to
            // both matchers.
            ParameterSettings pzxx = XLBJDUtils.GetXLXSBJPZXX(100860043);
            if (!string.IsNullOrEmpty(pzxx.XLXSBJPZ_WBPPZXSX))
                sPPPZXSX = pzxx.XLXSBJPZ_WBPPZXSX;
            pzxx = XLBJDUtils.GetXLXSBJPZXX(100860000);
            if (!string.IsNullOrEmpty(pzxx.XLXSBJPZ_MRXLBZID))
                XLXSBJPZ_MRXLBZID = pzxx.XLXSBJPZ_MRXLBZID;
            if (!string.IsNullOrEmpty(pzxx.XLXSBJPZ_MRDYDJ))
                XLXSBJPZ_MRDYDJ = pzxx.XLXSBJPZ_MRDYDJ;

            string sCurStep = "";
            try
            {
                #region 匹配标件对规则、销售成本清单

                // Dispatch: "B" runs only MatchForXLXSJGBMX, and "D" runs it and then
                // MatchForXLXSCLQD. "C" runs MatchForXLXSCLQD and then MatchForXLXSJGBMX, and any
                // other value (including "A") runs only MatchForXLXSCLQD. The matchers share db
                // and tsql and report their progress through sCurStep.
                if (sPPPZXSX.Equals("B") || sPPPZXSX.Equals("D"))
                {
                    MatchForXLXSJGBMX(db, tsql, bClearXLBZIDAndDYDJID, sJGBID, XLXSBJPZ_MRXLBZID, XLXSBJPZ_MRDYDJ, sDRHHList, VnewID, ref sCurStep);

                    if (sPPPZXSX.Equals("D"))
                    {//先匹配标件对规则，再匹配销售成本清单
                        MatchForXLXSCLQD(db, tsql, bClearXLBZIDAndDYDJID, sJGBID, XLXSBJPZ_MRXLBZID, XLXSBJPZ_MRDYDJ, sDRHHList, VnewID, ref sCurStep);
                    }
                }
                else
                {
                    MatchForXLXSCLQD(db, tsql, bClearXLBZIDAndDYDJID, sJGBID, XLXSBJPZ_MRXLBZID, XLXSBJPZ_MRDYDJ, sDRHHList, VnewID, ref sCurStep);

                    if (sPPPZXSX.Equals("C"))
                    {//先匹配销售成本清单，再匹配标件对规则
                        MatchForXLXSJGBMX(db, tsql, bClearXLBZIDAndDYDJID, sJGBID, XLXSBJPZ_MRXLBZID, XLXSBJPZ_MRDYDJ, sDRHHList, VnewID, ref sCurStep);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The error code joins the order setting with the step the matchers last recorded.
                // The exception is not rethrown, so the post-processing below still runs on
                // whatever the matchers had already written.
                ShowMessage("匹配出现错误，请联系系统管理员。错误编码：" + sPPPZXSX + sCurStep + "；" + ex);
            }
            #endregion

            tsql.Clear();
            // Marks rows still missing both standard and voltage with the temporary WHR value
            // 'BZ_DY'. The default-voltage merges and header-standard updates below act only on
            // rows with this mark.
            tsql.Add("update XLWBBJDMX set XLWBBJDMX_WHR=:pFlag");
            tsql.Add(" where XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID");
            tsql.Add("   and XLWBBJDMX_XLBZID = ' '  and XLWBBJDMX_DYDJID = ' '");
            if (!sDRHHList.Equals(""))
            {
                tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                tsql.ParamByName("pNewID").Value = VnewID;
            }
            tsql.ParamByName("pFlag").Value = "BZ_DY";//暂时保存为-“标准匹配的单位等级を空”
            tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
            tsql.ParamByName("pBJDID").Value = sSELBJDID;
            db.ExecSQL(tsql);

            #region  关联标准编码常用单位等级库（销售标件常用标准编码单位等级配置）            
            tsql.Clear();
            // Fills voltage from the model-wide default: library rows with a blank spec, matched
            // on model alone.
            tsql.Add("merge into XLWBBJDMX tar ");
            tsql.Add(" using XLXSBJCPMRBZDY sor  ");
            tsql.Add(" on(XLXSBJCPMRBZDY_XLXHID=XLWBBJDMX_XLXHID and XLXSBJCPMRBZDY_XLGGID=' ' ");
            tsql.Add(" and XLWBBJDMX_WHR='BZ_DY'");
            if (!sDRHHList.Equals(""))
            {
                tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                tsql.ParamByName("pNewID").Value = VnewID;
            }
            tsql.Add(" and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ) ");
            tsql.Add(" when matched then update set ");
            tsql.Add(" XLWBBJDMX_DYDJID=isnull(XLXSBJCPMRBZDY_DYDJID,' ')  ");
            tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
            tsql.ParamByName("pBJDID").Value = sSELBJDID;
            db.ExecSQL(tsql);

            tsql.Clear();
            // Then fills voltage from the model-and-spec entry. It runs second, so a spec-specific
            // default overwrites the model-wide one when both exist. These statements are outside
            // the try, so a failure here propagates to the caller.
            tsql.Add("merge into XLWBBJDMX tar ");
            tsql.Add(" using XLXSBJCPMRBZDY sor  ");
            tsql.Add(" on(XLXSBJCPMRBZDY_XLXHID=XLWBBJDMX_XLXHID and XLXSBJCPMRBZDY_XLGGID=XLWBBJDMX_XLGGID ");
            tsql.Add(" and XLWBBJDMX_WHR='BZ_DY'");
            if (!sDRHHList.Equals(""))
            {
                tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                tsql.ParamByName("pNewID").Value = VnewID;
            }
            tsql.Add(" and XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID ) ");
            tsql.Add(" when matched then update set ");
            tsql.Add(" XLWBBJDMX_DYDJID=isnull(XLXSBJCPMRBZDY_DYDJID,' ')  ");
            tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
            tsql.ParamByName("pBJDID").Value = sSELBJDID;
            db.ExecSQL(tsql);
            #endregion

            #region  匹配表头标准已存在的编码
            sBJDStd = "";
            tsql.Clear();
            // Reads the document header's standard from XLXSBJKZXX. If there is no row or the
            // value is blank, the rule-based standard step is skipped.
            tsql.Add("select  XLXSBJKZXX_KZZF02 from XLXSBJKZXX where XLXSBJKZXX_BJDID=:pBJDID ");
            tsql.ParamByName("pBJDID").Value = sSELBJDID;
            DataSet ds = db.OpenDataSet(tsql);
            if (ds.Tables[0].Rows.Count > 0)
                sBJDStd = ds.Tables[0].Rows[0][0].ToString().Trim();
            if (!string.IsNullOrEmpty(sBJDStd))
            {
                tsql.Clear();
                // Active rules for this header standard come back in ascending Priority order.
                tsql.Add(" select DbStd from dbo.StandardMatchRule  ");
                tsql.Add(" where HeaderStd=:HeaderStd and IsActive=1");
                tsql.Add(" order by Priority ");
                tsql.ParamByName("HeaderStd").Value = sBJDStd;

                DataSet ds1 = db.OpenDataSet(tsql);
                // Each rule updates only marked rows whose standard is still ' '. So the first
                // rule in Priority order that finds a catalog match wins. Example: rules S1 then
                // S2; a row listed in the catalog under both gets S1, and a row listed only under
                // S2 gets S2 on the second iteration.
                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    string DbStd = ds1.Tables[0].Rows[i][0].ToString().Trim();
                    //表头组合标准编码
                    tsql.Clear();
                    tsql.Add("update XLWBBJDMX set XLWBBJDMX_XLBZID=:XLWBBJDMX_XLBZID  ");
                    tsql.Add(" where XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID");
                    tsql.Add("   and XLWBBJDMX_WHR='BZ_DY' and XLWBBJDMX_XLBZID=' ' ");
                    if (!sDRHHList.Equals(""))
                    {
                        tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                        tsql.ParamByName("pNewID").Value = VnewID;
                    }
                    // A standard is applied only if XLXSCLQD has a 'ZZZZ' entry with the row's
                    // model, spec and current voltage. That voltage may have been filled by the
                    // default-voltage merges above.
                    tsql.Add(" and exists(select 1 from XLXSCLQD where XLXSCLQD_WPID='ZZZZ' and XLXSCLQD_XLXHID =XLWBBJDMX_XLXHID and XLXSCLQD_XLGGID=XLWBBJDMX_XLGGID and XLXSCLQD_XLBZID=:XLWBBJDMX_XLBZID  and XLXSCLQD_DYDJID=XLWBBJDMX_DYDJID )  ");
                    tsql.ParamByName("XLWBBJDMX_XLBZID").Value = DbStd;
                    tsql.ParamByName("pWHR").Value = CurSession.UserName;
                    tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
                    tsql.ParamByName("pBJDID").Value = sSELBJDID;
                    db.ExecSQL(tsql);

                }

            }
            #endregion

            //最后还原为空
            tsql.Clear();
            // Replaces the 'BZ_DY' mark with the current user's name, so no temporary marker stays
            // on the chosen rows.
            tsql.Add("update XLWBBJDMX set XLWBBJDMX_WHR=:pWHR");
            tsql.Add(" where XLWBBJDMX_WBBJDID=:pWBBJDID and XLWBBJDMX_BJDID=:pBJDID");
            tsql.Add("   and XLWBBJDMX_WHR='BZ_DY' ");

            if (!sDRHHList.Equals(""))
            {
                tsql.Add(" and exists (select 1  from V_XLWBBJDMX where V_XLWBBJDMX_DRHH=XLWBBJDMX_DRHH and V_XLWBBJDMX_ID=:pNewID)");
                tsql.ParamByName("pNewID").Value = VnewID;
            }
            tsql.ParamByName("pWHR").Value = CurSession.UserName;
            tsql.ParamByName("pWBBJDID").Value = sWBBJDID;
            tsql.ParamByName("pBJDID").Value = sSELBJDID;
            db.ExecSQL(tsql);
        }

    }
}
