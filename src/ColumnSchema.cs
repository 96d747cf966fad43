/// <summary>
/// Two parallel arrays describing eleven columns; the name and the type at the same index belong
/// together, so the arrays must be edited in step.
/// </summary>
static class ColumnSchema
{
    public static string[] ColumnNames = new string[]{ "AFR", "CallArea", "CCC", "CCCpx10", "CellSector", "CELLTOWER", "LastUsed", "Lat", "Long", "RECID", "TUPRX_ID" };

    public static System.Type[] ColumnTypes = new System.Type[]{ typeof (string), typeof (string), typeof (int), typeof (string), typeof (int), typeof (int), typeof (string), typeof (string), typeof (long), typeof (long), typeof (long) };
}
