/// <summary>
/// Loads every row of the FIPS table, queried from AppPaths.LayoutFile through
/// SqliteHelper.QueryFile, into CodeNames once, when the class is first used. The integer in column
/// 0 becomes the key and the text in column 1 the value; when the query reports failure the map is
/// left empty.
/// </summary>
static class CodeNameLookup
{
    public static System.Collections.Generic.Dictionary<int, string> CodeNames;

    static CodeNameLookup()
    {
        string query = "select * from FIPS";
        if (SqliteHelper.QueryFile(AppPaths.LayoutFile, query, LoadCodeNames) == false)
        {
            CodeNames = new System.Collections.Generic.Dictionary<int, string>(0);
        }
    }

    internal static void LoadCodeNames(System.Data.DataTable table)
    {
        System.Data.DataRowCollection rows = table.Rows;
        CodeNames = new System.Collections.Generic.Dictionary<int, string>(rows.Count);
        for (int index = 0; index < rows.Count; index++)
        {
            System.Data.DataRow row = rows[index];
            // The casts need the columns to hold int and string values, and a repeated key makes
            // Add throw.
            CodeNames.Add((int)row[0], (string)row[1]);
        }
    }
}
