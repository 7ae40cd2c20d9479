// Stands in for the platform's master pages (BraraRia.N_MODEL.Page): the toolbar of a list, a
// card and a query dialog. Their markup is in N_MODEL/Master/.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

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

        /// <summary>Browsing offers insert, edit and copy; editing offers save and cancel.</summary>
        internal void SetEditing(bool editing)
        {
            ToolButton("btnInsert").Enabled = !editing;
            ToolButton("btnEdit").Enabled = !editing;
            ToolButton("btnCopy").Enabled = !editing;
            ToolButton("btnSave").Enabled = editing;
            ToolButton("btnCancel").Enabled = editing;
        }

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
        internal void SetEditing(bool editing)
        {
            ToolButton("btnInsert").Enabled = !editing;
            ToolButton("btnEdit").Enabled = !editing;
            ToolButton("btnCopy").Enabled = !editing;
            ToolButton("btnSave").Enabled = editing;
            ToolButton("btnCancel").Enabled = editing;
        }
    }
}
