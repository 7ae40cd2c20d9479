// Stands in for the platform's combo filler (BraraRia.N_MISPRO.Utility).
using System.Data;
using System.Web.UI.WebControls;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MISPRO.Utility
{
    public static class TComboBox
    {
        /// <summary>Fills the combo with the statement's rows (value, text), keeping the current choice.</summary>
        public static void SetComboBox(string dbName, ListControl combo, string sql, bool addEmptyItem)
        {
            TDatabase db = TContextDatabases.GetDatabase(dbName);
            TSQL query = new TSQL(db);
            query.Add(sql);
            string selected = combo.SelectedValue;
            combo.Items.Clear();
            if (addEmptyItem) combo.Items.Add(new ListItem("", ""));
            foreach (DataRow row in db.OpenDataSet(query).Tables[0].Rows)
                combo.Items.Add(new ListItem(row[1].ToString().Trim(), row[0].ToString().Trim()));
            ListItem item = combo.Items.FindByValue(selected);
            if (item != null) combo.SelectedValue = selected;
        }
    }
}
