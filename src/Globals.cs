/// <summary>
/// Program-wide names: the embedded version-history PDF, the display date format and the
/// settings section and keys that record when the version history was shown.
/// </summary>
internal sealed class Globals
{
    public static readonly Globals Instance = new Globals();

    public const string APP_NAME = "TelecomRecords";

    public const string APP_SETTING_VERSION_HIST_SHOWN_TO_VERSION = "VersionHistoryShownTo";

    public const string APP_SETTING_VERSION_HIST_SHOWN_ON = "VersionHistoryShownOn";

    public readonly string VERSION_HISTORY_PDF_RESOURCE = "Resources.VersionHistory.pdf";

    public readonly string DISPLAY_DATE_FORMAT = "dd-MMM-yyyy";
}
