/// <summary>
/// A CodedText of Kind 1 built from a phone number given without its leading plus.
/// TryParsePhoneNumber adds "+", checks with libphonenumber that the number is possible and valid,
/// and accepts it only if its region code is in LookupLoader.CodeNames. The geocoder's description
/// is joined to that name with "; " unless the two are equal, then SEPERATOR is appended. If the
/// geocoder throws, only the mapped name is kept. Code holds the country calling code.
/// </summary>
sealed class PhoneNumberEntry : CodedText
{
    private PhoneNumberEntry()
	{
		Kind = 1;
	}

	public static bool TryParsePhoneNumber(string number, out CodedText result)
	{
		number = "+" + number;

		PhoneNumbers.PhoneNumberUtil phoneUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();

		if(phoneUtil.IsPossibleNumber(number, null))
		{
			var code = phoneUtil.Parse(number, null);

			if(phoneUtil.IsValidNumber(code))
			{
				var regionCode = phoneUtil.GetRegionCodeForNumber(code);
				string location;

				if(LookupLoader.CodeNames.TryGetValue(regionCode, out location))
				{
					string geocoderLocation;

					try
					{
						geocoderLocation = PhoneNumbers.PhoneNumberOfflineGeocoder.GetInstance().GetDescriptionForValidNumber(code, PhoneNumbers.Locale.English);
						location = ((geocoderLocation == location) ? geocoderLocation : geocoderLocation + "; " + location) + SEPERATOR;
					}
					catch
					{
						location += SEPERATOR;
					}

					result = new PhoneNumberEntry {Code = code.CountryCode, Name = location};
					return true;
				}
			}
		}

		result = null;
		return false;
	}

	public override string ToString()
	{
		return string.Format(PHONE_RESULT_STRING, Code, Name);
	}

	public static PhoneNumberEntry FromString(string data)
	{
		string[] expression = data.Split('~');

		return new PhoneNumberEntry {Code = IntNumberParser.ParseInt(expression[0]), Name = expression[1]};
	}
}
