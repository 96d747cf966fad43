/// <summary>
/// A CodedText of Kind 0 whose text form comes from a shared format string. FromString rebuilds one
/// from text split on '~' into a number, then a name.
/// </summary>
sealed class CodedLabel : CodedText
{
	private CodedLabel()
	{
		Kind = 0;
	}

	public static CodedLabel Blank = new CodedLabel { Name = string.Empty };
	public static CodedLabel Unknown = new CodedLabel { Code = 1, Name = string.Empty };

	public override string ToString()
	{
		return string.Format(LOCATION_AREA_CODE_RESULT_STRING, Code, Name);
	}

	public static CodedLabel FromString(string data)
	{
		string[] expression = data.Split('~');
		return new CodedLabel { Code = IntNumberParser.ParseInt(expression[0]), Name = expression[1] };
	}
}
