using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// DataTable helpers: row enumeration, the source name used for export sheet names, and the
/// column-joining table rules.
/// </summary>
internal static class DataTableHelpers
{
    public static IEnumerable<DataRow> AsRowEnumerable(DataTable table)
    {
        return table.AsEnumerable();
    }

    /// <summary>
    /// Stored under "name", which SpreadsheetExporter takes as the sheet name.
    /// </summary>
    public static void SetSourceName(DataTable table, string name)
    {
        table.ExtendedProperties["name"] = name;
    }

    /// <summary>
    /// Joins the non-empty values of columns, with separator, into target (added when missing),
    /// then removes the other columns.
    /// </summary>
    public static void MergeColumns(DataTable table, string[] columns, string target, string separator)
    {
        DataColumnCollection dtCol = table.Columns;
        if (!dtCol.Contains(target)) dtCol.Add(target, typeof(string)).SetOrdinal(dtCol[columns[0]].Ordinal);
        DataColumn[] sources = columns.Select(name => dtCol[name]).ToArray();
        foreach (DataRow row in table.Rows)
        {
            row[target] = string.Join(separator, sources.Select(column => row[column] as string).Where(value => !string.IsNullOrEmpty(value)));
        }
        foreach (DataColumn column in sources)
        {
            if (column.ColumnName != target) dtCol.Remove(column);
        }
    }

    /// <summary>
    /// Appends other's values to column's with separator, then removes other.
    /// </summary>
    public static void ConcatColumns(DataTable table, string column, string other, string separator)
    {
        MergeColumns(table, new[] { column, other }, column, separator);
    }

    /// <summary>
    /// Puts other's values before column's with separator, then removes other.
    /// </summary>
    public static void ConcatColumnsReversed(DataTable table, string column, string other, string separator)
    {
        MergeColumns(table, new[] { other, column }, column, separator);
    }
}
