// Mobile number series (the first five digits) to their circle and operator.
using System.Collections.Generic;
using System.Data;

static class MobileSeries
{
	/// <summary>
	/// Empty when the table cannot be read; a duplicate series makes the load throw.
	/// </summary>
	public static readonly Dictionary<int, CodePair> Entries = new Dictionary<int, CodePair>();

	static MobileSeries()
	{
		SqliteHelper.QueryFile(AppPaths.AdministrativeDataFile, "SELECT series, circle, operator FROM MobileSeries;", table =>
		{
			foreach (DataRow row in table.Rows)
			{
				Entries.Add((int)row[0], CodePair.Of((int)row[1], (int)row[2]));
			}
		});
	}
}
