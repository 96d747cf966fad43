/*
 * Checks that ValueClassifier.TryParseValue sorts pasted text into typed entries built from the
 * shipped data files: mobile numbers, landline and short number series, IP addresses and sender
 * codes, along with the normalized text it gives back. Each parse expected to succeed goes through
 * Parse, which asserts success and records the result in a static list. The round-trip test
 * therefore also checks entries left there by tests that ran earlier in the same run.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Classifying pasted values through ValueClassifier on the shipped data files.
/// </summary>
public class ClassifyTests
{
	static readonly List<CodedText> seen = new List<CodedText>();

	static CodedText Parse(string text, out string normalized)
	{
		Assert.True(ValueClassifier.TryParseValue(text, out normalized, out CodedText value, true));
		seen.Add(value);
		return value;
	}

	[Theory]
	[InlineData("9810012345")]
	[InlineData("919810012345")]
	[InlineData("09810012345")]
	[InlineData(" 9810012345\n")]
	public void MobileNumberGivesCircleAndOperator(string text)
	{
		// All four spellings (plain, with 91 in front, with a leading 0, and padded with white
		// space) must normalize to the same ten digits, and the entry's code is their first five
		// digits.
		var entry = Assert.IsType<PrefixEntry>(Parse(text, out string normalized));
		Assert.Equal("9810012345", normalized);
		Assert.Equal(98100, entry.Code);
		// Assert.Same requires CodePair.Of to return one shared instance for each circle and
		// operator pair, not an equal copy.
		Assert.Same(CodePair.Of(5, 2), entry.Entry);
		Assert.Contains("Delhi", entry.Name);
		Assert.Contains("Airtel", entry.Name);
	}

	[Fact]
	public void NumberSeriesGiveTheirEntries()
	{
		var landline = Assert.IsType<CarrierEntry>(Parse("02223456789", out _));
		Assert.Equal(22, landline.Code);
		Assert.StartsWith("Mumbai Maharashtra", landline.Name);
		// A landline code followed by 0, 1, 8 or 9 is no landline.
		Assert.IsNotType<CarrierEntry>(Parse("2293456789", out _));
		Assert.Equal("Police", Assert.IsType<TaggedEntry>(Parse("100", out _)).Name);
		Assert.Equal(string.Empty, Assert.IsType<TaggedEntry>(Parse("199", out _)).Name);
		Assert.IsType<FallbackEntry>(Parse("18001234567", out _));
		var trunk = Assert.IsType<TrunkEntry>(Parse("1400123456", out _));
		Assert.Equal(140, trunk.Code);
		Assert.Equal("Telemarketing", trunk.Name);
		// Text that no series claims still parses; it comes back as the shared Unknown label.
		Assert.Same(CodedLabel.Unknown, Parse("4123456", out _));
	}

	[Theory]
	[InlineData("8.8.8.8", "Google LLC")]
	[InlineData("117.200.1.2", "Bharat Sanchar Nigam Limited")]
	[InlineData("9.9.9.9", "")]
	[InlineData("2606:4700:4700::1111", "Cloudflare, Inc.")]
	[InlineData("2409:40c0:1::abcd", "Reliance Jio Infocomm Limited")]
	[InlineData("2a00::1", "")]
	public void AddressGivesItsOrganization(string text, string organization)
	{
		CodedText entry = Parse(text, out string normalized);
		Assert.Equal(text, normalized);
		// Kind separates the address families: 3 for text with a colon (IPv6) and 2 for dotted
		// IPv4. An address in no known range still parses, with an empty organization.
		Assert.Equal(text.Contains(":") ? 3 : 2, entry.Kind);
		Assert.Equal(organization, entry.Name);
	}

	[Theory]
	[InlineData("VM-HDFCBK", "VM-HDFCBK", "HDFC Bank")]
	[InlineData("919000ICICIB", "ICICIB", "ICICI Bank")]
	[InlineData("AXISBK", "AXISBK", "Axis Bank")]
	[InlineData("AB12CD", "AB12CD", "")]
	public void CodeGivesItsReference(string text, string expected, string reference)
	{
		var entry = Assert.IsType<CodeLocator>(Parse(text, out string normalized));
		// The digits in front of 919000ICICIB are dropped so only the code remains, while
		// VM-HDFCBK keeps its prefix.
		Assert.Equal(expected, normalized);
		Assert.Equal(reference, entry.Name);
	}

	[Theory]
	[InlineData("")]
	[InlineData(" \t")]
	[InlineData("+-*/")]
	public void EmptyOrSymbolsOnlyMatchNothing(string text)
	{
		// White space or symbols alone make the parse fail outright, with an empty normalized text
		// and no value, unlike 1.2.3 below, which parses to Blank.
		Assert.False(ValueClassifier.TryParseValue(text, out string normalized, out CodedText value, true));
		Assert.Equal(string.Empty, normalized);
		Assert.Null(value);
	}

	[Fact]
	public void UnclaimedTextIsBlank()
	{
		Assert.Same(CodedLabel.Blank, Parse("1.2.3", out string normalized));
		Assert.Equal("1.2.3", normalized);
	}

	[Fact]
	public void ToStringReadsBackThroughParseByKind()
	{
		foreach (string text in new[] { "100", "1400123456", "2606:4700::1", "VM-HDFCBK", "1.2.3", "4123456" })
		{
			Parse(text, out _);
		}
		foreach (CodedText entry in seen)
		{
			// Only entry types that override ToString themselves are checked; for any other type
			// GetMethod finds an inherited ToString and the entry is skipped.
			if (entry.GetType().GetMethod("ToString").DeclaringType != entry.GetType())
			{
				continue;
			}
			CodedText back = ValueClassifier.ParseByKind(entry.Kind, entry.ToString());
			Assert.IsType(entry.GetType(), back);
			Assert.Equal(entry.Code, back.Code);
			Assert.Equal(entry.Name, back.Name);
		}
	}

	[Fact]
	public void NetworkLookupsAndPairTextAgree()
	{
		Assert.True(MobileNetworkTable.TryGetEntry(404, 10, out CodeEntry delhi));
		// MCC 404 with MNC 10 is Delhi Airtel, and a pair's text joins the circle name and the
		// operator name with x.
		Assert.Equal("DelhixAirtel", CodePair.Of(delhi.Circle, delhi.Operator).ToString());
		foreach (CodeEntry entry in MobileNetworkTable.Entries)
		{
			Assert.True(MobileNetworkTable.TryGetEntry(entry.Mcc, entry.Mnc, out CodeEntry byNetwork));
			Assert.True(MobileNetworkTable.TryGetEntryByCode(entry.Circle, entry.Operator, out CodeEntry byCode));
			Assert.Same(entry, byNetwork);
			Assert.Same(entry, byCode);
			string text = CodePair.Of(entry.Circle, entry.Operator).ToString();
			// A leading or trailing x would show an empty circle or operator name in some entry.
			Assert.False(text.StartsWith("x") || text.EndsWith("x"), text);
		}
	}
}
