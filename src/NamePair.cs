// Two names that belong together, such as a city and its state.
sealed class NamePair
{
	public readonly string Primary;
	public readonly string Secondary;

	public NamePair(string primary, string secondary)
	{
		Primary = primary;
		Secondary = secondary;
	}
}
