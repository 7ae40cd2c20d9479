// Stands in for the platform's query conditions (BraraRia.N_MODEL.Page): named fields that a
// query dialog fills and its list reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraraRia.N_MODEL.Page
{
    public class TQueryField
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Value { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public class TBaseNamedQuery
    {
        internal readonly List<TQueryField> Fields = new List<TQueryField>();

        public void AddFieldDefs(string name, string caption)
        {
            AddFieldDefs(name, caption, true);
        }

        /// <summary>A field shown among the conditions or not.</summary>
        public void AddFieldDefs(string name, string caption, bool visible)
        {
            Fields.Add(new TQueryField { Name = name, Caption = caption, Visible = visible });
        }

        public TQueryField FieldByName(string name)
        {
            return Fields.First(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
