/*
 * Round-trips data through the importer and exporter: files are written with the framework or
 * NPOI, detected and loaded, and exported tables are read back with NPOI and zip readers. Import
 * and CloseMessages wrap each importer call so message boxes close on their own and can be
 * counted, and Row, Header and Entry pull text out for the checks. TempFile gives each call its
 * own folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Xunit;

/// <summary>
/// Importing and exporting spreadsheets through SpreadsheetImporter and SpreadsheetExporter, behind
/// the free licence key.
/// </summary>
public class SpreadsheetTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the key is set before every one.
    /// </summary>
    public SpreadsheetTests() => GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");

    static string TempFile(string name)
    {
        // A fresh GUID folder per call keeps files from different tests and runs apart.
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, name);
    }

    /// <summary>Detects the file's type, checks it, and loads its first sheet with headers, hidden columns dropped.</summary>
    static DataTable Import(string file, FileFormat expected, out bool known)
    {
        var format = FileFormat.Unknown;
        DataTable table = null;
        var isKnown = false;
        // Lambdas cannot capture out parameters, so the results go through locals and are copied
        // out afterwards; loading runs only when detection succeeds.
        Assert.True(CloseMessages(() => SpreadsheetImporter.TryDetectFileType(file, out format) && SpreadsheetImporter.LoadSheet(file, format, false, true, false, out table, out isKnown, 0, true), out int shown), file);
        Assert.Equal(0, shown);
        Assert.Equal(expected, format);
        known = isKnown;
        return table;
    }

    /// <summary>
    /// Every cell is cast to string, so this also checks that loaded columns hold text.
    /// </summary>
    static string[] Row(DataTable table, int index) => table.Rows[index].ItemArray.Cast<string>().ToArray();

    static string Entry(ZipFile zip, string name) => new StreamReader(zip.GetInputStream(zip.GetEntry(name))).ReadToEnd();

    static string[] Header(DataTable table) => table.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();

    [Fact]
    public void CsvImportFindsTheSeparatorAndKeepsQuotedFieldsAndNumbersAsText()
    {
        var file = TempFile("data.csv");
        // Text files carry a byte-order mark: without one the importer re-encodes with Encoding.Default, which on Mono adds one.
        File.WriteAllText(file, "Name;Place;Code\r\n\"Smith; \"\"J\"\"\nline\";Delhi;007\r\nAnn;Pune, West;010\r\nBob;Agra;1.50\r\n\r\nAfter;the;" + new string('x', 40) + "\r\n", new UTF8Encoding(true));
        File.WriteAllText(file + ".ini", "[SEPARATORS]\r\nALLOW_NEWLINE = true\r\n");
        var table = Import(file, FileFormat.CSV, out _);
        Assert.Equal(new[] { "Name", "Place", "Code" }, Header(table));
        Assert.Equal(new[] { "Smith; \"J\"\nline", "Delhi", "007" }, Row(table, 0));
        // A comma is not taken as the separator, and 007 and 1.50 stay text with their zeros.
        Assert.Equal(new[] { "Ann", "Pune, West", "010" }, Row(table, 1));
        Assert.Equal("1.50", Row(table, 2)[2]);
        // Loading stops at the first empty row.
        Assert.Equal(3, table.Rows.Count);
        // Every "1" leaves a column name unless the name left would repeat another.
        File.WriteAllText(file, "Id;Id;Cell1D\r\n" + string.Concat(Enumerable.Repeat("7;8;" + new string('x', 40) + "\r\n", 3)), new UTF8Encoding(true));
        Assert.Equal(new[] { "Id", "Id1", "CellD" }, Header(Import(file, FileFormat.CSV, out _)));
    }

    [Fact]
    public void CsvWithoutAConsistentSeparatorIsRefused()
    {
        var file = TempFile("odd.csv");
        // Three fields then two give no consistent separator; the padding line only passes the
        // size check, so detection succeeds and loading fails with one message.
        File.WriteAllText(file, "a,b,c\r\nd,e\r\n" + new string('x', 130) + "\r\n", new UTF8Encoding(true));
        Assert.True(SpreadsheetImporter.TryDetectFileType(file, out var format));
        Assert.False(CloseMessages(() => SpreadsheetImporter.LoadWorkbook(file, format, out _), out int shown));
        Assert.Equal(1, shown);
    }

    [Fact]
    public void XlsxImportUnmergesBlocksDropsHiddenColumnsAndKnowsItsProperties()
    {
        var file = TempFile("cells.xlsx");
        var book = new XSSFWorkbook();
        var sheet = book.CreateSheet("Cells");
        string[][] rows = { new[] { "Id", "Block", "Side", "Secret" }, new[] { "a", "M", null, "s1" }, new[] { "b", null, null, "s2" }, new[] { "c", "x", "y", "s3" } };
        for (var r = 0; r < rows.Length; r++)
            for (var c = 0; c < 4; c++)
                if (rows[r][c] != null) (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
        // The merged block covers Block and Side for rows a and b; only its top-left cell holds a
        // value.
        sheet.AddMergedRegion(new CellRangeAddress(1, 2, 1, 2));
        sheet.SetColumnHidden(3, true);
        // Setting this title is what makes the loaded file report known as true.
        book.GetProperties().CoreProperties.Title = "AldeLia Cell Coord Data";
        using (var stream = File.Create(file)) book.Write(stream);
        var table = Import(file, FileFormat.XLSX, out bool known);
        Assert.True(known);
        Assert.Equal(new[] { "Id", "Block", "Side" }, Header(table));
        // Unmerging leaves the value in the top-left cell only; the other three cells read as
        // empty, and the hidden Secret column is gone.
        Assert.Equal(new[] { "a", "M", "" }, Row(table, 0));
        Assert.Equal(new[] { "b", "", "" }, Row(table, 1));
        Assert.Equal(new[] { "c", "x", "y" }, Row(table, 2));
    }

    [Fact]
    public void XlsImportReadsEverySheetAsText()
    {
        var file = TempFile("book.xls");
        var book = new HSSFWorkbook();
        for (var s = 0; s < 2; s++)
        {
            var sheet = book.CreateSheet("S" + s);
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Value");
            sheet.CreateRow(1).CreateCell(0).SetCellValue(s + 0.5);
        }
        using (var stream = File.Create(file)) book.Write(stream);
        Assert.True(SpreadsheetImporter.TryDetectFileType(file, out var format));
        Assert.Equal(FileFormat.XLS, format);
        Assert.True(SpreadsheetImporter.LoadSheets(file, format, true, out var tables));
        Assert.Equal(2, tables.Length);
        Assert.Equal(new[] { "Value" }, Header(tables[1]));
        // Numbers come back as text in the current culture's format, so the expected value is
        // formatted the same way.
        Assert.Equal((1.5).ToString(), Row(tables[1], 0)[0]);
    }

    [Fact]
    public void HtmlImportReadsTheRowsOfItsTable()
    {
        var file = TempFile("page.html");
        File.WriteAllText(file, "<html><head><title>Towers</title></head><body><p>Intro</p><table><tr><th>Id</th><th>Name</th></tr>" +
            "<tr><td>0012</td><td> A &amp; B </td></tr><tr><td>7</td><td>C</td></tr></table></body></html>", new UTF8Encoding(true));
        var table = Import(file, FileFormat.HTML, out _);
        Assert.Equal(new[] { "Id", "Name" }, Header(table));
        // Leading zeros stay, the entity is decoded and surrounding spaces trimmed; header names
        // come from the th cells and the paragraph before the table adds no row.
        Assert.Equal(new[] { "0012", "A & B" }, Row(table, 0));
        Assert.Equal(2, table.Rows.Count);
    }

    /// <summary>Runs call while a timer closes every message box it shows, counting them.</summary>
    static bool CloseMessages(Func<bool> call, out int shown)
    {
        var count = 0;
        using (var timer = new Timer { Interval = 200 })
        {
            // The WinForms timer ticks only while this thread pumps messages, which a modal
            // message box does, so each visible form is counted and closed on a later tick.
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray()) { count++; form.Close(); } };
            timer.Start();
            var result = call();
            shown = count;
            return result;
        }
    }

    [Fact]
    public void FileUnder128BytesIsRefused()
    {
        var file = TempFile("small.csv");
        // Ten bytes are under the 128-byte floor detection requires, and one message is shown.
        File.WriteAllText(file, "a,b\r\n1,2\r\n");
        Assert.False(CloseMessages(() => SpreadsheetImporter.TryDetectFileType(file, out _), out int shown));
        Assert.Equal(1, shown);
    }

    static DataTable Calls(int rows)
    {
        var table = new DataTable("Calls");
        table.Columns.Add("Name");
        table.Columns.Add("PcsNbr", typeof(DateTime));
        table.Columns.Add("FinalConfirm", typeof(DateTime));
        table.Columns.Add("Count", typeof(int));
        table.Columns.Add("Seen", typeof(DateTime));
        // Every row has the same dates; only the name and count vary with the index.
        for (var i = 0; i < rows; i++) table.Rows.Add("N" + i, new DateTime(2024, 5, 28), new DateTime(2024, 5, 28, 13, 45, 0), i, new DateTime(2024, 5, 28, 13, 45, 0));
        return table;
    }

    [Fact]
    public void ExportWritesEachFormatAndWorkbooksAndTextReadBackWithFormattedDates()
    {
        var folder = Path.GetDirectoryName(TempFile("x"));
        // The expected text of the date-only and date-and-time columns in read-back rows.
        var date = new DateTime(2024, 5, 28).ToString("dd-MMM-yyyy");
        var dateTime = new DateTime(2024, 5, 28, 13, 45, 0).ToString("dd-MMM-yyyy HH:mm");
        var formats = new[] { ExportFormat.Xlsx, ExportFormat.Xls, ExportFormat.Csv, ExportFormat.Html, ExportFormat.Ods, ExportFormat.Pdf, ExportFormat.Xps };
        var types = new[] { FileFormat.XLSX, FileFormat.XLS, FileFormat.CSV, FileFormat.HTML };
        string seen = null;
        for (var i = 0; i < formats.Length; i++)
        {
            // The exporter appends the format's extension.
            Assert.True(SpreadsheetExporter.ExportTables(new[] { Calls(40) }, formats[i], Path.Combine(folder, "out" + i), false, true, null));
            var file = Directory.GetFiles(folder, "out" + i + ".*").Single();
            // The first four formats are read back as tables; the rest are checked only in their
            // raw form further down.
            if (i < types.Length)
            {
                var table = Import(file, types[i], out _);
                Assert.Equal(new[] { "Name", "PcsNbr", "FinalConfirm", "Count", "Seen" }, Header(table));
                var row = Row(table, 3);
                // Row 3 holds N3 and count 3, with PcsNbr as a date and FinalConfirm as date and
                // time.
                Assert.Equal(new[] { "N3", date, dateTime, "3" }, row.Take(4));
                // The unmarked date column reads back alike from every format (not as a serial number).
                seen = seen ?? row[4];
                Assert.Equal(seen, row[4]);
                Assert.Equal(40, table.Rows.Count);
            }
        }
        // Both workbooks keep the header style over every column; the XLSX its height, the frozen header row and the widths.
        var sheet = new XSSFWorkbook(Path.Combine(folder, "out0.xlsx")).GetSheetAt(0);
        foreach (var book in new[] { sheet.Workbook, new HSSFWorkbook(File.OpenRead(Path.Combine(folder, "out1.xls"))) })
            foreach (var header in book.GetSheetAt(0).GetRow(0).Cells)
            {
                Assert.True(header.CellStyle.GetFont(book).IsBold, header.StringCellValue);
                Assert.Equal(FillPattern.SolidForeground, header.CellStyle.FillPattern);
            }
        Assert.Equal(NPOI.SS.UserModel.HorizontalAlignment.Center, sheet.GetRow(1).GetCell(1).CellStyle.Alignment);
        // NPOI gives row height in twentieths of a point, so 700 is 35 points; the split at 1
        // freezes the header row; column widths are in 256ths of a character, so 1024 is four
        // characters.
        Assert.Equal(700, sheet.GetRow(0).Height);
        Assert.Equal(1, sheet.PaneInformation.HorizontalSplitPosition);
        Assert.True(sheet.GetColumnWidth(0) >= 1024);
        using (var ods = new ZipFile(Path.Combine(folder, "out4.ods")))
        {
            Assert.Equal("application/vnd.oasis.opendocument.spreadsheet", Entry(ods, "mimetype"));
            // The mimetype entry holds the ODF spreadsheet type and comes first in the archive.
            Assert.Equal(0, ods.GetEntry("mimetype").ZipFileIndex);
            Assert.Contains(dateTime, Entry(ods, "content.xml"));
            Assert.Contains("content.xml", Entry(ods, "META-INF/manifest.xml"));
        }
        var pdf = File.ReadAllText(Path.Combine(folder, "out5.pdf"));
        Assert.StartsWith("%PDF-", pdf);
        // The PDF text shows a row's cells joined by two spaces and ends with the end-of-file
        // marker and a line feed.
        Assert.Contains("(N3  " + date, pdf);
        Assert.EndsWith("%%EOF\n", pdf);
        using (var xps = new ZipFile(Path.Combine(folder, "out6.xps")))
            Assert.Contains("N3  " + date, Entry(xps, "Documents/1/Pages/1.fpage"));
    }

    [Fact]
    public void SecondTableOnlyGoesIntoWorkbookFormats()
    {
        var file = TempFile("two.csv");
        var tables = new[] { Calls(1), Calls(1) };
        // A CSV holds one table, so two are refused and no file is written.
        Assert.False(SpreadsheetExporter.ExportTables(tables, ExportFormat.Csv, file, false, false, null));
        Assert.False(File.Exists(file));
        file = Path.ChangeExtension(file, ".xlsx");
        // Names alike in their first 31 characters, the most a sheet name holds.
        tables[0].TableName = new string('T', 31) + "A";
        tables[1].TableName = new string('T', 31) + "B";
        Assert.True(SpreadsheetExporter.ExportTables(tables, ExportFormat.Xlsx, file, false, false, null));
        var book = new XSSFWorkbook(file);
        // Cut to 31 characters the names clash, so the second sheet is named Worksheet2 instead.
        Assert.Equal(new[] { new string('T', 31), "Worksheet2" }, new[] { book.GetSheetName(0), book.GetSheetName(1) });
    }
}
