// Stands in for the platform's web controls (BraraRia.N_CONTROL), on ASP.NET's own controls.
using System;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO.MISPROAS;
using BraraRia.N_MISPRO.Utility;

namespace BraraRia.N_CONTROL
{
    public class gtLabel : Label
    {
    }

    public class gtTextBox : TextBox
    {
    }

    /// <summary>A date and time, shown as yyyy-MM-dd HH:mm:ss.</summary>
    public class gtDateTime : TextBox
    {
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public class gtCheckBox : CheckBox
    {
    }

    /// <summary>Several values may be ticked; they read as a comma list.</summary>
    public class gtCheckedDropDownList : CheckBoxList
    {
        public void ClearItems()
        {
            Items.Clear();
        }
    }

    public class gtComboBox : DropDownList
    {
        private string clearedValue;

        /// <summary>Empties the list; until items come again, SelectedValue still reads the value chosen before.</summary>
        public void ClearItems()
        {
            clearedValue = SelectedValue;
            Items.Clear();
        }

        /// <summary>Choosing a value the list lacks adds it (a blank one clears the choice).</summary>
        public override string SelectedValue
        {
            get { return Items.Count == 0 && clearedValue != null ? clearedValue : base.SelectedValue; }
            set
            {
                clearedValue = null;
                if (Items.FindByValue(value ?? "") == null)
                {
                    if (string.IsNullOrEmpty(value)) { ClearSelection(); return; }
                    Items.Add(new ListItem(value, value));
                }
                base.SelectedValue = value;
            }
        }

        /// <summary>The user may clear the combo: a posted blank that the list lacks is added to it and chosen.</summary>
        protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            if (postCollection[postDataKey] == "" && Items.FindByValue("") == null)
                Items.Insert(0, new ListItem("", ""));
            return base.LoadPostData(postDataKey, postCollection);
        }

        /// <summary>Items that come again after ClearItems show the value chosen before, when they hold it.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (clearedValue != null && Items.FindByValue(clearedValue) != null)
                base.SelectedValue = clearedValue;
        }

        /// <summary>A statement whose rows (value, text) fill the list, after a blank item, on every request.</summary>
        public string SQL { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!string.IsNullOrEmpty(SQL))
                TComboBox.SetComboBox("DBERP", this, SQL, true);
        }
    }

    public class gtNumTextBox : TextBox
    {
        public double Value
        {
            get { return CMISproConvert.StrToFloat(Text.Trim(), 0); }
            set { Text = value.ToString(CultureInfo.InvariantCulture); }
        }
    }

    public delegate void MenuItemClickEventHandler(object sender, string ItemIndex);

    /// <summary>A button with an optional menu (MenuItems, comma separated, "text" or "text=key"); an item posts back its key, else its index.</summary>
    public class gtToolButton : Button, IPostBackEventHandler
    {
        public string MenuItems { get; set; }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public event MenuItemClickEventHandler MenuItemClick;

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            if (string.IsNullOrEmpty(eventArgument))
            {
                OnClick(EventArgs.Empty);
                OnCommand(new CommandEventArgs(CommandName, CommandArgument));
            }
            else if (MenuItemClick != null)
                MenuItemClick(this, eventArgument);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (string.IsNullOrEmpty(MenuItems)) return;
            string[] items = MenuItems.Split(',');
            writer.Write("<span class=\"gtMenu\">");
            for (int i = 0; i < items.Length; i++)
            {
                string[] item = items[i].Split(new[] { '=' }, 2);
                writer.Write("<a href=\"javascript:" + Page.ClientScript.GetPostBackEventReference(this, item.Length > 1 ? item[1] : i.ToString(), true).Replace("\"", "&quot;") + "\">" + item[0] + "</a> ");
            }
            writer.Write("</span>");
        }
    }

    /// <summary>A grid whose rows are selected by a click (postback "Select$n").</summary>
    public class gtGridView : GridView
    {
        protected override void Render(HtmlTextWriter writer)
        {
            foreach (GridViewRow row in Rows)
                if (row.RowType == DataControlRowType.DataRow)
                    row.Attributes["onclick"] = Page.ClientScript.GetPostBackEventReference(this, "Select$" + row.RowIndex, true);
            base.Render(writer);
        }
    }

    /// <summary>A file upload that saves the posted file into a server folder and keeps its path.</summary>
    public class gtAsyncFileUpload : FileUpload
    {
        public enum DFileSaveType
        {
            地址方式保存到指定文件夹
        }

        public DFileSaveType FileSaveType { get; set; }

        /// <summary>Allowed extensions, comma separated (e.g. "XLS").</summary>
        public string Filter { get; set; }

        public string FilePath
        {
            get { return (string)ViewState["FilePath"] ?? ""; }
            private set { ViewState["FilePath"] = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!HasFile) return;
            string extension = Path.GetExtension(FileName).TrimStart('.');
            if (!string.IsNullOrEmpty(Filter) && Array.FindIndex(Filter.Split(','), f => f.Trim().Equals(extension, StringComparison.OrdinalIgnoreCase)) < 0)
                return;
            string path = FileService.CombineTempPath(Guid.NewGuid().ToString("N") + Path.GetExtension(FileName));
            PostedFile.SaveAs(path);
            FilePath = path;
        }
    }
}
