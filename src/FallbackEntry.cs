/*
 * CodedText of kind 9 that is rebuilt from '~'-separated text holding a code and a name; Describe
 * prints both.
 */
using System;

internal sealed class FallbackEntry : CodedText
{
	public FallbackEntry()
	{
		this.Kind = 9;
	}

	public override string Describe()
	{
		return string.Format("DIR|{0} {1}", this.Code, this.Name);
	}

	public static FallbackEntry FromString(string text)
	{
		string[] array = text.Split(new char[]
		{
			'~'
		});
		return new FallbackEntry
		{
			Code = IntNumberParser.ParseInt(array[0]),
			Name = array[1]
		};
	}
}
