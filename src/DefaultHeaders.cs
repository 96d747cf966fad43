/// <summary>
/// Five default header names, of which the last three are empty strings.
/// </summary>
internal static class DefaultHeaders
{
	public static readonly string[] DefaultNames = new string[]
	{
		"File",
		"DirectorySize",
		string.Empty,
		string.Empty,
		string.Empty
	};
}
