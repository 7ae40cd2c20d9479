// Stands in for the platform's page parameters (BraraRia.N_MISPRO): the query string a dialog
// is opened with, and the one a page reads.
using System;
using System.Collections.Specialized;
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

    /// <summary>The signed-in user: sign-in is not rebuilt, the user is the one Web.config names.</summary>
    public class CMISproSession
    {
    }
}
