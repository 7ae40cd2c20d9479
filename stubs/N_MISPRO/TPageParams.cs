// Stands in for the platform's page parameters (BraraRia.N_MISPRO): the query string a dialog
// is opened with, and the one a page reads.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using BraraRia.N_MISPRO.Data;
using System.Linq;
using System.Web;

namespace BraraRia.N_MISPRO
{
    public class TPageParams
    {
        private readonly NameValueCollection values;

        public TPageParams()
        {
            values = new NameValueCollection();
        }

        internal TPageParams(NameValueCollection query)
        {
            values = new NameValueCollection(query);
        }

        public string UrlPath { get; set; }
        public string Title { get; set; }

        public TPageCallAction CallAction
        {
            get { return (TPageCallAction)Enum.Parse(typeof(TPageCallAction), values["CallAction"] ?? "PageInfoEdit"); }
            set { values["CallAction"] = value.ToString(); }
        }

        public bool ContainsKey(string name)
        {
            return values[name] != null;
        }

        internal int Count => values.Count;

        public void AddString(string name, string value)
        {
            values[name] = value;
        }

        public string GetRTrimString(string name)
        {
            return (values[name] ?? "").TrimEnd();
        }

        internal void Clear()
        {
            values.Clear();
        }

        /// <summary>The URL with the parameters in its query string.</summary>
        internal string ToUrl()
        {
            string query = string.Join("&", values.AllKeys.Select(k => HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(values[k])));
            return query == "" ? UrlPath : UrlPath + (UrlPath.Contains("?") ? "&" : "?") + query;
        }
    }

    /// <summary>The states of a card; several platform versions name the same state differently.</summary>
    public enum TControlState
    {
        Browse = 0, BrowseState = 0, VIEW = 0,
        Insert = 1, NEW = 1, csAdd = 1, sCreate = 1,
        Edit = 2, UPDATE = 2,
        Copy = 3
    }

    /// <summary>How a dialog page is to be opened (passed to it as CallAction).</summary>
    public enum TPageCallAction
    {
        PageInfoEdit, PageClear, caModalInfo, caModalEdit, pcaShowInfo, pcaNew
    }

    /// <summary>The signed-in user: sign-in is not rebuilt, the user is the one Web.config names.</summary>
    public class CMISproSession
    {
        public string UserId => ConfigurationManager.AppSettings["UserId"] ?? "";
        public string UserName => ConfigurationManager.AppSettings["UserName"] ?? "";
        public string RYID => ConfigurationManager.AppSettings["RYID"] ?? "";

        /// <summary>A module's option (table Options of platform.sql); "" when it is not set.</summary>
        public string GetOption(int umid, string key)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select OptionValue from Options where UMID = :UMID and OptionKey = :OptionKey");
            sql.ParamByName("UMID").Value = umid;
            sql.ParamByName("OptionKey").Value = key;
            DataTable table = db.OpenDataSet(sql).Tables[0];
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString().Trim() : "";
        }
    }

    public static class CMISproSessionManager
    {
        public static CMISproSession GetCurrentSession()
        {
            return new CMISproSession();
        }
    }

    public static class ExcelUtils
    {
        /// <summary>The most rows an export may hold.</summary>
        public const int ExportRecords = 65000;
    }
}
