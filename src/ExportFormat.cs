/// <summary>
/// Export target formats; SpreadsheetExporter indexes its extension and filter arrays by this
/// order, so it must stay Csv, Html, Ods, Pdf, Xls, Xlsx, Xps.
/// </summary>
internal enum ExportFormat
{
    Csv,
    Html,
    Ods,
    Pdf,
    Xls,
    Xlsx,
    Xps
}
