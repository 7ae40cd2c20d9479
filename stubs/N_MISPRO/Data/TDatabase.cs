// Stands in for the platform's data layer (BraraRia.N_MISPRO.Data): runs the given SQL on
// PostgreSQL through Npgsql, in the place of SQL Server.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace BraraRia.N_MISPRO.Data
{
    public static class TContextDatabases
    {
        public static TDatabase GetDatabase(string name)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[name];
            string connection = setting != null ? setting.ConnectionString
                : Environment.GetEnvironmentVariable("ERP_CONNECTION");
            return new TDatabase(connection);
        }
    }

    /// <summary>A database: each statement on its own connection, or all on one inside a transaction.</summary>
    public class TDatabase
    {
        private readonly string connectionString;
        private NpgsqlConnection transConnection;
        private NpgsqlTransaction transaction;

        public TDatabase(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void BeginTrans()
        {
            transConnection = new NpgsqlConnection(connectionString);
            transConnection.Open();
            transaction = transConnection.BeginTransaction();
        }

        public void CommitTrans()
        {
            transaction.Commit();
            EndTrans();
        }

        public void RollbackTrans()
        {
            if (transaction == null) return;
            transaction.Rollback();
            EndTrans();
        }

        private void EndTrans()
        {
            transConnection.Dispose();
            transConnection = null;
            transaction = null;
        }

        public DataSet OpenDataSet(QueryBuilder sql)
        {
            DataSet ds = new DataSet();
            Run(sql, command =>
            {
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                    adapter.Fill(ds);
            });
            foreach (DataTable table in ds.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ColumnName = sql.Spelling(column.ColumnName);
            if (ds.Tables.Count == 0) ds.Tables.Add();
            return ds;
        }

        public int ExecSQL(QueryBuilder sql)
        {
            int count = 0;
            Run(sql, command => count = command.ExecuteNonQuery());
            return count;
        }

        private void Run(QueryBuilder sql, Action<NpgsqlCommand> action)
        {
            NpgsqlConnection connection = transConnection ?? new NpgsqlConnection(connectionString);
            try
            {
                if (transConnection == null) connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(QueryBuilder.Translate(sql.SQL), connection, transaction))
                {
                    foreach (TParam param in sql.Params)
                        command.Parameters.Add(param.ToNpgsql());
                    action(command);
                }
            }
            finally
            {
                if (transConnection == null) connection.Dispose();
            }
        }
    }

    /// <summary>A statement with its :name parameters.</summary>
    public class QueryBuilder
    {
        private static readonly Regex Top = new Regex(@"^(\s*select\s+(?:distinct\s+)?)top\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase);
        private static readonly Regex Word = new Regex(@"[A-Za-z_][A-Za-z0-9_]*");
        private readonly StringBuilder text = new StringBuilder();
        internal readonly List<TParam> Params = new List<TParam>();

        public QueryBuilder(TDatabase db)
        {
        }

        public string SQL => text.ToString();

        public void Add(string line)
        {
            text.AppendLine(line);
        }

        public void Clear()
        {
            text.Clear();
            Params.Clear();
        }

        public TParam ParamByName(string name)
        {
            TParam param = Params.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (param == null)
            {
                param = new TParam(name);
                Params.Add(param);
            }
            return param;
        }

        /// <summary>SQL Server's "select top N ..." as PostgreSQL's "select ... limit N".</summary>
        internal static string Translate(string sql)
        {
            Match m = Top.Match(sql);
            if (!m.Success) return sql;
            return m.Groups[1].Value + sql.Substring(m.Length).TrimEnd().TrimEnd(';') + " limit " + m.Groups[2].Value;
        }

        /// <summary>PostgreSQL folds names to lower case: a result column takes the statement's spelling.</summary>
        internal string Spelling(string column)
        {
            Match m = Word.Matches(SQL).Cast<Match>().FirstOrDefault(w => string.Equals(w.Value, column, StringComparison.OrdinalIgnoreCase));
            return m != null ? m.Value : column;
        }
    }

    public class TSQL : QueryBuilder
    {
        public TSQL(TDatabase db) : base(db)
        {
        }
    }

    public class TParam
    {
        public TParam(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public object Value { get; set; }

        /// <summary>Strings go untyped, so that PostgreSQL converts them to the column's type as SQL Server does.</summary>
        internal NpgsqlParameter ToNpgsql()
        {
            NpgsqlParameter p = new NpgsqlParameter(Name, Value ?? DBNull.Value);
            if (Value == null || Value is string || Value == DBNull.Value) p.NpgsqlDbType = NpgsqlDbType.Unknown;
            return p;
        }
    }
}
