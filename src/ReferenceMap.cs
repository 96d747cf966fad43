// Sender IDs to the names they stand for, keyed by CodeLocator's base-36 encoding.
using System.Collections.Generic;
using System.Data;

static class ReferenceMap
{
	/// <summary>
	/// Empty when the table cannot be read.
	/// </summary>
	public static readonly Dictionary<long, string> Entries = new Dictionary<long, string>();

	static ReferenceMap()
	{
		SqliteHelper.QueryFile(AppPaths.AdministrativeDataFile, "SELECT code, name FROM SenderId;", table =>
		{
			foreach (DataRow row in table.Rows)
			{
				Entries.Add((long)row[0], (string)row[1]);
			}
		});
	}
}
