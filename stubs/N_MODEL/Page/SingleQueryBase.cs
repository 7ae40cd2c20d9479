// Stands in for the platform's query dialog (BraraRia.N_MODEL.Page): the controls of
// CurQueryTable fill the fields of CurQueryEntity whose names their ids carry after the
// three-letter prefix (txtXLXHID -> XLXHID; labels aside); OK keeps them in the session for the module's list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraraRia.N_MODEL.Page
{
    public class SingleQueryBase : TBasePage
    {
        public MasterSingleQuery CurMaster { get; set; }
        public Table CurQueryTable { get; set; }
        public TBaseNamedQuery CurQueryEntity { get; set; }

        /// <summary>On the first load, fills the dependent lists, then shows the stored conditions.</summary>
        protected void InitPage()
        {
            CurMaster.ToolbarClick += Toolbar;
            if (IsPostBack) return;
            SetComboxItems();
            Dictionary<string, string> stored = Session[QueryKey] as Dictionary<string, string>;
            if (stored == null) return;
            foreach (TQueryField field in CurQueryEntity.Fields)
            {
                Control control = QueryControl(field.Name);
                if (control != null && stored.ContainsKey(field.Name))
                    EntityManager.SetValue(control, stored[field.Name]);
            }
        }

        protected virtual void SetComboxItems()
        {
        }

        protected virtual bool QueryLogicValid()
        {
            return true;
        }

        private Control QueryControl(string field)
        {
            return Controls(CurQueryTable).FirstOrDefault(c => c.ID != null && c.ID.Length > 3 && !(c is Label)
                && c.ID.Substring(3).Equals(field, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<Control> Controls(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        private void Toolbar(string command)
        {
            if (command != "OK" || !QueryLogicValid()) return;
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (TQueryField field in CurQueryEntity.Fields)
            {
                Control control = QueryControl(field.Name);
                field.Value = control == null ? "" : control is CheckBox check ? check.Checked.ToString() : EntityManager.GetValue(control);
                values[field.Name] = field.Value;
            }
            Session[QueryKey] = values;
            DialogOperationScript script = new DialogOperationScript(this);
            script.ClickOwnerButton(PageParam.GetRTrimString("OwnerButton"));
            script.CloseSelf();
            script.Execute();
        }
    }
}
