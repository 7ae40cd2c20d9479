// Stands in for the platform's entity mapping (BraraRia.N_MODEL.Page): [TableMap] and
// [ColumnMap] tie an entity to its table and to the page's controls by CtrlName.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using BraraRia.N_MISPRO.Utility;

namespace BraraRia.N_MODEL.Page
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableMapAttribute : Attribute
    {
        public string DB { get; set; }
        public string DbTableName { get; set; }
        public int Umid { get; set; }
        public bool IsWorkFlow { get; set; }
        public bool UseWhr { get; set; }
        public bool IsAttach { get; set; }
        public string QuerySelSql { get; set; }
        public string TreeQuerySelSql { get; set; }
        public string EntitySelSql { get; set; }
        public string InsertSql { get; set; }
        public string UpdateSql { get; set; }
        public string DeleteSql { get; set; }
    }

    public enum FieldType
    {
        ftString,
        ftNumeric,
        ftKeyValue
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnMapAttribute : Attribute
    {
        public string DbField { get; set; }
        public string DbTitle { get; set; }
        public string DefaultValue { get; set; }
        public bool IsAllowNull { get; set; }
        public bool IsKey { get; set; }
        public FieldType Type { get; set; }
        public int Length { get; set; }
        public string CtrlName { get; set; }
    }

    /// <summary>Named statement parameters; a name added again takes the new value.</summary>
    public class TParamList
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Add(string name, object value)
        {
            Values[name] = value;
        }
    }

    public class TEntityTable
    {
        public string QuerySelSql { get; set; }
    }

    public class EntityManager
    {
        public EntityManager()
        {
            Map = GetType().GetCustomAttribute<TableMapAttribute>() ?? new TableMapAttribute { DB = "DBERP" };
            Columns = GetType().GetProperties()
                .Select(p => p.GetCustomAttribute<ColumnMapAttribute>()).Where(c => c != null).ToList();
        }

        internal TableMapAttribute Map { get; }
        internal List<ColumnMapAttribute> Columns { get; }

        public TParamList Param { get; } = new TParamList();

        /// <summary>Whether the loaded record may be edited (a bill page offers Edit only then).</summary>
        public bool fCanE { get; set; } = true;

        public TEntityTable EntityTable { get; } = new TEntityTable();

        internal TDatabase Database()
        {
            return TContextDatabases.GetDatabase(Map.DB);
        }

        internal TSQL Statement(TDatabase db, string sql)
        {
            TSQL query = new TSQL(db);
            query.Add(sql);
            foreach (KeyValuePair<string, object> p in Param.Values)
                query.ParamByName(p.Key).Value = p.Value;
            return query;
        }

        /// <summary>Runs EntityTable.QuerySelSql with Param and binds the grid to its rows.</summary>
        public void GridDataBind(GridView grid, CMISproSession session)
        {
            TDatabase db = Database();
            grid.DataSource = db.OpenDataSet(Statement(db, EntityTable.QuerySelSql)).Tables[0];
            grid.DataBind();
        }

        /// <summary>Reads the record (EntitySelSql with Param) into the mapped controls; false when there is none.</summary>
        internal bool LoadControls(Control page)
        {
            if (string.IsNullOrEmpty(Map.EntitySelSql)) return false;
            TDatabase db = Database();
            DataTable table = db.OpenDataSet(Statement(db, Map.EntitySelSql)).Tables[0];
            if (table.Rows.Count == 0) return false;
            foreach (ColumnMapAttribute column in Columns)
                if (table.Columns.Contains(column.DbField))
                    SetValue(FindControl(page, column.CtrlName), table.Rows[0][column.DbField]);
            return true;
        }

        /// <summary>Puts each column's default value into its control.</summary>
        internal void ClearControls(Control page)
        {
            foreach (ColumnMapAttribute column in Columns)
                SetValue(FindControl(page, column.CtrlName), column.DefaultValue ?? "");
        }

        /// <summary>Runs the given statement with Param and the values of the mapped controls.</summary>
        internal void Execute(TDatabase db, Control page, string sql)
        {
            foreach (ColumnMapAttribute column in Columns)
            {
                Control control = FindControl(page, column.CtrlName);
                if (control == null) continue;
                string text = GetValue(control);
                if (column.Type == FieldType.ftNumeric && control is CheckBox check)
                    Param.Add(column.DbField, check.Checked ? 1 : 0);
                else if (column.Type == FieldType.ftNumeric)
                    Param.Add(column.DbField, CMISproConvert.StrToFloat(text, CMISproConvert.StrToFloat(column.DefaultValue, 0)));
                else
                    Param.Add(column.DbField, text);
            }
            db.ExecSQL(Statement(db, sql));
        }

        /// <summary>
        /// Inserts or updates the record from the mapped controls: the attribute's InsertSql or
        /// UpdateSql, or one built from the table and its columns (keys in the where clause).
        /// </summary>
        internal void SaveControls(TDatabase db, Control page, bool insert)
        {
            List<ColumnMapAttribute> columns = Columns.Where(c => FindControl(page, c.CtrlName) != null && c.Type != FieldType.ftKeyValue || c.IsKey).ToList();
            string sql = insert ? Map.InsertSql : Map.UpdateSql;
            if (string.IsNullOrEmpty(sql))
                sql = insert
                    ? "insert into " + Map.DbTableName + "(" + string.Join(",", columns.Select(c => c.DbField)) + ") values(" + string.Join(",", columns.Select(c => ":" + c.DbField)) + ")"
                    : "update " + Map.DbTableName + " set " + string.Join(",", columns.Where(c => !c.IsKey).Select(c => c.DbField + "=:" + c.DbField))
                      + " where " + string.Join(" and ", columns.Where(c => c.IsKey).Select(c => c.DbField + "=:" + c.DbField));
            Execute(db, page, sql);
        }

        internal void ClearKey(Control page)
        {
            Control control = KeyField == null ? null : FindControl(page, Columns.First(c => c.IsKey).CtrlName);
            if (control != null) SetValue(control, "");
        }

        /// <summary>The key column.</summary>
        internal string KeyField => Columns.FirstOrDefault(c => c.IsKey)?.DbField;

        /// <summary>The value of the key column's control.</summary>
        internal string KeyValue(Control page)
        {
            ColumnMapAttribute key = Columns.FirstOrDefault(c => c.IsKey);
            Control control = key == null ? null : FindControl(page, key.CtrlName);
            return control == null ? "" : GetValue(control);
        }

        internal IEnumerable<Control> MappedControls(Control page)
        {
            return Columns.Select(c => FindControl(page, c.CtrlName)).Where(c => c != null);
        }

        internal static Control FindControl(Control root, string id)
        {
            if (root.ID == id) return root;
            foreach (Control child in root.Controls)
            {
                Control found = FindControl(child, id);
                if (found != null) return found;
            }
            return null;
        }

        internal static string GetValue(Control control)
        {
            switch (control)
            {
                case CheckBox check: return check.Checked ? "Y" : "N";
                case CheckBoxList list: return string.Join(",", list.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                case ListControl combo: return combo.SelectedValue.Trim();
                case ITextControl text: return text.Text.Trim();
                case HiddenField hidden: return hidden.Value.Trim();
                default: return "";
            }
        }

        internal static void SetValue(Control control, object value)
        {
            string text = value == null || value == DBNull.Value ? "" :
                value is DateTime time ? time.ToString("yyyy-MM-dd HH:mm:ss") :
                value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture).Trim() : value.ToString().Trim();
            switch (control)
            {
                case CheckBox check:
                    check.Checked = text == "Y" || text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                    break;
                case CheckBoxList list:
                    string[] values = text.Split(',');
                    foreach (ListItem item in list.Items) item.Selected = values.Contains(item.Value);
                    break;
                case ListControl combo:
                    if (combo.Items.FindByValue(text) == null) combo.Items.Add(new ListItem(text, text));
                    combo.ClearSelection();
                    combo.SelectedValue = text;
                    break;
                case gtNumTextBox number:
                    number.Value = CMISproConvert.StrToFloat(text, 0);
                    break;
                case ITextControl textControl:
                    textControl.Text = text;
                    break;
                case HiddenField hidden:
                    hidden.Value = text;
                    break;
            }
        }
    }
}

