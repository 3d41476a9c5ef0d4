// Stand-in for the toolkit's DataScript engine (Toolkit.Scripting.DataScript), which is not part of
// this repository. It runs no script language: the script element carries a table written in plain XML,
//
//   <script>
//     <column name="Fruit" type="string"/> <column name="Qty" type="int"/>
//     <row><cell>Apples</cell><cell>30</cell></row>
//   </script>
//
// (elements matched by local name; types string, int, double, bool, datetime; values in the invariant
// culture), and running it returns that table as a System.Data.DataTable, the input the SVG charts take.

namespace Toolkit.Scripting.DataScript.Model
{
    using System.Data;

    public class Script
    {
        public DataTable Table { get; set; }
    }
}

namespace Toolkit.Scripting.DataScript.Engines
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Toolkit.Core.CodeGen;
    using Toolkit.Scripting.DataScript.Model;

    public static class ParseScriptFromXml
    {
        public static Script Parse(XElement elm, Context context)
        {
            DataTable table = new DataTable();
            foreach (XElement col in elm.Elements().Where(e => e.Name.LocalName == "column"))
            {
                table.Columns.Add((string)col.Attribute("name"), _GetType((string)col.Attribute("type") ?? "string"));
            }

            foreach (XElement row in elm.Elements().Where(e => e.Name.LocalName == "row"))
            {
                object[] cells = row.Elements().Select((c, i) => Convert.ChangeType(c.Value, table.Columns[i].DataType, CultureInfo.InvariantCulture)).ToArray();
                table.Rows.Add(cells);
            }

            return new Script() { Table = table };
        }

        private static Type _GetType(string name)
        {
            switch (name.ToLower())
            {
                case "string": return typeof(string);
                case "int": return typeof(int);
                case "double": return typeof(double);
                case "bool": return typeof(bool);
                case "datetime": return typeof(DateTime);
                default: throw new Exception(string.Format("DataScript: unknown column type '{0}'", name));
            }
        }
    }

    public static class ExecuteScript
    {
        public static object Run(Script script)
        {
            return script.Table;
        }
    }
}
