/*
 * Holds tabular data as a list of column labels and a list of rows. Both lists are created empty
 * and cannot be reassigned, only filled.
 */
namespace Toolkit.DAL.Sets
{
    using System.Collections.Generic;

    /// <summary>
    /// A table of rows under a header of labelled columns.
    /// </summary>
    public class Table
    {
        #region Properties

        public IList<TableColumn> Header { get; private set; }

        public IList<TableRow> Rows { get; private set; }

        #endregion

        #region Constructor

        public Table()
        {
            Header = new List<TableColumn>();
            Rows = new List<TableRow>();
        }

        #endregion
    }

    /// <summary>
    /// A column is identified by its label alone.
    /// </summary>
    public class TableColumn
    {
        public string Label { get; set; }

        public TableColumn(string label)
        {
            Label = label;
        }
    }
}
