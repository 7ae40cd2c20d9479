// Stands in for the platform's workflow utilities (BraraRia.N_WORKFLOW.TWorkflow): the steps of
// a flow (table WorkflowStep of platform.sql: WFID, WPID, WPName, BZSWID, XH).
using System.Data;
using System.Linq;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_WORKFLOW.TWorkflow
{
    public static class Utils
    {
        private static DataTable Steps(string flow, string column, string value)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select WPID, BZSWID from WorkflowStep where WFID = :WFID and " + column + " = :Value order by XH");
            sql.ParamByName("WFID").Value = flow;
            sql.ParamByName("Value").Value = value;
            return db.OpenDataSet(sql).Tables[0];
        }

        /// <summary>The business step (BZSWID) of a flow's step; "" for an unknown step.</summary>
        public static string WFGetBZSWID(string flow, string wpid)
        {
            DataTable steps = Steps(flow, "WPID", wpid);
            return steps.Rows.Count > 0 ? steps.Rows[0]["BZSWID"].ToString().Trim() : "";
        }

        /// <summary>The flow's steps (WPIDs, comma separated) that serve a business step.</summary>
        public static string WFGetYHSWID(string flow, string bzswid)
        {
            return string.Join(",", Steps(flow, "BZSWID", bzswid).Rows.Cast<DataRow>().Select(r => r["WPID"].ToString().Trim()));
        }
    }
}
