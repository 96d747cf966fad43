/*
 * Extension helpers over DataColumnCollection: two ways to send columns to
 * ColumnHelpers.HideColumn, an array snapshot, and a case-exact name check.
 */
using System;
using System.Data;

internal static class ColumnExtensions
{
	/// <summary>
	/// Hides count consecutive columns from start; every index must lie inside the collection, or
	/// the indexer throws.
	/// </summary>
	public static void DropColumnRange(this DataColumnCollection columns, int start, int count)
	{
		int i = 0;
		while (i < count)
		{
			ColumnHelpers.HideColumn(columns[start]);
			i++;
			start++;
		}
	}

	public static void DropColumns(this DataColumnCollection columns, int[] indexes)
	{
		for (int i = 0; i < indexes.Length; i++)
		{
			ColumnHelpers.HideColumn(columns[indexes[i]]);
		}
	}

	public static DataColumn[] ToArray(this DataColumnCollection columns)
	{
		DataColumn[] array = new DataColumn[columns.Count];
		columns.CopyTo(array, 0);
		return array;
	}

	public static bool HasColumn(this DataColumnCollection columns, string name)
	{
		// DataColumnCollection.Contains ignores case, so the second comparison demands an
		// exact-case match.
		return columns.Contains(name) && columns[name].ColumnName == name;
	}
}
