/*
 * Table value: a header of columns, each with a name, a label and type text, and rows of values.
 * It prints as one list of lists, the first holding the quoted column labels and the rest the
 * rows' printed values.
 */
namespace Toolkit.Runtime.Values
{
    using System.Collections.Generic;
    using System.Linq;
    using Toolkit.Core.Extensions;

    public class VTable : AValue
    {
        public IList<VTableCol> Header { get; private set; }

        public IList<VTableRow> Rows { get; private set; }

        public VTable()
        {
            Header = new List<VTableCol>();
            Rows = new List<VTableRow>();
        }

        public override string ToString()
        {
            return new[] { Header.UnparseToString("[", "]", ", ", c => new VString(c.Label).ToString()) }
                .Concat(Rows.Select(r => r.Value.UnparseToString("[", "]", ", ", v => v.ToString())))
                .UnparseToString("[", "]", ", ", s => s);
        }
    }

    public class VTableCol
    {
        public string Name { get; private set; }

        public string Label { get; private set; }

        /// <summary>
        /// The type is kept as text and is not parsed into a type object.
        /// </summary>
        public string Type { get; private set; }

        public VTableCol(string name, string label, string type)
        {
            Name = name;
            Label = label;
            Type = type;
        }
    }

    public class VTableRow
    {
        /// <summary>
        /// Cells are not checked against the header's length.
        /// </summary>
        public IList<AValue> Value { get; private set; }

        public VTableRow()
        {
            Value = new List<AValue>();
        }
    }
}
