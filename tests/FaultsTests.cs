/*
 * Exercises the parsing and export helpers on small inputs: date format selection and parsing,
 * text cleaning, CSV splitting, export without a save dialog, and the lookup tables read from the
 * shipped SQLite files.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

public class FaultsTests
{
    [Fact]
    public void SelectDateFormatFindsEachGroupByItsSeparator()
    {
        // The format index names the group of patterns the values fit: 0 for slashed
        // month/day/year, 2 for dashed day, month name and year, 3 for ISO year-month-day, and -1
        // when no group fits.
        Assert.True(DateFormatParser.SelectDateFormat(new[] { "05/28/2024", "12/01/2023" }, 0, DateTime.MaxValue, DateTime.MaxValue, out var dates, out int format, out _));
        Assert.Equal(0, format);
        Assert.Equal(new DateTime(2024, 5, 28), dates[0]);
        Assert.True(DateFormatParser.SelectDateFormat(new[] { "28-May-2024" }, 0, DateTime.MaxValue, DateTime.MaxValue, out _, out format, out _));
        Assert.Equal(2, format);
        Assert.True(DateFormatParser.SelectDateFormat(new[] { "2024-05-28" }, 0, DateTime.MaxValue, DateTime.MaxValue, out dates, out format, out _));
        Assert.Equal(3, format);
        Assert.Equal(28, dates[0].Day);
        Assert.False(DateFormatParser.SelectDateFormat(new[] { "not a date" }, 0, DateTime.MaxValue, DateTime.MaxValue, out dates, out format, out _));
        Assert.Equal(-1, format);
        // A one-digit month after a two-digit one falls to a later pattern of the group.
        Assert.True(DateFormatParser.SelectDateFormat(new[] { "10/15/2024", "5/15/2024" }, 0, DateTime.MaxValue, DateTime.MaxValue, out dates, out format, out _));
        Assert.Equal(new DateTime(2024, 5, 15), dates[1]);
    }

    [Fact]
    public void TryParseDatesReportsTheFirstValueThatBreaksTheFittingPattern()
    {
        var values = new[] { "2024-05-28", "2024-06-01", "June 1st" };
        Assert.False(DateFormatParser.TryParseDates(true, false, 3, values, out _, out int failedIndex, true));
        // The third value breaks the ISO pattern the first two fit, so failedIndex is 2. The
        // values before it have already been rewritten in place with slashes, even though the call
        // as a whole fails.
        Assert.Equal(2, failedIndex);
        Assert.Equal("2024/05/28", values[0]);
    }

    [Fact]
    public void CleanTextRemovesWhiteSpaceAndSplitCsvLineKeepsQuotedFields()
    {
        // Every white-space character is removed, tabs and inner spaces included, not just those
        // at the ends.
        Assert.Equal("JohnSmithJr", "  John  Smith\tJr ".CleanText(ParseFlags.RemoveWhiteSpaceCharacters));
        Assert.True("a,\"\",\"say \"\"hi\"\"\",b".SplitCsvLine(',', out string[] fields));
        // An empty quoted field stays an empty string, and a doubled quote inside quotes becomes
        // one quote.
        Assert.Equal(new[] { "a", "", "say \"hi\"", "b" }, fields);
    }

    [Fact]
    public void ExportWithoutDialogAppendsThePlainExtension()
    {
        GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var table = new DataTable("T");
        table.Columns.Add("A");
        table.Rows.Add("1");
        foreach (var name in new[] { "report", "report.xlsx" })
        {
            var path = Path.Combine(folder, name);
            Assert.True(SpreadsheetExporter.ExportTables(new[] { table }, ExportFormat.Xlsx, path, false, false, null));
            // Both names end up as the single file report.xlsx: the extension is added only when
            // it is missing, and the second export replaces the first file.
            Assert.Equal(new[] { Path.Combine(folder, "report.xlsx") }, Directory.GetFiles(folder));
        }
    }

    [Fact]
    public void ShippedSqliteTablesLoadFromAppPathsFiles()
    {
        Assert.Equal("Mumbai", ItemRegistry.ItemsById[22].Primary);
        Assert.Equal("Maharashtra", ItemRegistry.ItemsById[22].Secondary);
        Assert.Equal("Ambulance", CodeNameLookup.CodeNames[102]);
    }
}
