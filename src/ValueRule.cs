/// <summary>
/// Describes one named value: whether it is required, a check predicate, prefix and suffix, a
/// default and a placeholder.
/// </summary>
sealed class ValueRule
{
	public readonly string Name;
	public bool IsRequired;
	public System.Predicate<string> Validator;
	public string Prefix;
	public string Suffix;
	public string DefaultValue = string.Empty;
	public string Placeholder = string.Empty;

	public ValueRule(string name)
	{
		Name = name;
	}
}
