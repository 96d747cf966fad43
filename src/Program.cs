using System.Data;

/// <summary>
/// The start: reports crashes, sets the culture, shows the version history once, then opens a file,
/// applies the table rules to it and offers its export.
/// </summary>
static class Program
{
    [System.STAThread]
    static void Main()
    {
        CrashReporter.RegisterHandlers();
        AppUi.ApplyCulture();
        if (!PdfViewerForm.ShowIfNeeded(AppPaths.ConfigDirectory + "Settings.cfg")) return;
        if (!SpreadsheetImporter.ShowOpenDialogAndLoad(out string fileName, out DataTable table)) return;
        TableRuleEngine.ApplyRules(table);
        using (var form = new ExportOptionsForm(SpreadsheetImporter.StripKnownExtension(fileName), table)) form.ShowDialog();
    }
}
