/*
 * Loads network codes from a SQLite file once, on first use, into two static dictionaries keyed by
 * the same code. Entries holds a pair built from columns 1 and 2, and CodeMap holds column 3. If
 * QueryFile reports failure, both are set to empty dictionaries; CodeValidator.IsKnownCode reads
 * Entries.
 */
using System.Collections.Generic;
using System.Data;

internal static class NetworkTable
{
	public static Dictionary<int, CodePair> Entries;

	public static Dictionary<int, int> CodeMap;

	static NetworkTable()
	{
		if (!SqliteHelper.QueryFile(AppPaths.UnitsFile, StringDecoder.Decode(-1747112081), NetworkTable.LoadEntries))
		{
			NetworkTable.Entries = new Dictionary<int, CodePair>(0);
			NetworkTable.CodeMap = new Dictionary<int, int>(0);
		}
	}

	/// <summary>
	/// Columns 0 to 3 must all be ints. A duplicate code makes Add throw and stops the load
	/// partway.
	/// </summary>
	internal static void LoadEntries(DataTable table)
	{
		DataRowCollection rows = table.Rows;
		NetworkTable.Entries = new Dictionary<int, CodePair>(rows.Count);
		NetworkTable.CodeMap = new Dictionary<int, int>(rows.Count);
		for (int i = 0; i < rows.Count; i++)
		{
			DataRow dataRow = rows[i];
			int code = (int)dataRow[0];
			NetworkTable.Entries.Add(code, CodePair.Of((int)dataRow[1], (int)dataRow[2]));
			NetworkTable.CodeMap.Add(code, (int)dataRow[3]);
		}
	}
}
