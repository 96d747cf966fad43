/*
 * Extension helpers that clean text, title-case words, split one CSV line and compare strings
 * ignoring case. They share only a read-only trim set and a compiled whitespace pattern, so each
 * call stands alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

static class StringExtensions
{
    private static readonly char[] TrimCharacters = { '\'', '\"', ' ', '\xA0', '\n', '\r', '\t' };
    private static readonly Regex WhitespacePattern = new Regex("\\s+", RegexOptions.Compiled);

    /// <summary>
    /// Null gives an empty string. The ends are trimmed of quotes, spaces, no-break spaces, tabs
    /// and line breaks before any flag is applied, so characters exposed by a later step stay.
    /// </summary>
    public static string CleanText(this string text, ParseFlags flags)
    {
        if (text == null)
        {
            return string.Empty;
        }
        text = text.Trim(TrimCharacters);
        if (flags != 0)
        {
            if ((flags & ParseFlags.ReplaceFractionDash) != 0)
            {
                // The fraction slash character is removed outright, not replaced.
                text = text.Replace("⁄", null);
            }
            if ((flags & ParseFlags.RemoveNonPrintingCharacters) != 0)
            {
                text = new string(text.Where(character => !char.IsControl(character)).ToArray());
            }
            if ((flags & ParseFlags.RemoveWhiteSpaceCharacters) != 0)
            {
                text = WhitespacePattern.Replace(text, string.Empty);
            }
        }
        return text;
    }

    /// <summary>
    /// Lowercases everything, then uppercases the first character and each character after a
    /// non-letter; for example, hello-world 3rd gives Hello-World 3Rd.
    /// </summary>
    public static string ToTitleCase(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        var characters = text.ToLowerInvariant().ToCharArray();
        characters[0] = char.ToUpperInvariant(characters[0]);
        for (var index = 1; index < characters.Length; index++)
        {
            if (!char.IsLetter(characters[index - 1]))
            {
                characters[index] = char.ToUpperInvariant(characters[index]);
            }
        }
        return new string(characters);
    }

    /// <summary>
    /// Returns false with fields null when a quoted field has no closing quote; otherwise it splits
    /// line on separator and unquotes quoted fields, so a,,b gives a, an empty field and b.
    /// </summary>
    public static bool SplitCsvLine(this string line, char separator, out string[] fields)
    {
        fields = null;
        int index;
        var parts = new List<string>(64);
        var lastIndex = line.Length - 1;
        for (index = 0; index < line.Length; index++)
        {
            if (line[index] == '\"')
            {
                int start = index + 1, end = line.IndexOf('\"', start);
                // A doubled quote inside the field is an escaped quote, not its end.
                while (end != -1 && end + 1 < line.Length && line[end + 1] == '\"')
                {
                    end = line.IndexOf('\"', end + 2);
                }
                if (end == -1) // invalid data format, ignore double quotes
                {
                    return false;
                }
                parts.Add(line.Substring(start, end - start).Replace("\"\"", "\""));
                index = end + 1;
                // When a quoted field is followed by just one character, the index steps back so
                // that the loop's increment lands on it; "x", then yields x and an empty field.
                if (index == lastIndex)
                {
                    index--;
                }
            }
            else if (line[index] == separator)
            {
                parts.Add(string.Empty);
            }
            else
            {
                int scan, stop = 0;
                for (scan = index + 1; scan < line.Length; scan++)
                {
                    if (line[scan] == separator || line[scan] == '\"')
                    {
                        stop = scan;
                        break;
                    }
                }
                // stop stays 0 only when no separator or quote follows, because the scan starts
                // after index.
                if (stop == 0) // no more separators left
                {
                    parts.Add(line.Substring(index));
                    break;
                }
                else
                {
                    parts.Add(line.Substring(index, stop - index));
                    index = stop;
                }
            }
        }
        // A single trailing separator after an unquoted field adds no empty field, but two
        // trailing separators add one more, so a,, gives a and two empty fields.
        if (line.EndsWith(separator.ToString() + separator.ToString()))
        {
            parts.Add(string.Empty);
        }
        fields = parts.ToArray();
        return true;
    }

    /// <summary>
    /// Compares ordinally while ignoring case; two null strings count as equal.
    /// </summary>
    public static bool EqualsIgnoreCase(this string first, string second)
    {
        return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
    }
}
