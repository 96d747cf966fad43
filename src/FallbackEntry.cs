using System;

internal sealed class FallbackEntry : CodedText
{
	public FallbackEntry()
	{
		this.cqk = 9;
	}

	public override string Describe()
	{
		return string.Format("DIR|{0} {1}", this.cql, this.cqm);
	}

	public static FallbackEntry FromString(string text)
	{
		string[] array = text.Split(new char[]
		{
			'~'
		});
		return new FallbackEntry
		{
			cql = IntNumberParser.ParseInt(array[0]),
			cqm = array[1]
		};
	}
}
