// Stands in for the platform's database helpers (BraraRia.N_MISPRO.Utility).
using System.Collections.Generic;
using System.Linq;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MISPRO.Utility
{
    public static class CMISproDataBase
    {
        public static bool ExistsRecord(string dbName, string sql)
        {
            TDatabase db = TContextDatabases.GetDatabase(dbName);
            TSQL query = new TSQL(db);
            query.Add(sql);
            return db.OpenDataSet(query).Tables[0].Rows.Count > 0;
        }

        /// <summary>"F in ('a','b')" for a comma list of values.</summary>
        public static string GetWhereEqual(string field, string values)
        {
            IEnumerable<string> items = values.Split(',').Select(v => v.Trim()).Where(v => v != "")
                .Select(v => "'" + v.Replace("'", "''") + "'");
            return field + " in (" + string.Join(",", items) + ")";
        }

        /// <summary>The largest value of a numeric column (0 for none), under an optional where clause.</summary>
        public static int GetMaxXH(string dbName, string table, string field, string where)
        {
            TDatabase db = TContextDatabases.GetDatabase(dbName);
            TSQL query = new TSQL(db);
            query.Add("select isnull(max(" + field + "),0) from " + table + (string.IsNullOrEmpty(where) ? "" : " where " + where));
            return CMISproConvert.StrToInt(db.OpenDataSet(query).Tables[0].Rows[0][0].ToString(), 0);
        }
    }
}
