/*
 * Classifies free text into a typed CodedText result. The static constructor loads an exact-match
 * table from the settings database through LoadLookup, which rebuilds each stored entry with
 * ParseByKind. TryParseValue checks that table first, then sorts the text by which character
 * classes it holds and hands it to a matching parser; pure digit strings go through
 * TryParseDigits. Text that no parser claims still succeeds with Blank or Unknown, so false comes
 * back only for empty text or text with no digit or letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using static StringDecoder;
using static CodedLabel;

internal static class ValueClassifier
{
    /// <summary>
    /// Keys compare ordinally, so lookups are case-sensitive.
    /// </summary>
    private static Dictionary<string, NamedEntry> lookup;

    static ValueClassifier()
    {
        // When the query reports failure, the table becomes empty so that TryParseValue can still
        // call TryGetValue.
        if (!SqliteHelper.QueryFile(AppPaths.SettingsFile, Decode(-1747112081), LoadLookup))
        {
            lookup = new Dictionary<string, NamedEntry>(0, StringComparer.Ordinal);
        }
    }



    /// <summary>
    /// Maps a stored kind code from 0 to 10 onto the matching type's string parser so that
    /// LoadLookup can rebuild entries saved as text. Any other code throws ArgumentException, which
    /// ends that load.
    /// </summary>
    public static CodedText ParseByKind(int kind, string text)
    {
        switch (kind)
        {
            case 5: return PrefixEntry.FromString(text);
            case 4: return CarrierEntry.FromString(text);
            case 1: return PhoneNumberEntry.FromString(text);
            case 2: return IspEntry.FromString(text);
            case 3: return IspLocator.Parse(text);
            case 6: return CodeLocator.Deserialize(text);
            case 7: return TaggedEntry.Parse(text);
            case 8: return TrunkEntry.Parse(text);
            case 9: return FallbackEntry.FromString(text);
            case 10: return GridReference.Deserialize(text);
            case 0: return CodedLabel.FromString(text);
            default:
                {
                    throw new ArgumentException(Decode(-1747112096));
                }
        }
    }

    public static bool TryParseValue(string text, out string normalized, out CodedText value, bool clean)
    {
        if (clean)
        {
            text = StringExtensions.CleanText(text, default(ParseFlags));
        }
        // Empty text after the optional cleaning is the only early failure, and both outputs are
        // reset.
        if (text == null || text == string.Empty)
        {
            normalized = string.Empty;
            value = null;
            return false;
        }
        // Drops only a single leading zero: "0123" becomes "123", while "00123", "0.5" and "0:1"
        // stay as they are.
        if (text.Length > 1 && text[0] == '0' && text[1] != '0' && text[1] != '.' && text[1] != ':')
        {
            text = text.Substring(1);
        }
        // Bit 1 marks a digit, bit 2 a letter and bit 4 anything else, so "12ab" gives 3 and "a:b"
        // gives 6. The flags then split symbols into a dot, ':' or '%', and everything else.
        int classes = 0;
        bool hasDot = false, hasOther = false, hasSeparator = false;
        for (int index = 0, length = text.Length; index < length; index++)
        {
            char current = text[index];
            if (CharClassifier.IsDigit(current))
            {
                classes |= 1;
            }
            else if (CharClassifier.IsLetter(current))
            {
                classes |= 2;
            }
            else
            {
                classes |= 4;
                if (current == '.')
                {
                    hasDot = true;
                }
                else if (current == ':' || current == '%')
                {
                    hasSeparator = true;
                }
                else
                {
                    hasOther = true;
                }
            }
        }
        NamedEntry entry;
        // The table is consulted only for keys of exactly 18 characters when the text is all
        // digits, or 20 characters otherwise.
        if (text.Length == (classes == 1 ? 18 : 20) && lookup.TryGetValue(text, out entry))
        {
            normalized = entry.Name;
            value = entry.Entry;
            return true;
        }
        switch (classes)
        {
            case 1:
                // A false result here is not a failure; the break falls through to the Blank
                // result below.
                if (TryParseDigits(text, out normalized, out value))
                {
                    return true;
                }
                break;
            case 2:
                // One decoded letters-only word is kept away from CodeLocator and ends as Blank.
                if (text != Decode(-1747112811) && CodeLocator.TryParse(text, classes, out normalized, out value))
                {
                    return true;
                }
                break;
            case 3:
                if (CodeLocator.TryParse(text, classes, out normalized, out value))
                {
                    return true;
                }
                break;
            // For non-empty text, 4 (symbols only) is the only failing class.
            case 0:
            case 4:
                normalized = string.Empty;
                value = null;
                return false;
            // Any symbol other than '.', ':' or '%' sends the text to CodeLocator. Otherwise a dot
            // tries an organization lookup ("10.5"), and only without a dot does ':' or '%' try
            // IspLocator ("10:20").
            case 5:
                if (hasOther)
                {
                    if (CodeLocator.TryParse(text, classes, out normalized, out value))
                    {
                        return true;
                    }
                }
                else if (hasDot)
                {
                    if (IspEntry.TryLookupOrganization(text, out value))
                    {
                        normalized = text;
                        return true;
                    }
                }
                else if (hasSeparator && IspLocator.TryLocateIsp(text, out value))
                {
                    normalized = text;
                    return true;
                }
                break;
            // Unlike case 5, a dot on its own has no parser here and ends as Blank.
            case 6:
                if (hasOther)
                {
                    if (CodeLocator.TryParse(text, classes, out normalized, out value))
                    {
                        return true;
                    }
                }
                else if (hasSeparator && IspLocator.TryLocateIsp(text, out value))
                {
                    normalized = text;
                    return true;
                }
                break;
            case 7:
                if (hasOther)
                {
                    // A dot alongside another symbol blocks CodeLocator, and once another symbol
                    // is present IspLocator is never tried.
                    if (!hasDot && CodeLocator.TryParse(text, classes, out normalized, out value))
                    {
                        return true;
                    }
                }
                else if (hasSeparator && IspLocator.TryLocateIsp(text, out value))
                {
                    normalized = text;
                    return true;
                }
                break;
        }
        // Text that no parser claimed is kept as it is, marked Blank and still reported as
        // success.
        normalized = text;
        value = Blank;
        return true;
    }

    /// <summary>
    /// Returns false only when fewer than three digits remain after the leading zeros and any "91"
    /// pairs, or when the ten-digit "91" case fails PrefixEntry. Every other path returns true,
    /// with Unknown when nothing matched.
    /// </summary>
    public static bool TryParseDigits(string text, out string normalized, out CodedText value)
    {
        normalized = text;
        value = null;
        int length = text.Length;
        int index = 0;
        for (; index < length; index++)
        {
            if (text[index] != '0')
            {
                break;
            }
        }
        int leadingZeros = index;
        // Peels off "91" pairs. When exactly ten digits remain and still start with "91", they go
        // to PrefixEntry with that pair kept: "919112345678" drops one pair and parses
        // "9112345678".
        while (true)
        {
            if (length - index < 3)
            {
                return false;
            }
            if (text[index] != '9' || text[index + 1] != '1')
            {
                break;
            }
            if (length - index == 10)
            {
                if (index != 0)
                {
                    normalized = text.Substring(index);
                }
                return PrefixEntry.TryParseEntry(normalized, out value, false);
            }
            index += 2;
        }
        // Set when at least one "91" pair was removed; "915551234567" leaves "5551234567" with
        // this flag set, which later rules out the phone-number match.
        bool prefixStripped = index != leadingZeros;
        // Rebases the text past the zeros and pairs; at least three digits remain, so text[1] and
        // text[2] are in range below.
        if (index != 0)
        {
            normalized = text = text.Substring(index);
            length = text.Length;
        }
        // With two or more leading zeros and no pair removed, the pattern checks are skipped:
        // "0012345678" goes straight to the phone test as "12345678".
        if (leadingZeros < 2 || prefixStripped)
        {
            if (text[0] == '1')
            {
                // Numbers of up to six digits that start with 1 always succeed, named from
                // CodeNames by their integer value, or with an empty name when the value is
                // absent.
                if (length <= 6)
                {
                    value = new TaggedEntry { Name = CodeNameLookup.CodeNames.TryGetValue(IntNumberParser.ParseInt(text), out string name) ? name : string.Empty };
                    return true;
                }
                // Matches "1800" with at least eight digits or "1860" with at least eleven; the
                // length guards keep text[3] in range.
                if (text[1] == '8' && (length >= 8 && text[2] == '0' && text[3] == '0' || length >= 11 && text[2] == '6' && text[3] == '0'))
                {
                    value = new FallbackEntry { Name = string.Empty };
                    return true;
                }
            }
            else if (text[0] == '5')
            {
                // Numbers starting with 5 never reach the ten-digit or longer checks below: any
                // length up to ten returns here, and longer ones only try GridReference at
                // thirteen digits.
                if (length == 10 && CarrierEntry.TryParseProvider(text, out value, false))
                {
                    return true;
                }
                if (length <= 10)
                {
                    value = new TaggedEntry { Name = string.Empty };
                    return true;
                }
                if (length == 13 && GridReference.TryParse(text, out value))
                {
                    return true;
                }
            }
            // Ten digits try PrefixEntry, CarrierEntry and TrunkEntry in that order, and the first
            // success wins.
            if (length == 10)
            {
                if (PrefixEntry.TryParseEntry(text, out value, false))
                {
                    return true;
                }
                if (CarrierEntry.TryParseProvider(text, out value, false))
                {
                    return true;
                }
                if (TrunkEntry.TryParse(text, out value, false))
                {
                    return true;
                }
            }
            else if (length > 10 && text[0] != '5')
            {
                // Digits beyond ten form a leading code. Twelve digits give extra 2; when
                // CodeValidator accepts them, the last ten are parsed and become the normalized
                // value.
                int extra = length - 10;
                if (CodeValidator.IsKnownCode(text, extra))
                {
                    string tail = text.Substring(extra);
                    if (PrefixEntry.TryParseEntry(tail, out value, false))
                    {
                        normalized = tail;
                        return true;
                    }
                }
            }
        }
        // Needs seven digits and no removed pair. On success the normalized value gets a decoded
        // prefix in front of the text, which has already lost its leading zeros.
        if (text.Length >= 7 && !prefixStripped && PhoneNumberEntry.TryParsePhoneNumber(text, out value))
        {
            normalized = Decode(-1747112821) + text;
            return true;
        }
        // Reported as success, so TryParseValue returns Unknown rather than Blank.
        value = Unknown;
        return true;
    }

    /// <summary>
    /// Builds the same digit, letter and other bitmask as TryParseValue without the symbol flags:
    /// "ab1" gives 3, and empty text gives 0.
    /// </summary>
    public static int CountCharClasses(string text)
    {
        int classes = 0;
        for (int index = 0, length = text.Length; index < length; index++)
        {
            char current = text[index];
            if (CharClassifier.IsDigit(current))
            {
                classes = classes | 1;
            }
            else if (CharClassifier.IsLetter(current))
            {
                classes = classes | 2;
            }
            else
            {
                classes = classes | 4;
            }
        }
        return classes;
    }

    internal static void LoadLookup(DataTable table)
    {
        var rows = table.Rows;
        // Sizes the table to the row count; each row pairs a name column with the entry that
        // ParseByKind rebuilds from a kind column and a text column, and a duplicate key makes Add
        // throw.
        lookup = new Dictionary<string, NamedEntry>(rows.Count, StringComparer.Ordinal);
        for (int index = 0; index < rows.Count; index++)
        {
            var row = rows[index];
            lookup.Add(
                (string)row[Decode(-1747112830)],
                new NamedEntry(
                    (string)row[Decode(-1747112783)],
                    ParseByKind(
                        (int)row[Decode(-1747112793)],
                        (string)row[Decode(-1747112081)])));
        }
    }
}
