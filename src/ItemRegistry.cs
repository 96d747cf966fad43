/*
 * Loads the LocationPin table from the items database into a map from id to a name pair, once,
 * when the class is first used.
 */
using System.Collections.Generic;
using System.Data;

static class ItemRegistry
{
	public static Dictionary<int, NamePair> ItemsById;

	static ItemRegistry()
	{
		bool dataFound = SqliteHelper.QueryFile(AppPaths.ItemsTableFile, "SELECT * FROM LocationPin;", LoadItems);

		if(!dataFound)
		{
			// When QueryFile reports false, an empty map is set so ItemsById is never left null.
			ItemsById = new Dictionary<int,NamePair>(0);
		}
	}

	internal static void LoadItems(DataTable dt)
	{
		DataRowCollection rows = dt.Rows;
		ItemsById = new Dictionary<int, NamePair>(rows.Count);

		for(int i = 0; i < rows.Count; i++)
		{
			DataRow dr = rows[i];
			// Columns 0 to 2 must hold an int and two strings; Add throws if an id repeats.
			ItemsById.Add((int)dr[0], new NamePair((string)dr[1], (string)dr[2]));
		}
	}
}
