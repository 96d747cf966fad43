/*
 * Reshapes a DataTable using rules read once from the rules file. LoadRules parses each
 * "DataTable" section into a column list and a list of setting arrays, and caches the outcome,
 * including failure. ApplyRules finds the first rule whose column names match the table's exactly
 * and in order, runs its settings in file order, and returns true. With no match or no rules it
 * returns false. The duplicate-removal helpers share ignoredOrdinals with GetRowKey, so each fills
 * it before grouping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SharpConfig;

static class TableRuleEngine
{
	static bool rulesLoaded;
	static List<LocalizedNames> ruleTables;
	static int[] ignoredOrdinals;

	static bool LoadRules()
	{
		if(rulesLoaded)
		{
			return ruleTables != null && ruleTables.Count != 0;
		}

		// Set before parsing, so a missing or broken file is read only once; later calls just
		// report whether any rules exist.
		rulesLoaded = true;
		if(File.Exists(AppPaths.RulesFile))
		{
			try
			{
				Configuration dataSortConfig = ConfigLoader.LoadConfiguration(AppPaths.RulesFile);

				ruleTables = new List<LocalizedNames>(dataSortConfig.SectionCount);
				foreach(Section section in dataSortConfig.GetSectionsNamed("DataTable"))
				{
					LocalizedNames table = new LocalizedNames();
					table.Names = section["columns"].StringValueArray;
					// Each "setting" is an array whose first entry names the action and whose
					// remaining entries are its arguments, such as RENAME, old name, new name.
					table.NameGroups = section.GetSettingsNamed("setting").Select(i => i.StringValueArray).ToArray();
					ruleTables.Add(table);
				}
				return ruleTables.Count != 0;
			}
			catch
			{
				// Any parse error leaves ruleTables null, so this call and every later call return
				// false.
				ruleTables = null;
			}
		}
		return false;
	}

	public static bool ApplyRules(DataTable dt)
	{
		if(!LoadRules())
		{
			return false;
		}

		DataColumnCollection dtCol = dt.Columns;
		string[] currentCols = new string[dtCol.Count];

		for(int j = 0; j < dtCol.Count; j++)
		{
			currentCols[j] = dtCol[j].ColumnName;
		}

		for(int i = 0; i < ruleTables.Count; i++)
		{
			var validColumn = ruleTables[i];

			// A rule applies only if the column count and every name match by position; l reaches
			// Names.Length only when no name differed.
			if(validColumn.Names.Length == currentCols.Length)
			{
				int l = 0;
				for(; l < validColumn.Names.Length; l++)
				{
					if(validColumn.Names[l] != currentCols[l])
					{
						break;
					}
				}

				if(l == validColumn.Names.Length)
				{
					for(int k = 0; k < validColumn.NameGroups.Length; k++)
					{
						var currentSetting = validColumn.NameGroups[k];

						// Action names are matched case-insensitively and unknown names are
						// skipped. Steps run in order, so later steps see columns renamed or
						// removed by earlier ones.
						switch(currentSetting[0].ToUpper())
						{
							case "SPLIT":
								DataTableHelpers.MergeColumns(dt, currentSetting[1].Split('|'), currentSetting[2], currentSetting[3]);
								break;
							case "SPLIT2":
								DataTableHelpers.ConcatColumns(dt, currentSetting[1], currentSetting[2], currentSetting[3]);
								break;
							case "SPLITR":
								DataTableHelpers.ConcatColumnsReversed(dt, currentSetting[1], currentSetting[2], currentSetting[3]);
								break;
							case "RENAME":
								dt.Columns[currentSetting[1]].ColumnName = currentSetting[2];
								break;
							case "DELETE":
								dt.Columns.Remove(currentSetting[1]);
								break;
							case "SYMBOLS":
								CleanWhitespace(dt, currentSetting[1]);
								break;
							case "TRANSFER":
								FillEmpty(dt, currentSetting[1], currentSetting[2]);
								break;
							case "UNIQUE":
								RemoveDuplicates(dt, currentSetting[1].Split('|'));
								break;
							case "DELETEIF":
								RemoveDuplicatesWithValue(dt, currentSetting[1], currentSetting[2].Split('|'));
								break;
						}
					}
					// Only the first matching rule is applied.
					return true;
				}
			}
		}

		return false;
	}

	static void RemoveDuplicatesWithValue(DataTable dt, string col, string[] condCols)
	{
		int index;
		DataRowCollection dtRow = dt.Rows;
		DataColumnCollection dtCol = dt.Columns;
		// Rows whose value in col is empty are never removed. The remaining rows are grouped on
		// every column except condCols, and all but the first row of each group are removed.
		ignoredOrdinals = new int[condCols.Length];
		for(index = 0; index < condCols.Length; index++)
		{
			ignoredOrdinals[index] = dtCol[condCols[index]].Ordinal;
		}
		DataColumn column = dtCol[col];

		var query = DataTableHelpers.AsRowEnumerable(dt).Where(row => (string)row[column] != string.Empty).GroupBy(GetRowKey, StringComparer.Ordinal).SelectMany(i => i.Skip(1));

		foreach(var item in query)
		{
			dtRow.Remove(item);
		}
	}

	static void RemoveDuplicates(DataTable dt, string[] columns)
	{
		int i;
		DataRowCollection dtRow = dt.Rows;
		DataColumnCollection dtCol = dt.Columns;
		ignoredOrdinals = new int[columns.Length];

		for(i = 0; i < columns.Length; i++)
		{
			ignoredOrdinals[i] = dtCol[columns[i]].Ordinal;
		}

		// The listed columns are left out of the comparison, so rows equal in every other column
		// count as duplicates; GroupBy keeps the first row of each group in table order.
		var query = DataTableHelpers.AsRowEnumerable(dt).GroupBy(GetRowKey, StringComparer.Ordinal).SelectMany(group => group.Skip(1));

		foreach(var item in query)
		{
			dtRow.Remove(item);
		}
	}

	static string GetRowKey(DataRow dataRow)
	{
		// ItemArray returns a new array, so blanking the ignored columns below leaves the row
		// itself unchanged.
		object[] values = dataRow.ItemArray;
		for(int k = 0; k < ignoredOrdinals.Length; k++)
		{
			// For example, "ab","c" gives the key "2:ab1:c", while "a","bc" gives "1:a2:bc".
			values[ignoredOrdinals[k]] = string.Empty;
		}
		// Each value is led by its length, so "ab"+"c" and "a"+"bc" give different keys.
		return string.Concat(values.Select(value => value.ToString().Length + ":" + value));
	}

	static void CleanWhitespace(DataTable dt, string col)
	{
		DataRowCollection dataRowCollection = dt.Rows;
		DataColumn dataColumn = dt.Columns[col];
		for(int i = 0; i < dataRowCollection.Count; i++)
		{
			DataRow dataRow = dataRowCollection[i];
			// Line feeds are removed outright, while tabs, carriage returns, form feeds, vertical
			// tabs and non-breaking spaces become spaces; for example, "a\r\nb" becomes "a b".
			dataRow[dataColumn] = ((string)dataRow[dataColumn]).Replace("\n", null).Replace("\t", " ").Replace("\r", " ").Replace("\f", " ").Replace("\v", " ").Replace("\xA0", " ");
		}
	}

	static void FillEmpty(DataTable dt, string target, string source)
	{
		int k;
		DataRow dataRow;
		DataRowCollection dataRowCollection = dt.Rows;
		DataColumn col1 = dt.Columns[target];
		DataColumn col2 = dt.Columns[source];
		for(k = 0; k < dataRowCollection.Count; k++)
		{
			dataRow = dataRowCollection[k];
			// Only cells exactly equal to the empty string take the source column's value; cells
			// with any other value are left alone.
			if((string)dataRow[col1] == string.Empty)
			{
				dataRow[col1] = dataRow[col2];
			}
		}
	}
}
