// Stands in for the platform's bill services (BraraRia.N_MODEL.Page): confirm questions asked
// over postbacks, the bill's workflow and its attachments, on tables of platform.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;
using Newtonsoft.Json;

namespace BraraRia.N_MODEL.Page
{
    /// <summary>
    /// Questions asked in the browser: Ask(key) shows the registered question and posts the same
    /// event again with the answer (Y or N) in the form field __gtConfirm as key=answer;
    /// GetValue(key) reads it ("" before it was asked).
    /// </summary>
    public class TConfirm
    {
        public enum cBtnText
        {
            YESNO = 0, YesNo = 0
        }

        private readonly TBasePage page;
        private readonly Dictionary<string, string> questions = new Dictionary<string, string>();
        private readonly Dictionary<string, string> answers = new Dictionary<string, string>();

        internal TConfirm(TBasePage page)
        {
            this.page = page;
            string posted = page.Request.Form["__gtConfirm"] ?? "";
            foreach (string pair in posted.Split(';'))
            {
                int i = pair.IndexOf('=');
                if (i > 0) answers[pair.Substring(0, i)] = pair.Substring(i + 1);
            }
        }

        public cBtnText ShowBtnText { get; set; }

        public void Register(string key, string question)
        {
            questions[key] = question;
        }

        public string GetValue(string key)
        {
            return answers.ContainsKey(key) ? answers[key] : "";
        }

        public void Ask(string key)
        {
            string target = page.Request.Form["__EVENTTARGET"] ?? "";
            string argument = page.Request.Form["__EVENTARGUMENT"] ?? "";
            page.ClientScript.RegisterHiddenField("__gtConfirm", "");
            page.AJAXRunScript(page, "Confirm", "document.getElementById('__gtConfirm').value=" + JsonConvert.SerializeObject(key + "=")
                + "+(confirm(" + JsonConvert.SerializeObject(questions[key]) + ")?'Y':'N');__doPostBack("
                + JsonConvert.SerializeObject(target) + "," + JsonConvert.SerializeObject(argument) + ");");
            page.ClientScript.GetPostBackEventReference(page, "");
        }

        public void Clear()
        {
            answers.Clear();
        }
    }

    /// <summary>The workflow of a bill: steps (WPID, name, BZSWID) of table WorkflowStep.</summary>
    public class TBillWorkFlow
    {
        internal TBillWorkFlow(string flow)
        {
            WFID = flow ?? "";
        }

        public string WFID { get; set; }
        public int WFInst { get; set; }
        public string WPID { get; set; } = "";

        public string GetWPName(string wfid, string wpid)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select WPName from WorkflowStep where WFID = :WFID and WPID = :WPID");
            sql.ParamByName("WFID").Value = wfid;
            sql.ParamByName("WPID").Value = wpid;
            DataTable table = db.OpenDataSet(sql).Tables[0];
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : "";
        }

        /// <summary>Starts an instance of the flow for a new bill at its first step.</summary>
        internal void Start(TDatabase db, string billId)
        {
            TSQL sql = new TSQL(db);
            sql.Add("select WPID from WorkflowStep where WFID = :WFID order by XH");
            sql.ParamByName("WFID").Value = WFID;
            DataTable steps = db.OpenDataSet(sql).Tables[0];
            WPID = steps.Rows.Count > 0 ? steps.Rows[0][0].ToString().Trim() : "";
            sql.Clear();
            sql.Add("insert into WorkflowInstance(WFID, BillID, WPID) values(:WFID, :BillID, :WPID) returning WFInst");
            sql.ParamByName("WFID").Value = WFID;
            sql.ParamByName("BillID").Value = billId;
            sql.ParamByName("WPID").Value = WPID;
            WFInst = CMISproConvert.StrToInt(db.OpenDataSet(sql).Tables[0].Rows[0][0].ToString(), 0);
        }
    }

    /// <summary>Document groups (DocGroup) and their files (DocFile).</summary>
    internal static class TAttachments
    {
        private static DataTable Run(string statement, params object[] values)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add(statement);
            for (int i = 0; i < values.Length; i++) sql.ParamByName("p" + i).Value = values[i];
            return db.OpenDataSet(sql).Tables[0];
        }

        internal static IEnumerable<string> Files(int group)
        {
            return Run("select FileName from DocFile where DOCGRPID = :p0 order by FileName", group).Rows.Cast<DataRow>().Select(r => r[0].ToString().Trim());
        }

        internal static int NewGroup(int umid, string billId)
        {
            return CMISproConvert.StrToInt(Run("insert into DocGroup(UMID, BillID) values(:p0, :p1) returning DOCGRPID", umid, billId).Rows[0][0].ToString(), 0);
        }

        internal static int GroupOf(int umid, string billId)
        {
            DataTable table = Run("select DOCGRPID from DocGroup where UMID = :p0 and BillID = :p1", umid, billId);
            return table.Rows.Count > 0 ? CMISproConvert.StrToInt(table.Rows[0][0].ToString(), 0) : 0;
        }

        internal static int Copy(int group)
        {
            int copy = CMISproConvert.StrToInt(Run("insert into DocGroup(UMID, BillID) select UMID, '' from DocGroup where DOCGRPID = :p0 returning DOCGRPID", group).Rows[0][0].ToString(), 0);
            Run("insert into DocFile(DOCGRPID, FileName, Content) select :p0, FileName, Content from DocFile where DOCGRPID = :p1", copy, group);
            return copy;
        }
    }
}
