// Names of mobile operators, by the operator number MobileNetworkTable and CodePair use.
static class CodeLabelTables
{
	public static readonly string[] ShortLabels =
	{
		string.Empty, "Aircel", "Airtel", "BSNL", "Idea", "Loop", "MTNL", string.Empty, "Ping",
		"Reliance", "Tata Docomo", "Uninor", "Videocon", "Vodafone", string.Empty, string.Empty, "Jio"
	};
}
