/*
 * Copies a data row's values, cast to string, into a caller's array of at least equal length.
 */
using System.Data;

internal static class DataRowExtensions
{
    public static void CopyRowTo(this DataRow row, string[] target)
    {
        object[] items = row.ItemArray;
        for (int i = 0; i < items.Length; i++)
        {
            target[i] = (string)items[i];
        }
    }
}
