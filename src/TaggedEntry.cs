// A short code (a service number such as 100), named from the FIPS table.
sealed class TaggedEntry : CodedText
{
	public TaggedEntry()
	{
		Kind = 7;
	}

	public override string ToString()
	{
		return string.Format(LOCATION_AREA_CODE_RESULT_STRING, Code, Name);
	}

	/// <summary>
	/// Expects "code~text"; input without a tilde throws.
	/// </summary>
	public static TaggedEntry Parse(string text)
	{
		string[] parts = text.Split('~');
		return new TaggedEntry { Code = IntNumberParser.ParseInt(parts[0]), Name = parts[1] };
	}
}
