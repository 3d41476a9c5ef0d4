namespace Toolkit.DAL.Sets
{
    using System.Collections.Generic;

    /// <summary>
    /// A table's row: its cells in the order of the table's columns.
    /// </summary>
    public class TableRow : List<object>
    {
    }
}
