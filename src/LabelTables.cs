// Names of India's telecom circles, by the circle number MobileNetworkTable and CodePair use.
static class LabelTables
{
	public static readonly string[] PrimaryLabels =
	{
		string.Empty, "Andhra Pradesh", "Assam", "Bihar", "Chennai", "Delhi", "Gujarat", "Haryana",
		"Himachal Pradesh", "Jammu & Kashmir", "Karnataka", "Kerala", "Kolkata", "Madhya Pradesh",
		"Maharashtra", "Mumbai", "North East", "Orissa", "Punjab", "Rajasthan", "Tamil Nadu",
		"UP East", "UP West", "West Bengal"
	};
}
