// Base of every classified value: a kind number, a numeric code and a text.
abstract class CodedText
{
	/// <summary>
	/// "code~text"; each kind's FromString/Parse splits on '~' to read it back.
	/// </summary>
	public const string LOCATION_AREA_CODE_RESULT_STRING = "{0}~{1}";
	public const string PHONE_RESULT_STRING = "{0}~{1}";

	/// <summary>
	/// Appended after a location text; holds no '~' so the "code~text" form still splits in two.
	/// </summary>
	public const string SEPERATOR = "; ";

	public int Kind { get; set; }
	public int Code { get; set; }
	public string Name { get; set; }

	public virtual string Describe()
	{
		return Name;
	}
}
