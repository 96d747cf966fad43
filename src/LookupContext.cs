/*
 * Holds the key, the grouped rows and four columns that one row lookup uses together.
 */
using System.Data;
using System.Linq;

sealed class LookupContext
{
	public string Key;
	public ILookup<string, DataRow> RowsByKey;
	public DataColumn KeyColumn;
	public DataColumn SourceColumn;
	public DataColumn TargetColumn;
	public DataColumn ResultColumn;
}
