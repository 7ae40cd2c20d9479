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
    }

    public class TBaseNamedQuery
    {
        internal readonly List<TQueryField> Fields = new List<TQueryField>();

        public void AddFieldDefs(string name, string caption)
        {
            Fields.Add(new TQueryField { Name = name, Caption = caption });
        }

        /// <summary>A field shown among the conditions or not; the stand-in's dialogs show no field list.</summary>
        public void AddFieldDefs(string name, string caption, bool visible)
        {
            AddFieldDefs(name, caption);
        }

        public TQueryField FieldByName(string name)
        {
            return Fields.First(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
