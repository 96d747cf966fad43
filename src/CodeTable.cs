/*
 * Maps band labels to their positions 0 to 4 in one table and back; index 0, the empty label, also
 * stands for any unrecognised label or index.
 */
using System;

static class CodeTable
{
	static string[] BandStrings = new string[] {string.Empty, "2G", "3G", "4G", "5G"};

	public static int GetCodeIndex(string value)
	{
		int index =  Array.IndexOf(BandStrings, value);
		// A label not in the table, including null, falls back to 0 instead of -1, so callers
		// always get a usable index.
		if(index == -1)
		{
			return 0;
		}
		return index;
	}

	public static string GetCodeLabel(int value)
	{
		if(value < 0 || value > 4)
		{
			return string.Empty;
		}
		return BandStrings[value];
	}
}
