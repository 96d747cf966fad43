/*
 * Loads an integer-keyed table of code pairs from the keymap database once, in the static
 * constructor. The query passes the same encoded id as ValueClassifier's, and an empty table is
 * used when the query reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using static StringDecoder;

internal static class ValueLookup
{
    public static Dictionary<int, CodePair> Items;
    static ValueLookup()
    {
        if (!SqliteHelper.QueryFile(AppPaths.KeymapFile, Decode(-1747112081), LoadItems))
        {
            Items = new Dictionary<int, CodePair>(0);
        }
    }

    internal static void LoadItems(DataTable table)
    {
        // Resolves the column objects once, outside the row loop.
        var keyColumn = table.Columns[Decode(-1747118163)];
        var firstColumn = table.Columns[Decode(-1747118170)];
        var secondColumn = table.Columns[Decode(-1747118123)];
        var rows = table.Rows;
        Items = new Dictionary<int, CodePair>(rows.Count);
        for (int index = 0; index < rows.Count; index++)
        {
            var row = rows[index];
            // Each key maps to CodePair.Of(first, second); a duplicate key makes Add throw and
            // ends the load.
            Items.Add((int)row[keyColumn], CodePair.Of((int)row[firstColumn], (int)row[secondColumn]));
        }
    }
}
