// A 10-digit number of a special series (neither mobile nor landline), named from a small table.
using System.Collections.Generic;
using System.Data;
using System.Linq;

sealed class TrunkEntry : CodedText
{
	/// <summary>
	/// Series prefix (2 to 5 digits) to its name; empty when the table cannot be read.
	/// </summary>
	static readonly Dictionary<int, string> series = new Dictionary<int, string>();

	static TrunkEntry()
	{
		SqliteHelper.QueryFile(AppPaths.AdministrativeDataFile, "SELECT prefix, name FROM TrunkSeries;", table =>
		{
			foreach (DataRow row in table.Rows)
			{
				series.Add((int)row[0], (string)row[1]);
			}
		});
	}

	private TrunkEntry()
	{
		Kind = 8;
	}

	/// <summary>
	/// Claims the number when its first 2 to 5 digits are a listed series; the shortest listed
	/// prefix wins.
	/// </summary>
	public static bool TryParse(string text, out CodedText value, bool validate)
	{
		value = null;
		if (validate && (text == null || text.Length != 10 || !text.All(CharClassifier.IsDigit)))
		{
			return false;
		}
		for (int length = 2; length <= 5; length++)
		{
			int code = IntNumberParser.ParseInt(text, 0, length);
			if (series.TryGetValue(code, out string name))
			{
				value = new TrunkEntry { Code = code, Name = name };
				return true;
			}
		}
		return false;
	}

	public override string ToString()
	{
		return string.Format(LOCATION_AREA_CODE_RESULT_STRING, Code, Name);
	}

	/// <summary>
	/// Expects "code~text"; input without a tilde throws.
	/// </summary>
	public static TrunkEntry Parse(string text)
	{
		string[] parts = text.Split('~');
		return new TrunkEntry { Code = IntNumberParser.ParseInt(parts[0]), Name = parts[1] };
	}
}
