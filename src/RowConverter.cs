using System.Data;
using Telerik.WinControls.UI;

/// <summary>
/// Gives the DataRow a grid row is bound to.
/// </summary>
internal static class RowConverter
{
    public static DataRow getRow(GridViewRowInfo row)
    {
        return ((DataRowView)row.DataBoundItem).Row;
    }
}
