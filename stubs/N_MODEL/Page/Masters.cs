// Stands in for the platform's master pages (BraraRia.N_MODEL.Page): the toolbar of a list, a
// card, a query dialog and a bill (with the user's grid layouts). Their markup is in N_MODEL/Master/.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_CONTROL;
using BraraRia.N_MISPRO;
using BraraRia.N_MISPRO.Data;
using Newtonsoft.Json;

namespace BraraRia.N_MODEL.Page
{
    public class TMasterPage : MasterPage
    {
        /// <summary>A toolbar button was clicked: its CommandName.</summary>
        public event Action<string> ToolbarClick;

        protected void Toolbar_Command(object sender, CommandEventArgs e)
        {
            ToolbarClick?.Invoke(e.CommandName);
        }

        internal Button ToolButton(string id)
        {
            return (Button)FindControl(id);
        }

        /// <summary>A card's or bill's toolbar: browsing offers insert, edit and copy; editing offers save and cancel.</summary>
        internal void SetEditing(bool editing)
        {
            ToolButton("btnInsert").Enabled = !editing;
            ToolButton("btnEdit").Enabled = !editing;
            ToolButton("btnCopy").Enabled = !editing;
            ToolButton("btnSave").Enabled = editing;
            ToolButton("btnCancel").Enabled = editing;
        }
    }

    public class MasterSingleGrid : TMasterPage
    {
    }

    public class MasterSingleQuery : TMasterPage
    {
    }

    public class MasterSingleCard : TMasterPage
    {
        public bool EnableAttachBtn { get; set; } = true;
        public bool EnableCancelBtn { get; set; } = true;
        public bool EnableCopyBtn { get; set; } = true;
        public bool EnableDeleteBtn { get; set; } = true;
        public bool EnableEditBtn { get; set; } = true;
        public bool EnableInsertBtn { get; set; } = true;
        public bool EnablePrintBtn { get; set; } = true;
        public bool EnableRefreshBtn { get; set; } = true;
        public bool EnableSaveBtn { get; set; } = true;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ToolButton("btnInsert").Visible = EnableInsertBtn;
            ToolButton("btnEdit").Visible = EnableEditBtn;
            ToolButton("btnCopy").Visible = EnableCopyBtn;
            ToolButton("btnSave").Visible = EnableSaveBtn;
            ToolButton("btnCancel").Visible = EnableCancelBtn;
            ToolButton("btnRefresh").Visible = EnableRefreshBtn;
        }
    }
}

namespace BraraRia.N_MODEL.Page
{
    /// <summary>The bill's toolbar; its hidden fields txtDOCGRPID (attachments) and txtCustomize (the user's column layout).</summary>
    public class MasterBDOBill : TMasterPage
    {
        /// <summary>
        /// txtCustomize holds {grid id: {"V": layout}} for the page's grids: the layout the user saved
        /// for the page (table GridLayout of platform.sql), else the grid's own columns (a column
        /// without a width: 100 pixels; the export joins the widths and can't take a blank one).
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Dictionary<string, Dictionary<string, string>> layouts = new Dictionary<string, Dictionary<string, string>>();
            foreach (gtAjaxGridView grid in Grids(this))
                layouts[grid.ID] = new Dictionary<string, string> { ["V"] = Layout(grid) };
            ((HiddenField)FindControl("txtCustomize")).Value = JsonConvert.SerializeObject(layouts);
        }

        private static IEnumerable<gtAjaxGridView> Grids(Control root)
        {
            foreach (Control child in root.Controls)
            {
                if (child is gtAjaxGridView grid) yield return grid;
                foreach (gtAjaxGridView inner in Grids(child)) yield return inner;
            }
        }

        private string Layout(gtAjaxGridView grid)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select Layout from GridLayout where UserId = :UserId and PagePath = :PagePath and GridId = :GridId");
            sql.ParamByName("UserId").Value = new CMISproSession().UserId;
            sql.ParamByName("PagePath").Value = Request.AppRelativeCurrentExecutionFilePath.TrimStart('~', '/');
            sql.ParamByName("GridId").Value = grid.ID;
            DataTable table = db.OpenDataSet(sql).Tables[0];
            if (table.Rows.Count > 0) return table.Rows[0][0].ToString();
            List<Dictionary<string, string>> columns = new List<Dictionary<string, string>>();
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                gtAjaxGridViewColumn column = grid.Columns[c];
                columns.Add(new Dictionary<string, string>
                {
                    ["V"] = column.Visible ? "Y" : "N",
                    ["F"] = column.DataField,
                    ["C"] = column.HeaderText,
                    ["W"] = column.Width.IsEmpty ? "100" : column.Width.Value.ToString(CultureInfo.InvariantCulture)
                });
            }
            return JsonConvert.SerializeObject(columns);
        }
    }
}
