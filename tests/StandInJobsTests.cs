/*
 * Covers the folder browse dialog and the data path it saves, the version history window shown
 * once per machine and program version, HTML fragment import, map marker tooltip switching, CSV
 * separators set in a settings file and a rules file that applies to no table. Dialogs are driven
 * by reflection on private fields and handlers, or by WithForm, whose timer acts on forms shown
 * while a call runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.ToolTips;
using Xunit;

public class StandInJobsTests
{
    public StandInJobsTests() => GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");

    static string TempFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Reads a private instance field by name; with a wrong name GetField returns null and the
    /// GetValue call throws a NullReferenceException.
    /// </summary>
    static object Field(object owner, string name) => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    /// <summary>Runs call while a timer hands each shown form of type T to act.</summary>
    static R WithForm<T, R>(Func<R> call, Action<T> act) where T : Form
    {
        using (var timer = new Timer { Interval = 200 })
        {
            // Each tick hands every visible form of type T to act, so act runs again on a form
            // that stays open.
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.OfType<T>().Where(f => f.Visible).ToArray()) act(form); };
            timer.Start();
            return call();
        }
    }

    [Fact]
    public void BrowseDialogOkWritesTheFolderThatDataPathResolverReadsBack()
    {
        var folder = TempFolder();
        // Backslashes become slashes so the directory part is found where '/' is the separator.
        Directory.CreateDirectory(Path.GetDirectoryName(DataPathResolver.FileBrowserSettingFile.Replace('\\', '/')));
        // An unrelated section written first must survive the save.
        File.WriteAllText(DataPathResolver.FileBrowserSettingFile, "[Other]\r\nkey = {a, b}\r\n");
        var rule = new ValueRule("Filter") { Prefix = "MainSelect", Suffix = "FilterPath", Placeholder = DataPathResolver.FileBrowserSettingFile };
        using (var dialog = new BrowseDialog(rule))
        {
            ((Control)Field(dialog, "pathTextBox")).Text = folder;
            // Invoking the private OK handler saves the text box's folder as the rule's value and
            // into the settings file.
            typeof(BrowseDialog).GetMethod("OkButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
        }
        Assert.Equal(folder, rule.DefaultValue);
        Assert.Equal(folder, DataPathResolver.ResolveDataDirectory());
        Assert.Contains("key = {a, b}", File.ReadAllText(DataPathResolver.FileBrowserSettingFile));
        Directory.Delete(folder);
        // Once the saved folder no longer exists the resolver falls back to the phone numbers
        // directory.
        Assert.Equal(AppPaths.PhoneNumbersDirectory, DataPathResolver.ResolveDataDirectory());
        File.Delete(DataPathResolver.FileBrowserSettingFile);
    }

    [Fact]
    public void VersionHistoryAfterOkayStoresTheMachineCodeAndIsNotShownAgain()
    {
        var config = Path.Combine(TempFolder(), "app.cfg");
        // Clicking okay makes ShowIfNeeded return true and write a line ending in the machine code
        // and program version.
        Assert.True(WithForm<PdfViewerForm, bool>(() => PdfViewerForm.ShowIfNeeded(config), form => ((Telerik.WinControls.UI.RadButton)Field(form, "btnOkay")).PerformClick()));
        var code = SystemInfo.GetMachineCode();
        Assert.NotEqual("0", code);
        Assert.Contains(" = " + code + " " + Application.ProductVersion + "\r\n", File.ReadAllText(config));
        var shown = false;
        // With this machine and version stored, no form appears and the call still returns true.
        Assert.True(WithForm<PdfViewerForm, bool>(() => PdfViewerForm.ShowIfNeeded(config), form => { shown = true; form.Close(); }));
        Assert.False(shown);
        // A value stored by another version of the program shows the history again.
        File.WriteAllText(config, File.ReadAllText(config).Replace(Application.ProductVersion, "0.9"));
        // Closing the window without okay makes the call return false.
        Assert.False(WithForm<PdfViewerForm, bool>(() => PdfViewerForm.ShowIfNeeded(config), form => { shown = true; form.Close(); }));
        Assert.True(shown);
    }

    [Fact]
    public void HtmlFragmentImportsAsTableThroughTheScriptHost()
    {
        var file = Path.Combine(TempFolder(), "fragment.htm");
        File.WriteAllText(file, "<table>\r\n<tr><th>Number</th><th>City</th></tr>\r\n<tr><td>9822123456</td><td>Pune</td></tr>\r\n<tr><td>9811765432</td><td>Delhi</td></tr>\r\n</table>\r\n", new System.Text.UTF8Encoding(true));
        Assert.True(SpreadsheetImporter.TryDetectFileType(file, out FileFormat format));
        // This file, a table with no surrounding page, is detected as HTMLX.
        Assert.Equal(FileFormat.HTMLX, format);
        DataTable table = null;
        // Any form that opens while it loads is closed; the numbers come back as text with the row
        // order kept.
        Assert.True(WithForm<Form, bool>(() => SpreadsheetImporter.LoadSheet(file, format, false, true, false, out table, out _, 0, true), form => form.Close()));
        Assert.Equal(new[] { "Number", "City" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new object[] { "9811765432", "Delhi" }, table.Rows[1].ItemArray);
    }

    [Fact]
    public void MarkerTooltipExtensionsSwitchTheTooltipBothWays()
    {
        var marker = new GMapMarker(new PointLatLng(18.52, 73.85));
        var balloon = new GMapBaloonToolTip(marker);
        marker.ToolTip = balloon;
        marker.Tag = new MapTooltipHolder(balloon, new MarkerTooltip(marker, "Pune", "Maharashtra"));
        // RestoreBalloonTooltip puts the holder's MarkerTooltip on the marker with the first text,
        // and RestoreTooltip puts the balloon back with the second.
        marker.RestoreBalloonTooltip();
        Assert.IsType<MarkerTooltip>(marker.ToolTip);
        Assert.Equal("Pune", marker.ToolTipText);
        marker.RestoreTooltip();
        Assert.Same(balloon, marker.ToolTip);
        Assert.Equal("Maharashtra", marker.ToolTipText);
    }

    [Fact]
    public void CsvSeparatorsComeFromTheIniBesideTheFile()
    {
        var file = Path.Combine(TempFolder(), "calls.csv");
        File.WriteAllText(file, "Number:Note, day, time\r\n0221234567:late, Monday, night\r\n0117654321:short, Friday, noon\r\n");
        File.WriteAllText(file + ".ini", "[SEPARATORS]\r\nEXTRA = :\r\nNEGATIVE = ,\r\n");
        // The colon is added as a separator and the comma excluded, so the text after the colon
        // stays one field; LoadSheet is called without detection, so this file under 128 bytes
        // still loads.
        Assert.True(SpreadsheetImporter.LoadSheet(file, FileFormat.CSV, false, true, false, out var table, out _, 0, true));
        Assert.Equal(2, table.Columns.Count);
        Assert.Equal("late, Monday, night", table.Rows[0][1]);
    }

    [Fact]
    public void RulesThatCannotBeReadApplyToNoTable()
    {
        File.WriteAllText(AppPaths.RulesFile, "[DataTable]\r\ncolumns = {A}\r\n");
        try
        {
            var table = new DataTable();
            table.Columns.Add("A");
            // This rules file makes ApplyRules return false and leaves the column name as it was;
            // the finally block removes the file so other tests do not see it.
            Assert.False(TableRuleEngine.ApplyRules(table));
            Assert.Equal("A", table.Columns[0].ColumnName);
        }
        finally
        {
            File.Delete(AppPaths.RulesFile);
        }
    }
}
