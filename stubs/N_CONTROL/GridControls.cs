// Stands in for the platform's bill controls (BraraRia.N_CONTROL): the lines grid with its
// filter row, check boxes and header menu, its pager, and buttons.
//
// Postback protocol (U is the control's UniqueID, e.g. ctl00$ContentPlaceHolder1$detailGrid):
//   gtAjaxGridView
//     U             hidden field, always rendered; its presence makes the grid read the fields below
//     U$f<c>        filter text of column c (c = index in Columns, hidden columns included)
//     U$chk         check boxes (CheckBox true): one value per checked row, the row's index in NewRows
//     U$r<r>c<c>    value of column c in row r; rendered as a text input for the cells that can be
//                   edited (grid Enabled, column visible and not ReadOnly, row not deleted)
//     __EVENTTARGET=U with __EVENTARGUMENT:
//       Filter      raises ColumnFilter; e.FilterRow.Cells[c].Text = posted U$f<c> (Enter in a filter input)
//       Insert      appends an empty row (EditAction "I"), when CanInsert and Enabled
//       Delete$r    row r gets EditAction "D"; a row inserted in the browser is dropped instead
//       Select$r    SelectedIndex = r
//       Menu$Export raises HeaderMenuClick with e.CommandName "Export" (the header menu's item)
//   gtPager
//     U             hidden field holding the page shown (1-based)
//     __EVENTTARGET=U with __EVENTARGUMENT=n shows page n; read before Page.Load, then PageChanged
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraraRia.N_CONTROL
{
    public class gtButton : Button
    {
    }

    /// <summary>A date box: a date (with or without its time) set or posted is held as yyyy-MM-dd.</summary>
    public class gtDateTimeTextBox : TextBox
    {
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = DateTime.TryParse(value, out DateTime date) ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : value; }
        }
    }

    /// <summary>A pager of 1-based pages over RecordCount records, PageSize to a page.</summary>
    public class gtPager : WebControl, IPostBackDataHandler
    {
        /// <summary>Raised after Page.Load when a postback showed another page; CurrentPageIndex is already the new page.</summary>
        public event EventHandler PageChanged;

        public int PageSize
        {
            get { return (int)(ViewState["PageSize"] ?? 20); }
            set { ViewState["PageSize"] = Math.Max(1, value); }
        }

        /// <summary>The number of records paged; a current page past the last page steps back to it.</summary>
        public int RecordCount
        {
            get { return (int)(ViewState["RecordCount"] ?? 0); }
            set
            {
                ViewState["RecordCount"] = Math.Max(0, value);
                if (CurrentPageIndex > PageCount) CurrentPageIndex = PageCount;
            }
        }

        /// <summary>The page shown, from 1.</summary>
        public int CurrentPageIndex
        {
            get { return (int)(ViewState["CurrentPageIndex"] ?? 1); }
            set { ViewState["CurrentPageIndex"] = Math.Max(1, value); }
        }

        private int PageCount => Math.Max(1, (RecordCount + PageSize - 1) / PageSize);

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection["__EVENTTARGET"] == UniqueID
                ? postCollection["__EVENTARGUMENT"] : postCollection[postDataKey];
            if (!int.TryParse(posted, NumberStyles.Integer, CultureInfo.InvariantCulture, out int page)) return false;
            page = Math.Min(Math.Max(1, page), PageCount);
            if (page == CurrentPageIndex) return false;
            CurrentPageIndex = page;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            PageChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page?.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int current = CurrentPageIndex, count = PageCount;
            writer.Write("<input type=\"hidden\" name=\"" + GridHtml.Attr(UniqueID) + "\" value=\"" + current + "\" />");
            writer.Write("共 " + RecordCount + " 条 第 " + current + "/" + count + " 页 ");
            PageLink(writer, 1, "首页", current);
            PageLink(writer, current - 1 < 1 ? 1 : current - 1, "上一页", current);
            int first = Math.Max(1, current - 4), last = Math.Min(count, first + 9);
            first = Math.Max(1, last - 9);
            for (int page = first; page <= last; page++)
                PageLink(writer, page, page.ToString(CultureInfo.InvariantCulture), current);
            PageLink(writer, current + 1 > count ? count : current + 1, "下一页", current);
            PageLink(writer, count, "末页", current);
        }

        private void PageLink(HtmlTextWriter writer, int page, string text, int current)
        {
            if (page == current)
                writer.Write("<span class=\"gtPagerCurrent\">" + HttpUtility.HtmlEncode(text) + "</span> ");
            else
                writer.Write("<a href=\"javascript:" + GridHtml.Attr(Page.ClientScript.GetPostBackEventReference(this, page.ToString(CultureInfo.InvariantCulture)))
                    + "\">" + HttpUtility.HtmlEncode(text) + "</a> ");
        }
    }

    internal static class GridHtml
    {
        /// <summary>Encodes an attribute value, &gt; included.</summary>
        internal static string Attr(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "").Replace("\"", "&quot;").Replace("'", "&#39;");
        }
    }

    public enum TEditType
    {
        /// <summary>Text, shown as it is (the default).</summary>
        Text,
        /// <summary>A number, shown with NumberDecimalPlace decimals.</summary>
        Number
    }

    /// <summary>A column of gtAjaxGridView: a bound field with an edit type, decimals and width.</summary>
    public class gtAjaxGridViewColumn : BoundField
    {
        public TEditType EditType
        {
            get { return (TEditType)(ViewState["EditType"] ?? TEditType.Text); }
            set { ViewState["EditType"] = value; }
        }

        /// <summary>Decimals shown for a Number column (default 2).</summary>
        public int NumberDecimalPlace
        {
            get { return (int)(ViewState["NumberDecimalPlace"] ?? 2); }
            set { ViewState["NumberDecimalPlace"] = Math.Max(0, value); }
        }

        public Unit Width
        {
            get { return ItemStyle.Width; }
            set { ItemStyle.Width = value; }
        }

        /// <summary>The value as the grid shows it: a Number column's numbers with NumberDecimalPlace decimals.</summary>
        internal string Display(string value)
        {
            if (EditType == TEditType.Number
                && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return number.ToString("F" + NumberDecimalPlace, CultureInfo.InvariantCulture);
            return value;
        }
    }

    /// <summary>The grid's columns as gtAjaxGridViewColumn; the GridView's own collection holds them.</summary>
    public class gtAjaxGridViewColumnCollection
    {
        private readonly gtAjaxGridView grid;

        internal gtAjaxGridViewColumnCollection(gtAjaxGridView grid)
        {
            this.grid = grid;
        }

        public int Count => grid.BaseColumns.Count;

        public gtAjaxGridViewColumn this[int index] => (gtAjaxGridViewColumn)grid.BaseColumns[index];

        /// <summary>The code Mono's page parser generates for markup &lt;Columns&gt; passes grid.Columns
        /// where GridView's collection type is expected; this hands it the real collection.</summary>
        public static implicit operator DataControlFieldCollection(gtAjaxGridViewColumnCollection columns)
        {
            return columns.grid.BaseColumns;
        }
    }

    public enum DSaveDataFlag
    {
        None,
        /// <summary>The lines were saved: the grid's changes are accepted (deleted rows go, the others become unchanged).</summary>
        OK
    }

    public class TSaveDataInfo
    {
        public DSaveDataFlag SaveDataFlag { get; set; }
    }

    public delegate void ColumnFilterEventHandler(object sender, ColumnFilterEventArgs e);

    public delegate void AjaxGridViewMenuClickEventHandler(object sender, AjaxGridViewMenuClickEventArgs e);

    /// <summary>
    /// The lines grid. Its rows are its own: DataBind reads every field of each data item (and
    /// every column's DataField); the rows, with the browser's changes, live in ViewState across
    /// postbacks. Each row has an EditAction: "" unchanged, "U" changed, "I" inserted in the
    /// browser, "D" deleted in the browser. See the top of this file for the posted fields.
    /// </summary>
    public class gtAjaxGridView : GridView, IPostBackDataHandler
    {
        private const string Unchanged = "", Updated = "U", Inserted = "I", Deleted = "D";

        private sealed class LineRow
        {
            public string Action = Unchanged;
            public readonly List<string> Values = new List<string>();
        }

        private readonly List<string> fields = new List<string>();
        private readonly Dictionary<string, int> fieldIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<LineRow> rows = new List<LineRow>();
        private readonly List<Tuple<int, string, string>> pendingEdits = new List<Tuple<int, string, string>>();
        private List<int> checkedRows = new List<int>();
        private string[] filterTexts = new string[0];
        private GridViewRowCollection newRows;
        private int updateDepth;

        public event ColumnFilterEventHandler ColumnFilter;

        /// <summary>Raised by a header menu item (postback Menu$&lt;command&gt;).</summary>
        public event AjaxGridViewMenuClickEventHandler HeaderMenuClick;

        /// <summary>Set by the page after it saved the lines; OK accepts the grid's changes.</summary>
        public TSaveDataInfo SaveDataInfo { get; } = new TSaveDataInfo();

        /// <summary>
        /// GridView.Columns with gtAjaxGridViewColumn items. A field, not a property: a second
        /// public property "Columns" of another type makes Type.GetProperty("Columns") ambiguous,
        /// and Mono's page parser looks markup &lt;Columns&gt; up that way.
        /// </summary>
        public new readonly gtAjaxGridViewColumnCollection Columns;

        public gtAjaxGridView()
        {
            Columns = new gtAjaxGridViewColumnCollection(this);
        }

        internal DataControlFieldCollection BaseColumns => base.Columns;

        /// <summary>Shows a check box at the head of each row.</summary>
        public bool CheckBox
        {
            get { return (bool)(ViewState["CheckBox"] ?? false); }
            set { ViewState["CheckBox"] = value; }
        }

        /// <summary>Rows may be added in the browser.</summary>
        public bool CanInsert
        {
            get { return (bool)(ViewState["CanInsert"] ?? true); }
            set { ViewState["CanInsert"] = value; }
        }

        /// <summary>The checked rows' indexes in NewRows, comma separated ("" when none).</summary>
        public string CheckedRows => string.Join(",", checkedRows);

        /// <summary>The rows as the browser posted them, deleted ones included: RowIndex is the index,
        /// Cells[c].Text the raw value of column c, Attributes["EditAction"] "", "U", "I" or "D".</summary>
        public GridViewRowCollection NewRows
        {
            get
            {
                if (newRows != null) return newRows;
                ArrayList list = new ArrayList();
                DataControlFieldCollection columns = base.Columns;
                for (int r = 0; r < rows.Count; r++)
                {
                    GridViewRow row = new GridViewRow(r, r, DataControlRowType.DataRow, DataControlRowState.Normal);
                    for (int c = 0; c < columns.Count; c++)
                        row.Cells.Add(new TableCell { Text = Value(r, DataField(columns[c])) });
                    row.Attributes["EditAction"] = rows[r].Action;
                    list.Add(row);
                }
                return newRows = new GridViewRowCollection(list);
            }
        }

        public gtAjaxGridViewColumn FindColumnByFieldName(string fieldName)
        {
            int index = GetIndexByFieldName(fieldName);
            return index < 0 ? null : Columns[index];
        }

        /// <summary>The index in Columns of the column bound to the field; -1 when none is.</summary>
        public int GetIndexByFieldName(string fieldName)
        {
            DataControlFieldCollection columns = base.Columns;
            for (int c = 0; c < columns.Count; c++)
                if (string.Equals(DataField(columns[c]), fieldName, StringComparison.OrdinalIgnoreCase))
                    return c;
            return -1;
        }

        public string GetValueByFieldName(string fieldName, GridViewRow row)
        {
            return GetValueByFieldName(fieldName, row.RowIndex);
        }

        /// <summary>The field's value in the row of that index in NewRows; "" for a field the row lacks.</summary>
        public string GetValueByFieldName(string fieldName, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= rows.Count) throw new ArgumentOutOfRangeException(nameof(rowIndex));
            return Value(rowIndex, fieldName);
        }

        public bool RowIsChecked(GridViewRow row)
        {
            return checkedRows.Contains(row.RowIndex);
        }

        /// <summary>Sets a field of the row of that index in NewRows; takes effect at CommitEdit (or EndUpdate).</summary>
        public void EditNewRow(int rowIndex, string fieldName, string value)
        {
            if (rowIndex < 0 || rowIndex >= rows.Count) throw new ArgumentOutOfRangeException(nameof(rowIndex));
            pendingEdits.Add(Tuple.Create(rowIndex, fieldName, value ?? ""));
        }

        /// <summary>Sets a field of a row of NewRows; takes effect at CommitEdit (or EndUpdate).</summary>
        public void EditRow(GridViewRow row, string fieldName, string value)
        {
            EditNewRow(row.RowIndex, fieldName, value);
        }

        /// <summary>Applies the pending edits: the rows keep them (a changed unchanged row becomes "U") until saved.</summary>
        public void CommitEdit()
        {
            foreach (Tuple<int, string, string> edit in pendingEdits)
                SetValue(edit.Item1, edit.Item2, edit.Item3);
            pendingEdits.Clear();
        }

        public void BeginUpdate()
        {
            updateDepth++;
        }

        /// <summary>Ends a BeginUpdate; the outermost one commits the edits made since.</summary>
        public void EndUpdate()
        {
            if (updateDepth > 0) updateDepth--;
            if (updateDepth == 0) CommitEdit();
        }

        private static string DataField(DataControlField column)
        {
            return (column as BoundField)?.DataField ?? "";
        }

        private int Field(string name, bool add)
        {
            if (fieldIndex.TryGetValue(name ?? "", out int index)) return index;
            if (!add || string.IsNullOrEmpty(name)) return -1;
            fields.Add(name);
            return fieldIndex[name] = fields.Count - 1;
        }

        private string Value(int rowIndex, string fieldName)
        {
            int index = Field(fieldName, false);
            List<string> values = rows[rowIndex].Values;
            return index >= 0 && index < values.Count ? values[index] ?? "" : "";
        }

        private void SetValue(int rowIndex, string fieldName, string value)
        {
            int index = Field(fieldName, true);
            if (index < 0) return;
            LineRow row = rows[rowIndex];
            while (row.Values.Count <= index) row.Values.Add("");
            if (row.Values[index] == value) return;
            row.Values[index] = value;
            if (row.Action == Unchanged) row.Action = Updated;
            if (newRows == null) return;
            GridViewRow gridRow = newRows[rowIndex];
            int column = GetIndexByFieldName(fieldName);
            if (column >= 0) gridRow.Cells[column].Text = value;
            gridRow.Attributes["EditAction"] = row.Action;
        }

        private static string ToText(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (value is DateTime time) return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>DataBind: the rows become the data items, every field read, all unchanged.</summary>
        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            if (!dataBinding) return rows.Count;
            fields.Clear();
            fieldIndex.Clear();
            rows.Clear();
            pendingEdits.Clear();
            checkedRows = new List<int>();
            newRows = null;
            foreach (DataControlField column in base.Columns)
                Field(DataField(column), true);
            if (dataSource == null) return 0;
            foreach (object item in dataSource)
            {
                LineRow row = new LineRow();
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(item))
                {
                    int index = Field(property.Name, true);
                    while (row.Values.Count <= index) row.Values.Add("");
                    row.Values[index] = ToText(property.GetValue(item));
                }
                rows.Add(row);
            }
            return rows.Count;
        }

        protected override object SaveViewState()
        {
            if (SaveDataInfo.SaveDataFlag == DSaveDataFlag.OK)
            {
                rows.RemoveAll(row => row.Action == Deleted);
                foreach (LineRow row in rows) row.Action = Unchanged;
                checkedRows = new List<int>();
                newRows = null;
            }
            ArrayList packed = new ArrayList();
            foreach (LineRow row in rows)
            {
                string[] values = new string[row.Values.Count + 1];
                values[0] = row.Action;
                row.Values.CopyTo(values, 1);
                packed.Add(values);
            }
            ViewState["LineFields"] = fields.ToArray();
            ViewState["LineRows"] = packed;
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            fields.Clear();
            fieldIndex.Clear();
            rows.Clear();
            newRows = null;
            foreach (string field in (string[])ViewState["LineFields"] ?? new string[0])
                Field(field, true);
            foreach (string[] values in (ArrayList)ViewState["LineRows"] ?? new ArrayList())
            {
                LineRow row = new LineRow { Action = values[0] ?? Unchanged };
                for (int i = 1; i < values.Length; i++) row.Values.Add(values[i] ?? "");
                rows.Add(row);
            }
        }

        private bool CanEdit(DataControlField column)
        {
            return Enabled && column.Visible && column is BoundField bound && !bound.ReadOnly;
        }

        private string Display(DataControlField column, string value)
        {
            return column is gtAjaxGridViewColumn gridColumn ? gridColumn.Display(value) : value;
        }

        /// <summary>Reads the posted cells (a changed one makes its row "U"), check boxes and filter texts.</summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string prefix = UniqueID + IdSeparator;
            DataControlFieldCollection columns = base.Columns;
            for (int r = 0; r < rows.Count; r++)
            {
                if (rows[r].Action == Deleted) continue;
                for (int c = 0; c < columns.Count; c++)
                {
                    string posted = postCollection[prefix + "r" + r + "c" + c];
                    string field = DataField(columns[c]);
                    if (posted == null || !CanEdit(columns[c]) || field.Length == 0) continue;
                    if (posted != Display(columns[c], Value(r, field)))
                        SetValue(r, field, posted);
                }
            }
            checkedRows = new List<int>();
            foreach (string posted in postCollection.GetValues(prefix + "chk") ?? new string[0])
                if (int.TryParse(posted, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index)
                    && index >= 0 && index < rows.Count && !checkedRows.Contains(index))
                    checkedRows.Add(index);
            checkedRows.Sort();
            filterTexts = new string[columns.Count];
            for (int c = 0; c < columns.Count; c++)
                filterTexts[c] = postCollection[prefix + "f" + c] ?? "";
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        protected override void RaisePostBackEvent(string eventArgument)
        {
            string argument = eventArgument ?? "";
            int separator = argument.IndexOf('$');
            string command = separator < 0 ? argument : argument.Substring(0, separator);
            string parameter = separator < 0 ? "" : argument.Substring(separator + 1);
            if (!int.TryParse(parameter, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index)) index = -1;
            switch (command)
            {
                case "Filter":
                    GridViewRow filterRow = new GridViewRow(-1, -1, DataControlRowType.DataRow, DataControlRowState.Normal);
                    for (int c = 0; c < base.Columns.Count; c++)
                        filterRow.Cells.Add(new TableCell { Text = c < filterTexts.Length ? filterTexts[c] : "" });
                    ColumnFilter?.Invoke(this, new ColumnFilterEventArgs(filterRow));
                    break;
                case "Insert":
                    if (!CanInsert || !Enabled) return;
                    rows.Add(new LineRow { Action = Inserted });
                    newRows = null;
                    break;
                case "Delete":
                    if (!Enabled || index < 0 || index >= rows.Count) return;
                    if (rows[index].Action == Inserted)
                    {
                        rows.RemoveAt(index);
                        List<int> kept = new List<int>();
                        foreach (int row in checkedRows)
                            if (row != index) kept.Add(row > index ? row - 1 : row);
                        checkedRows = kept;
                        if (SelectedIndex == index) SelectedIndex = -1;
                        else if (SelectedIndex > index) SelectedIndex--;
                    }
                    else
                        rows[index].Action = Deleted;
                    newRows = null;
                    break;
                case "Select":
                    if (index < 0 || index >= rows.Count) return;
                    SelectedIndex = index;
                    OnSelectedIndexChanged(EventArgs.Empty);
                    break;
                case "Menu":
                    HeaderMenuClick?.Invoke(this, new AjaxGridViewMenuClickEventArgs(parameter));
                    break;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page?.ClientScript.GetPostBackEventReference(this, "");
        }

        private string PostBack(string argument)
        {
            return Page.ClientScript.GetPostBackEventReference(this, argument);
        }

        private string Link(string argument, string text)
        {
            return "<a href=\"javascript:" + GridHtml.Attr(PostBack(argument)) + "\">" + HttpUtility.HtmlEncode(text) + "</a>";
        }

        private static string WidthStyle(DataControlField column)
        {
            Unit width = column.ItemStyle.Width;
            return width.IsEmpty ? "" : " style=\"width:" + GridHtml.Attr(width.ToString(CultureInfo.InvariantCulture)) + "\"";
        }

        /// <summary>A table: header (with the menu), filter row, the rows, and the insert link.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Page?.VerifyRenderingInServerForm(this);
            DataControlFieldCollection columns = base.Columns;
            string prefix = UniqueID + IdSeparator;
            string checkName = GridHtml.Attr(prefix + "chk");
            int shown = 1;
            StringBuilder html = new StringBuilder();
            html.Append("<div><input type=\"hidden\" name=\"" + GridHtml.Attr(UniqueID) + "\" value=\"\" />");
            html.Append("<table id=\"" + GridHtml.Attr(ClientID) + "\" class=\"" + GridHtml.Attr(string.IsNullOrEmpty(CssClass) ? "gtAjaxGridView" : CssClass) + "\"");
            if (!Width.IsEmpty) html.Append(" style=\"width:" + GridHtml.Attr(Width.ToString(CultureInfo.InvariantCulture)) + "\"");
            html.Append(">");

            html.Append("<tr class=\"gtHeader\"><th>");
            if (CheckBox)
                html.Append("<input type=\"checkbox\" onclick=\"var f=this.form;for(var i=0;i&lt;f.elements.length;i++)if(f.elements[i].name=='"
                    + GridHtml.Attr(HttpUtility.JavaScriptStringEncode(prefix + "chk")) + "')f.elements[i].checked=this.checked;\" /> ");
            html.Append("<span class=\"gtHeaderMenu\">" + Link("Menu$Export", "导出Excel") + "</span></th>");
            foreach (DataControlField column in columns)
                if (column.Visible)
                {
                    shown++;
                    html.Append("<th" + WidthStyle(column) + ">" + HttpUtility.HtmlEncode(column.HeaderText) + "</th>");
                }
            html.Append("</tr>");

            string filterScript = GridHtml.Attr("if(event.keyCode==13){" + PostBack("Filter") + ";return false;}");
            html.Append("<tr class=\"gtFilter\"><td>" + Link("Filter", "过滤") + "</td>");
            for (int c = 0; c < columns.Count; c++)
                if (columns[c].Visible)
                    html.Append("<td><input type=\"text\" name=\"" + GridHtml.Attr(prefix + "f" + c) + "\" value=\""
                        + GridHtml.Attr(c < filterTexts.Length ? filterTexts[c] : "") + "\" onkeydown=\"" + filterScript + "\" /></td>");
            html.Append("</tr>");

            for (int r = 0; r < rows.Count; r++)
            {
                string action = rows[r].Action;
                html.Append("<tr EditAction=\"" + action + "\"" + (r == SelectedIndex ? " class=\"gtSelected\"" : "") + "><td>");
                if (CheckBox)
                    html.Append("<input type=\"checkbox\" name=\"" + checkName + "\" value=\"" + r + "\"" + (checkedRows.Contains(r) ? " checked=\"checked\"" : "") + " /> ");
                html.Append(Link("Select$" + r, (r + 1).ToString(CultureInfo.InvariantCulture)));
                if (Enabled && action != Deleted) html.Append(" " + Link("Delete$" + r, "删除"));
                html.Append("</td>");
                for (int c = 0; c < columns.Count; c++)
                {
                    DataControlField column = columns[c];
                    if (!column.Visible) continue;
                    string text = Display(column, Value(r, DataField(column)));
                    if (CanEdit(column) && action != Deleted && DataField(column).Length > 0)
                        html.Append("<td><input type=\"text\" name=\"" + GridHtml.Attr(prefix + "r" + r + "c" + c) + "\" value=\"" + GridHtml.Attr(text) + "\" /></td>");
                    else
                        html.Append("<td>" + HttpUtility.HtmlEncode(text) + "</td>");
                }
                html.Append("</tr>");
            }

            if (CanInsert && Enabled)
                html.Append("<tr class=\"gtInsert\"><td colspan=\"" + shown + "\">" + Link("Insert", "新增行") + "</td></tr>");
            html.Append("</table></div>");
            writer.Write(html.ToString());
        }
    }

    public class ColumnFilterEventArgs : EventArgs
    {
        public ColumnFilterEventArgs(GridViewRow filterRow)
        {
            FilterRow = filterRow;
        }

        /// <summary>Cells[c].Text is the filter text typed for column c of the grid's Columns.</summary>
        public GridViewRow FilterRow { get; }
    }

    public class AjaxGridViewMenuClickEventArgs : EventArgs
    {
        public AjaxGridViewMenuClickEventArgs(string commandName)
        {
            CommandName = commandName;
        }

        /// <summary>The menu item clicked (Export).</summary>
        public string CommandName { get; }
    }
}
