using System.Linq;
using SharpConfig;

/// <summary>
/// File-format defaults for SpreadsheetImporter: CSV separators, known extensions and the sheet
/// name prefix.
/// </summary>
internal static class FormatConfig
{
    /// <summary>Default CSV separator candidates.</summary>
    public static readonly char[] DefaultSeparators = { ',', ';', '\t', '|' };

    /// <summary>Extensions StripKnownExtension removes, compared case-sensitively.</summary>
    public static readonly string[] KnownExtensions = { ".xlsx", ".xls", ".csv", ".pdf", ".html5", ".html", ".htm", ".xml", ".XLSX", ".XLS", ".CSV", ".PDF", ".HTML5", ".HTML", ".HTM", ".XML" };

    /// <summary>Sheet-name prefix NormalizeSheetName removes.</summary>
    public const string SheetPrefix = "Sheet";

    /// <summary>
    /// The default separators plus the characters of extra, less those of negative.
    /// </summary>
    public static char[] CombineSeparators(Setting extra, Setting negative)
    {
        return DefaultSeparators.Union(extra.StringValue).Except(negative.StringValue).ToArray();
    }
}
