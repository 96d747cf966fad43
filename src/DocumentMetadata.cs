/// <summary>
/// Keeps an application name and a version in process-wide static fields and writes them, along
/// with fixed strings from StringDecoder, into a GemBox workbook's built-in document properties.
/// Both setters must run before ApplyDocumentProperties, because otherwise the fields still hold
/// their initial values when the workbook is stamped.
/// </summary>
internal static class DocumentMetadata
{
    private static string appName = string.Empty;
    private static string version = string.Empty;

    public static string GetApplicationName() => appName;

    public static void SetApplicationName(string name) => appName = name;

    public static string GetVersion() => version;

    public static void SetVersion(string version) => DocumentMetadata.version = version;

    /// <summary>
    /// Writes seven built-in properties. Author and LastModifiedBy get the same StringDecoder
    /// string, Revision is the bare version, and Comments is a StringDecoder prefix followed by the
    /// version.
    /// </summary>
    public static void ApplyDocumentProperties(GemBox.Spreadsheet.ExcelFile workbook)
    {
        var documentProps = workbook.DocumentProperties.BuiltIn;
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Application] = GetApplicationName();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Author] = StringDecoder.Decode(-1747114734);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.LastModifiedBy] = StringDecoder.Decode(-1747114734);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Comments] = StringDecoder.Decode(-1747114696) + GetVersion();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Revision] = GetVersion();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Keywords] = StringDecoder.Decode(-1747112703);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Category] = StringDecoder.Decode(-1747114681);
    }
}
