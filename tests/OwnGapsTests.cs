/*
 * Covers filter building, column setup and hiding, grid export, sheet loading and export naming,
 * CSV stream opening and the time picker's popup-closed handling. Keep and Split turn filters into
 * a DataView RowFilter and report the surviving rows, Split first building a fixed five-row table,
 * and Grid binds a table to a new grid for the column tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.XSSF.UserModel;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Xunit;

public class OwnGapsTests
{
    static readonly DateTime May1 = new DateTime(2024, 5, 1);

    /// <summary>
    /// Gives a time of day as a nullable DateTime: today's date plus the hours and minutes, passed
    /// through ToTimeOnly.
    /// </summary>
    static DateTime? At(int hour, int minute = 0) => DateTimeExtensions.ToTimeOnly(DateTime.Today.AddHours(hour).AddMinutes(minute));

    static string Keep(DataView view, params FilterSource[] filters)
    {
        view.RowFilter = FilterBuilder.BuildExpression(filters.ToList());
        // Rows print their first column, dates as day of month and 24-hour hour, so 1 May 22:30
        // becomes 1.22.
        return string.Join(" ", view.Cast<DataRowView>().Select(row => row[0] is DateTime d ? d.ToString("d.HH") : row[0]));
    }

    static string Split(DateTime? fromDate, DateTime? toDate, DateTime? fromTime, DateTime? toTime, bool combineDateAndTime, bool negateTimeRange)
    {
        var table = new DataTable();
        table.Columns.Add("Time", typeof(DateTime));
        table.Columns.Add("Number", typeof(DateTime));
        // The hours after 1 May midnight give 1.22, 2.03, 2.12, 3.05 and 3.07; the second column
        // holds the same time of day, e.g. 27 hours is 1620 minutes, 180 after the modulo, so
        // 03:00.
        foreach (var hours in new[] { 22.5, 27, 36, 53, 55 })
            table.Rows.Add(May1.AddHours(hours), At(0, (int)(hours * 60) % 1440));
        FilterBuilder.SplitDateFilters(fromDate, toDate, fromTime, toTime, combineDateAndTime, false, negateTimeRange, out FilterSource dateFilter, out FilterSource timeFilter);
        return Keep(table.DefaultView, dateFilter, timeFilter);
    }

    [Fact]
    public void SplitDateFiltersKeepTheRightRows()
    {
        Assert.Equal("1.22 2.03 2.12 3.05 3.07", Split(null, null, null, null, false, false));
        // The start's 09:00 does not count and the end date covers the whole of 2 May, so 03:00 on
        // that day stays in.
        Assert.Equal("2.03 2.12", Split(May1.AddDays(1).AddHours(9), May1.AddDays(1), null, null, false, false));
        // A time range of 02:00 to 06:00 keeps the 03:00 and 05:00 rows whatever their date;
        // negated, it keeps the other three.
        Assert.Equal("2.03 3.05", Split(null, null, At(2), At(6), false, false));
        Assert.Equal("1.22 2.12 3.07", Split(null, null, At(2), At(6), false, true));
        // Combined, the range runs from 1 May 22:00 to 3 May 06:00 as one span, so 2 May 12:00
        // passes and 3 May 07:00 does not.
        Assert.Equal("1.22 2.03 2.12 3.05", Split(May1, May1.AddDays(2), At(22), At(6), true, false));
    }

    [Fact]
    public void SimpleAndMultiValueFilters()
    {
        var table = new DataTable();
        table.Columns.Add("Code");
        foreach (var code in "abcd") table.Rows.Add(code.ToString());
        // An empty bound leaves that side open and both bounds are inclusive; negated, the kept
        // rows lie outside the range, so below 'b' only 'a' remains and above it 'c' and 'd'.
        Assert.Equal("b c d", Keep(table.DefaultView, new SimpleFilter("Code", "b", "")));
        Assert.Equal("a b", Keep(table.DefaultView, new SimpleFilter("Code", "", "b")));
        Assert.Equal("b c", Keep(table.DefaultView, new SimpleFilter("Code", "b", "c")));
        Assert.Equal("a d", Keep(table.DefaultView, new SimpleFilter("Code", "b", "c", true)));
        Assert.Equal("a", Keep(table.DefaultView, new SimpleFilter("Code", "b", "", true)));
        Assert.Equal("c d", Keep(table.DefaultView, new SimpleFilter("Code", "", "b", true)));
        var filter = (CompositeFilterDescriptor)new MultiValueFilter("x", " ", "x", "", "y").GetFilter();
        // Blank and whitespace-only values yield no descriptor; x and y each get a composite
        // descriptor whose first condition holds the value.
        Assert.Equal(new[] { "x", "y" }, filter.FilterDescriptors.Select(d => ((CompositeFilterDescriptor)d).FilterDescriptors[0].Value));
        // With no non-blank value the filter is null.
        Assert.Null(new MultiValueFilter(" ", "").GetFilter());
    }

    static RadGridView Grid(DataTable table)
    {
        var grid = new RadGridView();
        grid.DataSource = table;
        return grid;
    }

    [Fact]
    public void ConfigureColumnsFormatsClockColumns()
    {
        var table = new DataTable();
        table.Columns.Add(ProcessHoursColumns.clockin, typeof(DateTime));
        table.Columns.Add(ProcessHoursColumns.clockout, typeof(DateTime));
        table.Columns.Add("Note");
        var grid = Grid(table);
        grid.ConfigureColumns();
        // The first column gets a long date format and the second a 12-hour time, while other
        // columns do not get the time format.
        Assert.Equal("{0:ddd, MMM d, yyyy}", grid.Columns[0].FormatString);
        Assert.Equal("{0:h:mm tt}", grid.Columns[1].FormatString);
        Assert.NotEqual("{0:h:mm tt}", grid.Columns[2].FormatString);
    }

    [Fact]
    public void TryExportVisibleRowsCopiesVisibleColumnsAndProperties()
    {
        var table = new DataTable();
        foreach (var name in new[] { "A", "B", "C", "D" }) table.Columns.Add(name);
        table.Rows.Add("a1", "b1", "c1", "d1");
        table.Rows.Add("a2", "b2", "c2", "d2");
        table.ExtendedProperties["name"] = "calls";
        table.Columns["C"].ExtendedProperties["unit"] = "s";
        // A dropped column is not bound, as framework binding leaves it out.
        table.Columns.DropColumns(new[] { 3 });
        var grid = Grid(table);
        Assert.Equal(3, grid.Columns.Count);
        grid.Columns[1].IsVisible = false;
        // Hiding a grid column leaves B out of the copy, while the table's and the columns'
        // extended properties are carried across.
        Assert.True(grid.TryExportVisibleRows(out DataTable copy, false));
        Assert.Equal(new[] { "A", "C" }, copy.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new object[] { "a2", "c2" }, copy.Rows[1].ItemArray);
        Assert.Equal("calls", copy.ExtendedProperties["name"]);
        Assert.Equal("s", copy.Columns["C"].ExtendedProperties["unit"]);
        // A grid with no data source yields false.
        Assert.False(new RadGridView().TryExportVisibleRows(out copy, false));
    }

    [Fact]
    public void DropColumnsHideAndHasColumnMatchesExactly()
    {
        var table = new DataTable();
        foreach (var name in new[] { "A", "B", "C", "D", "E" }) table.Columns.Add(name);
        // Dropping only marks columns Hidden: all five stay in the collection, B and C from the
        // range and E from the list.
        table.Columns.DropColumnRange(1, 2);
        table.Columns.DropColumns(new[] { 4 });
        Assert.Equal("VHHVH", string.Concat(table.Columns.Cast<DataColumn>().Select(c => c.ColumnMapping == MappingType.Hidden ? "H" : "V")));
        Assert.Equal(5, table.Columns.Count);
        Assert.True(table.Columns.HasColumn("A"));
        // The name match is case-sensitive.
        Assert.False(table.Columns.HasColumn("a"));
    }

    [Fact]
    public void LoadSheetsNamesTablesAndExportUsesTheNames()
    {
        string dir = Path.Combine(Path.GetTempPath(), "own-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string book = Path.Combine(dir, "book.xlsx");
        var workbook = new XSSFWorkbook();
        foreach (var name in new[] { "Alpha", "Beta" })
        {
            var sheet = workbook.CreateSheet(name);
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Code");
            sheet.CreateRow(1).CreateCell(0).SetCellValue(name);
        }
        using (var stream = File.Create(book)) workbook.Write(stream);
        GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");
        // Each loaded table is named from the file name without its extension, an underscore and
        // the sheet name.
        Assert.True(SpreadsheetImporter.LoadSheets(book, FileFormat.XLSX, true, out DataTable[] tables));
        Assert.Equal(new[] { "book_Alpha", "book_Beta" }, tables.Select(t => t.ExtendedProperties["name"]));
        // The exporter adds .xlsx to the out path and names each sheet after its table's name
        // property.
        Assert.True(SpreadsheetExporter.ExportTables(tables, ExportFormat.Xlsx, Path.Combine(dir, "out"), false, false, null));
        using (var stream = File.OpenRead(Path.Combine(dir, "out.xlsx")))
        {
            var saved = new XSSFWorkbook(stream);
            Assert.Equal(new[] { "book_Alpha", "book_Beta" }, Enumerable.Range(0, saved.NumberOfSheets).Select(saved.GetSheetName));
        }
        Directory.Delete(dir, true);
    }

    [Fact]
    public void CsvStreamOpenerPicksReaderOrReadsIntoMemory()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "\n" + new string('~', 17) + "\na,b\n");
        // A blank first line and a line of tildes before the header give a HeaderReader, a blank
        // line after the header gives a HeaderAwareReader, and plain rows give false.
        Assert.True(CsvStreamOpener.TryOpenHeaderReader(file, out StreamReader reader));
        Assert.IsType<HeaderReader>(reader);
        reader.Dispose();
        File.WriteAllText(file, "a,b\n\n1,2\n");
        Assert.True(CsvStreamOpener.TryOpenHeaderReader(file, out reader));
        Assert.IsType<HeaderAwareReader>(reader);
        reader.Dispose();
        File.WriteAllText(file, "a,b\n1,2\n3,4\n");
        Assert.False(CsvStreamOpener.TryOpenHeaderReader(file, out reader));
        // Another handle holds the file open for writing and ReadIntoMemory still reads it whole,
        // leaving the memory stream at its start.
        using (var writer = new FileStream(file, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
        {
            CsvStreamOpener.ReadIntoMemory(file, out MemoryStream memory);
            Assert.Equal("a,b\n1,2\n3,4\n", new StreamReader(memory).ReadToEnd());
        }
        File.Delete(file);
    }

    [Fact]
    public void TimePickerCutsTodayToTimeOfDay()
    {
        var picker = new RadTimePicker();
        picker.ApplyDefaults(null);
        // The private handler is taken by reflection and called with the element as sender and no
        // event arguments.
        var closed = typeof(TimePickerExtensions).GetMethod("PopupClosed", BindingFlags.NonPublic | BindingFlags.Static);
        var element = picker.TimePickerElement;
        foreach (var value in new[] { DateTime.Today.AddHours(14.5), DateTime.Today.AddDays(-1).AddHours(14.5) })
        {
            ((EditorBaseElement)element).Value = value;
            closed.Invoke(null, new object[] { element, null });
            // A value dated today is cut to its time of day on the minimum date, e.g. today 14:30
            // becomes 1 January of year 1 at 14:30, while yesterday's value is left as it is.
            Assert.Equal(value.Date == DateTime.Today ? new DateTime(value.TimeOfDay.Ticks) : value, ((EditorBaseElement)element).Value);
        }
    }
}
