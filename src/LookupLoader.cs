/*
 * Loads category names from a SQLite file once, the first time the class is used, into two static
 * dictionaries. If QueryFile reports failure, both are set to empty dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

internal static class LookupLoader
{
	public static Dictionary<int, string[]> GroupedNames;

	public static Dictionary<string, string> CodeNames;

	static LookupLoader()
	{
		if (!SqliteHelper.QueryFile(AppPaths.CategoriesFile, StringDecoder.Decode(-1747112081), LookupLoader.LoadRows))
		{
			LookupLoader.GroupedNames = new Dictionary<int, string[]>(0);
			LookupLoader.CodeNames = new Dictionary<string, string>(0, StringComparer.Ordinal);
		}
	}

	/// <summary>
	/// Expects column 0 to be an int group id, column 1 a string code and column 2 its name.
	/// Example: rows (1,"a","A") and (1,"b","B") give GroupedNames[1] = {"a","b"} and CodeNames
	/// {"a":"A","b":"B"}. A repeated code makes Add throw ArgumentException.
	/// </summary>
	internal static void LoadRows(DataTable table)
	{
		DataRowCollection rows = table.Rows;
		LookupLoader.GroupedNames = new Dictionary<int, string[]>(rows.Count);
		LookupLoader.CodeNames = new Dictionary<string, string>(rows.Count, StringComparer.Ordinal);
		IEnumerable<IGrouping<int, string>> groups = from dataRow in DataTableHelpers.AsRowEnumerable(table)
		group (string)dataRow[1] by (int)dataRow[0];
		foreach (IGrouping<int, string> group in groups)
		{
			LookupLoader.GroupedNames.Add(group.Key, group.ToArray());
		}
		for (int i = 0; i < rows.Count; i++)
		{
			DataRow row = rows[i];
			LookupLoader.CodeNames.Add((string)row[1], (string)row[2]);
		}
	}
}
