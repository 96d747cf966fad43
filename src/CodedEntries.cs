/*
 * Turns raw input strings into CodedText entries of several kinds, each tagged by a Kind number,
 * and rebuilds them from '~'-separated text. PrefixEntry and CarrierEntry check ten-digit strings
 * against lookup dictionaries, and CarrierEntry rejects any number whose first five digits are a
 * PrefixEntry key, so the two never accept the same number. IspEntry parses dotted IPv4 text and
 * asks MaxMind databases for the owning organization. CodeValidator checks short prefix codes, and
 * NamedEntry pairs a display name with a parsed entry.
 */
using System.Linq;
using System.Net;
using MaxMind.Db;

internal static class StringTables
{
	/// <summary>
	/// ResourceNames and ResourceKinds are parallel arrays: index i in one describes the same
	/// column as index i in the other, so both must keep the same length (nine) and order.
	/// </summary>
	public static readonly string[] ResourceNames = new string[]
	{
		"Time",
		"Hours",
		"OS",
		"Call Station",
		"Voice Res",
		"SMS Res",
		"Pri Tier",
		"Low Tier",
		"Latest Type"
	};

	public static readonly ResourceKind[] ResourceKinds = new ResourceKind[]
	{
		ResourceKind.Text,
		ResourceKind.Number,
		ResourceKind.Text,
		ResourceKind.Number,
		ResourceKind.Text,
		ResourceKind.Number,
		ResourceKind.Text,
		ResourceKind.Number,
		ResourceKind.Number
	};
}

internal sealed class PrefixEntry : CodedText
{
	public CodePair Entry;

	private PrefixEntry()
	{
		// Kind 5 tags prefix entries; CarrierEntry uses 4 and IspEntry 2.
		this.Kind = 5;
	}

	public static bool TryParseEntry(string text, out CodedText entry, bool validate)
	{
		entry = null;
		// With validate false, the length and digit checks are skipped and parsing goes straight
		// to the first five characters.
		if (validate)
		{
			if (text == null || text.Length != 10 || !text.All(CharClassifier.IsDigit))
			{
				return false;
			}
		}
		int code = IntNumberParser.ParseInt(text, 0, 5);
		CodePair pair;
		// The first five digits are the lookup key; an unknown key leaves entry null and returns
		// false.
		if (MobileSeries.Entries.TryGetValue(code, out pair))
		{
			entry = new PrefixEntry
			{
				Code = code,
				Name = pair.ToString(),
				Entry = pair
			};
			return true;
		}
		return false;
	}

	public override string Describe()
	{
		return string.Format("unui弱帯", new object[]
		{
			this.Code,
			this.Name,
			this.Entry.Major,
			this.Entry.Minor
		});
	}

	/// <summary>
	/// Expects at least four '~'-separated fields (code, name and the pair's two integers); fewer
	/// fields throw IndexOutOfRangeException.
	/// </summary>
	public static PrefixEntry FromString(string text)
	{
		string[] array = text.Split(new char[]
		{
			'~'
		});
		return new PrefixEntry
		{
			Code = IntNumberParser.ParseInt(array[0]),
			Name = array[1],
			Entry = CodePair.Of(IntNumberParser.ParseInt(array[2]), IntNumberParser.ParseInt(array[3]))
		};
	}
}

internal sealed class CarrierEntry : CodedText
{
	public NamePair Provider;

	private CarrierEntry()
	{
		this.Kind = 4;
	}

	public static bool TryParseProvider(string text, out CodedText entry, bool validate)
	{
		entry = null;
		if (validate)
		{
			if (text == null || text.Length != 10 || !text.All(CharClassifier.IsDigit))
			{
				return false;
			}
		}
		// Tries codes of two, then three, then four leading digits and keeps the first length that
		// is registered, so a shorter code wins. Example: if both 98 and 987 are registered,
		// "9876543210" resolves to 98 with codeLength 2.
		int codeLength = 2;
		int code = IntNumberParser.ParseInt(text, 0, 2);
		NamePair pair;
		if (!ItemRegistry.ItemsById.TryGetValue(code, out pair))
		{
			codeLength = 3;
			code = IntNumberParser.ParseInt(text, 0, 3);
			if (!ItemRegistry.ItemsById.TryGetValue(code, out pair))
			{
				codeLength = 4;
				code = IntNumberParser.ParseInt(text, 0, 4);
				if (!ItemRegistry.ItemsById.TryGetValue(code, out pair))
				{
					return false;
				}
			}
		}
		// The digit right after the matched code must be 2 to 7. For code 98 in "9876543210" it is
		// text[2] = '7', which passes.
		int digit = text[codeLength] - '0';
		if (digit < 2 || digit > 7)
		{
			return false;
		}
		// Numbers whose five-digit prefix is a MobileSeries key belong to PrefixEntry, so they are
		// refused here.
		if (MobileSeries.Entries.ContainsKey(IntNumberParser.ParseInt(text, 0, 5)))
		{
			return false;
		}
		string description = pair.Primary + " " + pair.Secondary + StringDecoder.Decode(-1747118187);
		entry = new CarrierEntry
		{
			Code = code,
			Name = description,
			Provider = pair
		};
		return true;
	}

