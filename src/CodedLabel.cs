sealed class CodedLabel : CodedText
{
	private CodedLabel()
	{
		cqk = 0;
	}

	/// <summary>
	/// Blank has code 0 and Unknown code 1, both with empty text.
	/// </summary>
	public static CodedLabel Blank = new CodedLabel { cqm = string.Empty };
	public static CodedLabel Unknown = new CodedLabel { cql = 1, cqm = string.Empty };

	public override string ToString()
	{
		return string.Format(LOCATION_AREA_CODE_RESULT_STRING, cql, cqm);
	}

	public static CodedLabel FromString(string data)
	{
		// Expects "code~text"; input without a tilde throws on expression[1].
		string[] expression = data.Split('~');
		return new CodedLabel { cql = IntNumberParser.ParseInt(expression[0]), cqm = expression[1] };
	}
}