namespace BraraRia.N_MODEL.Page
{
    /// <summary>An entity whose rows form a tree (TableMap.TreeQuerySelSql).</summary>
    public class TreeEntityManager : EntityManager
    {
    }
}

namespace BraraRia.N_MODEL.Page
{
    /// <summary>
    /// A list of rows (a bill's lines): SetQuerySql builds the statement, Query runs it and keeps
    /// page curPageIndex (from 1) of curPageSize rows in Entites, and the count of all in RecordCount.
    /// </summary>
    public class EntityObject
    {
        public int curPageIndex { get; set; } = 1;
        public int curPageSize { get; set; } = 20;
        public int RecordCount { get; private set; }
        public DataTable Entites { get; private set; } = new DataTable();

        public virtual QueryBuilder SetQuerySql()
        {
            return new QueryBuilder(TContextDatabases.GetDatabase("DBERP"));
        }

        public void Query()
        {
            DataTable all = TContextDatabases.GetDatabase("DBERP").OpenDataSet(SetQuerySql()).Tables[0];
            RecordCount = all.Rows.Count;
            int size = curPageSize > 0 ? curPageSize : Math.Max(1, RecordCount);
            int page = Math.Min(Math.Max(1, curPageIndex), Math.Max(1, (RecordCount + size - 1) / size));
            Entites = all.Clone();
            foreach (DataRow row in all.Rows.Cast<DataRow>().Skip((page - 1) * size).Take(size))
                Entites.ImportRow(row);
        }
    }
}