	public override string Describe()
	{
		return string.Format("unui弱帯", new object[]
		{
			this.Code,
			this.Name,
			this.Provider.Primary,
			this.Provider.Secondary
		});
	}

	public static CarrierEntry FromString(string text)
	{
		string[] array = text.Split(new char[]
		{
			'~'
		});
		// Expects at least four '~'-separated fields: code, name and the two NamePair strings.
		return new CarrierEntry
		{
			Code = IntNumberParser.ParseInt(array[0]),
			Name = array[1],
			Provider = new NamePair(array[2], array[3])
		};
	}
}

internal sealed class IspEntry : CodedText
{
	private IspEntry()
	{
		this.Kind = 2;
	}

	/// <summary>
	/// Each lookup overwrites this shared instance's Address, so lookups must not run concurrently.
	/// </summary>
	private static readonly IPAddress LookupAddress = new IPAddress(0L);

	public static bool TryLookupOrganization(string text, out CodedText entry)
	{
		uint address;
		if (!IspEntry.TryParseAddress(text, out address))
		{
			entry = null;
			return false;
		}
		// IPAddress.Address keeps the first octet in the low byte, which matches the packing that
		// TryParseAddress produces.
		IspEntry.LookupAddress.Address = address;
		CDRLib.IspRecord ispRecord;
		// The fallback database is asked first and wins only with a non-empty organization;
		// otherwise the primary database decides.
		if (IspLocator.FallbackDatabase != null)
		{
			ispRecord = IspLocator.FallbackDatabase.Find<CDRLib.IspRecord>(IspEntry.LookupAddress, (InjectableValues)null);
			if (ispRecord != null && ispRecord.Organization != string.Empty)
			{
				entry = new IspEntry
				{
					Name = ispRecord.Organization
				};
				return true;
			}
		}
		ispRecord = IspLocator.PrimaryDatabase.Find<CDRLib.IspRecord>(IspEntry.LookupAddress, (InjectableValues)null);
		// Once the address parses, the method returns true even without a record; Name is then
		// empty.
		entry = new IspEntry
		{
			Name = ((ispRecord != null) ? ispRecord.Organization : string.Empty)
		};
		return true;
	}

	public static bool TryParseAddress(string text, out uint address)
	{
		address = 0u;
		int octetIndex = 0;
		uint value = 0u;
		int digits = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c >= '0' && c <= '9')
			{
				value = value * 10u + c - 48u;
				digits++;
			}
			else if (c == '.')
			{
				if (value <= 255u && digits >= 1 && digits <= 3)
				{
					address |= value << (octetIndex << 3);
					octetIndex++;
					value = 0u;
					digits = 0;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		// The last group has no trailing dot, so it is checked here. Requiring octetIndex == 3
		// rejects inputs with three groups and with five groups.
		if (octetIndex == 3 && value <= 255u && digits >= 1 && digits <= 3)
		{
			address |= value << 24;
			return true;
		}
		return false;
	}

	public override string Describe()
	{
		// TryLookupOrganization sets only Name, so Code shows whatever CodedText leaves it as.
		return string.Format("DIR|{0} {1}", this.Code, this.Name);
	}

	public static IspEntry FromString(string text)
	{
		string[] array = text.Split(new char[]
		{
			'~'
		});
		return new IspEntry
		{
			Code = IntNumberParser.ParseInt(array[0]),
			Name = array[1]
		};
	}
}

internal static class CodeValidator
{
	/// <summary>
	/// True only for a parsed value of 91, 9191 or 910091, or for 0 when length is 1. Example: "0"
	/// with length 1 is true, "00" with length 2 is false, and unparseable text is false.
	/// </summary>
	public static bool IsValidCode(string text, int length)
	{
		int value;
		if (IntNumberParser.TryParseDecimal(text, 0, length, out value))
		{
			if (value == 0)
			{
				return length == 1;
			}
			switch (value)
			{
				case 91:
				case 9191:
					return true;
			}
			return value == 910091;
		}
		return false;
	}

	public static bool IsKnownCode(string text, int length)
	{
		// Accepts a four-digit code on its own, followed by '0', or followed by "91", and then
		// requires those four digits to be a key in NetworkTable.Entries. Example: "12340" with
		// length 5 checks key 1234. The text must hold at least length characters.
		if (length >= 4)
		{
			if (length == 4 || (length == 5 && text[4] == '0') || (length == 6 && text[4] == '9' && text[5] == '1'))
			{
				int value;
				if (IntNumberParser.TryParseDecimal(text, 0, 4, out value))
				{
					return NetworkTable.Entries.ContainsKey(value);
				}
			}
		}
		return false;
	}
}

/// <summary>
/// Immutable pairing of a display name with the CodedText it labels.
/// </summary>
internal sealed class NamedEntry
{
	public readonly string Name;

	public readonly CodedText Entry;

	public NamedEntry(string name, CodedText entry)
	{
		this.Name = name;
		this.Entry = entry;
	}
}
