/// <summary>
/// Plain holder for the tables, target path, display name and notes of one export.
/// </summary>
sealed class ExportRequest
{
    public System.Collections.Generic.List<System.Data.DataTable> Tables;

    public string FilePath;

    public string DisplayName;

    public string Notes;

    public ExportRequest()
    {
    }
}
