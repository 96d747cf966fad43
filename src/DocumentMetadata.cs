/// <summary>
/// Static store for the strings written into exported workbooks' properties.
/// </summary>
internal static class DocumentMetadata
{
    private static string appName = string.Empty;
    private static string version = string.Empty;

    public static string GetDocumentTitle() => appName;

    public static void SetDocumentTitle(string name) => appName = name;

    /// <summary>
    /// Despite the name, returns the stored version string.
    /// </summary>
    public static string GetDocumentAuthor() => version;

    /// <summary>
    /// Stores the version, which later feeds the Comments and Revision properties.
    /// </summary>
    public static void SetDocumentAuthor(string version) => DocumentMetadata.version = version;

    /// <summary>
    /// Both stored values start empty, so calling this before the setters writes empty properties.
    /// </summary>
    public static void ApplyDocumentProperties(GemBox.Spreadsheet.ExcelFile workbook)
    {
        var documentProps = workbook.DocumentProperties.BuiltIn;
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Application] = GetDocumentTitle();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Author] = StringDecoder.Decode(-1747114734);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.LastModifiedBy] = StringDecoder.Decode(-1747114734);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Comments] = StringDecoder.Decode(-1747114696) + GetDocumentAuthor();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Revision] = GetDocumentAuthor();
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Keywords] = StringDecoder.Decode(-1747112703);
        documentProps[GemBox.Spreadsheet.BuiltInDocumentProperties.Category] = StringDecoder.Decode(-1747114681);
    }
}
