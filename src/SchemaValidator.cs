/*
 * Checks that a DataTable has exactly four columns, named in order for the top-left and
 * bottom-right longitude and latitude of a box.
 */
using System.Data;

static class SchemaValidator
{
    public static bool HasExpectedColumns(DataTable table)
    {
        var columns = table.Columns;
        return columns.Count == 4 &&
            columns[0].ColumnName == "Longitude_Top_Left" &&
            columns[1].ColumnName == "Latitude_Top_Left" &&
            columns[2].ColumnName == "Longitude_Bottom_Right" &&
            columns[3].ColumnName == "Latitude_Bottom_Right";
    }
}
