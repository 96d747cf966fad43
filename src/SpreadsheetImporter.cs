/*
 * Detects a file's format from its leading bytes, a byte-order-mark round trip or an HTML tag
 * scan, then loads it as a GemBox workbook and turns one or every worksheet into a DataTable.
 * TryDetectFileType runs first, and its FileFormat result chooses the load options in
 * LoadWorkbook. LoadWorkbook stores that format in the workbook's custom properties so that
 * ConvertSheetToTable knows whether to unmerge cells and drop hidden columns. HTML with no html
 * tag, and files whose load fails with an unknown-format message, are converted to XLSX in the
 * temp folder by a script run through cscript. ShowOpenDialogAndLoad and PickColumnValues wrap the
 * whole path behind a file dialog and report failures through AppUi.
 */
using GemBox.Spreadsheet;
using Majestic12;
using SharpConfig;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

static class SpreadsheetImporter
{
    /// <summary>
    /// Each signature is compared with the start of an 8-byte header, so none may be longer than 8
    /// bytes.
    /// </summary>
    private static readonly byte[] PdfSignature = { 0x25, 0x50, 0x44, 0x46 }; // PDF = %PDF
    private static readonly byte[] XlsSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }; // XLS
    private static readonly byte[] XlsxSignature = { 0x50, 0x4B, 0x03, 0x04 }; // XLSX

    /// <summary>
    /// Runs once before the class is first used, so the license is set before any ExcelFile is
    /// created or loaded.
    /// </summary>
    static SpreadsheetImporter()
    {
        SpreadsheetInfo.SetLicense("GEMBOX-LICENSE-KEY-PLACEHOLDER");
    }

    /// <summary>
    /// Returns true with format set when the file is at least 128 bytes and its header marks it as
    /// XLS, XLSX or PDF, or, failing that, as HTML, HTMLX or CSV once its first 128 bytes pass the
    /// encoding round trip; each failure is shown to the user and returns false.
    /// </summary>
    public static bool TryDetectFileType(string fileName, out FileFormat format)
    {
        format = FileFormat.Unknown;
        bool ok = false;
        FileStream stream = null;
        try
        {
            stream = File.OpenRead(fileName);
            // Shorter files are rejected outright; the encoding check below reads exactly 128
            // bytes.
            if (stream.Length >= 128)
            {
                var header = new byte[8];
                stream.Read(header, 0, header.Length);
                if (MatchesSignature(header, XlsSignature))
                {
                    format = FileFormat.XLS;
                }
                else if (MatchesSignature(header, XlsxSignature))
                {
                    format = FileFormat.XLSX;
                }
                else if (MatchesSignature(header, PdfSignature))
                {
                    format = FileFormat.PDF;
                }
                else
                {
                    // No binary signature matched, so the file is treated as text: it must decode
                    // cleanly, and it is CSV unless the HTML scan finds tags.
                    if (TryDetectEncoding(stream, 128, out Encoding encoding))
                    {
                        format = TryDetectHtmlFormat(stream, encoding, out FileFormat htmlFormat) ? htmlFormat : FileFormat.CSV;
                    }
                    else
                    {
                        AppUi.ShowError($"Invalid ENCODING for file: {fileName}.");
                        // ok is inverted after the branches, so setting it true here makes the
                        // method return false, while every recognised format leaves it false and
                        // returns true.
                        ok = true;
                    }
                }
                ok = !ok;
            }
            else
            {
                AppUi.ShowError($"Invalid FILE: {fileName}.");
            }
        }
        catch (Exception ex)
        {
            // The message for a file locked by another process is replaced with a hint to close
            // it; other exceptions show their own text.
            string message = ex.Message.Contains("because it is being used by another process.") ? $"Cannot READ '{fileName}' while it is open in MS Excel. Please close and try again." : ex.Message;
            AppUi.ShowError(message);
        }
        // The catch does not return, so the stream is closed on every path, including after an
        // exception.
        if (stream != null)
        {
            stream.Dispose();
        }
        return ok;
    }

    /// <summary>
    /// Compares only the first signature.Length bytes of data, so data must be at least that long.
    /// </summary>
    private static bool MatchesSignature(byte[] data, byte[] signature)
    {
        for (var index = 0; index < signature.Length; index++)
        {
            if (data[index] != signature[index])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads length bytes, picks an encoding from a byte-order mark, then checks that the text
    /// decoded in that encoding re-encodes to the same bytes.
    /// </summary>
    private static bool TryDetectEncoding(FileStream stream, int length, out Encoding encoding)
    {
        byte[] bytes = new byte[length];
        stream.Seek(0, SeekOrigin.Begin);
        stream.Read(bytes, 0, length);
        // The UTF-32 big-endian mark starts with two zero bytes, so the UTF-16 tests above cannot
        // take it.
        if (bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF) // UTF8
        {
            encoding = Encoding.UTF8;
        }
        else if (bytes[0] == 0xFE && bytes[1] == 0xFF) // UTF-16 BigEndian
        {
            encoding = Encoding.GetEncoding(1201);
        }
        else if (bytes[0] == 0xFF && bytes[1] == 0xFE) // UTF-16 LittleEndian
        {
            encoding = Encoding.GetEncoding(1200);
        }
        else if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0xFE && bytes[3] == 0xFF) // UTF-32 BigEndian
        {
            encoding = Encoding.GetEncoding(12001);
        }
        else if (bytes[0] == 0x2B && bytes[1] == 0x2F && bytes[2] == 0x76) //UTF7
        {
            encoding = Encoding.UTF7;
        }
        else
        {
            // Without a byte-order mark the system default encoding is assumed, so text in another
            // code page can fail the round trip.
            encoding = Encoding.Default;
        }
        stream.Seek(0, SeekOrigin.Begin);
        var chars = new char[length];
        // The reader is not disposed because that would close the stream the callers still use; it
        // may consume more than length bytes when characters take several bytes.
        var reader = new StreamReader(stream, encoding);
        reader.Read(chars, 0, length);
        var matches = true;
        using (var buffer = new MemoryStream())
        using (var writer = new StreamWriter(buffer, encoding))
        {
            writer.Write(chars);
            writer.Flush();
            // GetBuffer returns the whole underlying array, which may be longer than the bytes
            // written; only the first length bytes are compared.
            var encoded = buffer.GetBuffer();
            for (var index = 0; index < length & matches; index++)
            {
                // A 0xA0 byte in the file that comes back as '?' still counts as a match; any
                // other difference, such as a byte the encoding cannot map, fails the check.
                matches = bytes[index] == encoded[index] || bytes[index] == '\xA0' && encoded[index] == '?';
            }
        }
        return matches;
    }

    /// <summary>
    /// Parses at most the first 1024 bytes and returns true when there is at least one open or
    /// close tag and no tag name is empty. The format is HTML if an HTML or HTML5 tag is present
    /// and HTMLX otherwise; for example, a file starting with table and tr tags gives HTMLX.
    /// </summary>
    private static bool TryDetectHtmlFormat(FileStream stream, Encoding encoding, out FileFormat format)
    {
        var length = (int)Math.Min(stream.Length, 1024L);
        var content = new byte[length];
        // The encoding check moved the stream position, so it is reset before reading.
        stream.Seek(0, SeekOrigin.Begin);
        stream.Read(content, 0, length);
        var tags = new List<string>();
        using (var parser = new HTMLparser())
        {
            parser.Init(content);
            parser.SetEncoding(encoding);
            parser.SetChunkHashMode(false);
            parser.bKeepRawHTML = false;
            parser.bAutoExtractBetweenTagsOnly = true;
            parser.bAutoMarkClosedTagsWithParamsAsOpen = false;
            HTMLchunk chunk = null;
            while ((chunk = parser.ParseNextTag()) != null)
            {
                if (chunk.oType == HTMLchunkType.OpenTag || chunk.oType == HTMLchunkType.CloseTag)
                {
                    // Names are trimmed and upper-cased so that the HTML check below matches any
                    // casing.
                    tags.Add(chunk.sTag.Trim().ToUpperInvariant());
                }
            }
        }
        if (tags.Count > 0 && !tags.Any(string.IsNullOrEmpty))
        {
            format = tags.Contains("HTML") || tags.Contains("HTML5") ? FileFormat.HTML : FileFormat.HTMLX;
            return true;
        }
        format = FileFormat.Unknown;
        return false;
    }

    /// <summary>
    /// Loads the workbook, optionally lets the user pick a worksheet and converts that sheet to
    /// table. It returns false with table null when loading fails or the picker is cancelled;
    /// isKnownDocument is set only once the workbook has loaded.
    /// </summary>
    public static bool LoadSheet(string fileName, FileFormat format, bool selectSheet, bool columnHeaders, bool removeEmptyColumns, out DataTable table, out bool isKnownDocument, int rowCount, bool removeHiddenColumns)
    {
        table = null;
        isKnownDocument = false;
        if (!LoadWorkbook(fileName, format, out ExcelFile workbook))
        {
            return false;
        }
        isKnownDocument = HasKnownDocumentProperties(workbook);
        int sheetIndex = 0;
        // The picker appears only when there is a choice; with one sheet, or with selectSheet
        // false, the first sheet is used.
        if (selectSheet && workbook.Worksheets.Count > 1)
        {
            using (var dialog = new SelectionDialog("Select Worksheet to Read", workbook.Worksheets.Select(sheet => sheet.Name)))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                // The dialog's Tag carries the chosen index into Worksheets.
                sheetIndex = (int)dialog.Tag;
            }
        }
        ConvertSheetToTable(workbook.Worksheets[sheetIndex], columnHeaders, rowCount, removeHiddenColumns, removeEmptyColumns, out table);
        return true;
    }

    /// <summary>
    /// Converts every worksheet with hidden columns removed, empty columns kept and no row limit,
    /// naming each table after the file and sheet; for example, Data.xlsx with sheet S1 gives
    /// Data_S1.
    /// </summary>
    public static bool LoadSheets(string fileName, FileFormat format, bool columnHeaders, out DataTable[] tables)
    {
        if (LoadWorkbook(fileName, format, out ExcelFile workbook))
        {
            var sheets = workbook.Worksheets;
            tables = new DataTable[sheets.Count];
            // Only the bare file name, without folder or extension, goes into the source names.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            for (var index = 0; index < sheets.Count; index++)
            {
                ConvertSheetToTable(sheets[index], columnHeaders, 0, true, false, out tables[index]);
                DataTableHelpers.SetSourceName(tables[index], fileName + "_" + sheets[index].Name);
            }
            return true;
        }
        tables = null;
        return false;
    }

    /// <summary>
    /// Returns true when the built-in title, subject or author equals one of the fixed marker
    /// strings; one match is enough.
    /// </summary>
    public static bool HasKnownDocumentProperties(ExcelFile workbook)
    {
        var properties = workbook.DocumentProperties.BuiltIn;
        return properties.TryGetValue(BuiltInDocumentProperties.Title, out var value) && value == "AldeLia Cell Coord Data" ||
            properties.TryGetValue(BuiltInDocumentProperties.Subject, out value) && value == "AldeLia Cell Coord Data" ||
            properties.TryGetValue(BuiltInDocumentProperties.Author, out value) && value == "AldeLia";
    }

    /// <summary>
    /// Loads fileName with options chosen by format and stores the format in the workbook's custom
    /// properties for ConvertSheetToTable. It returns false after a message when conversion or
    /// loading fails, and returns false with no message for PDF and any other format without a
    /// case.
    /// </summary>
    public static bool LoadWorkbook(string fileName, FileFormat format, out ExcelFile workbook)
    {
        workbook = null;
        LoadOptions options;
        // HTML with no html tag is converted to XLSX first and then loaded as that file.
        if (format == FileFormat.HTMLX)
        {
            if (TryConvertHtmlToXlsx(fileName, out string convertedFile))
            {
                fileName = convertedFile;
                format = FileFormat.XLSX;
            }
            else
            {
                AppUi.ShowError($"Cannot convert {fileName} to XLSX.");
                return false;
            }
        }
        switch (format)
        {
            case FileFormat.XLS:
                options = LoadOptions.XlsDefault;
                break;
            case FileFormat.XLSX:
                options = LoadOptions.XlsxDefault;
                break;
            case FileFormat.CSV:
                // Settings come from a file named after the data file plus .ini, for example
                // data.csv.ini, and fall back to defaults when that file is missing or unreadable.
                LoadCsvOptions(fileName + ".ini", out CsvOptions csvOptions);
                char separator;
                using (var reader = File.OpenText(fileName))
                {
                    // This reader only samples the file to detect the separator; the workbook is
                    // read from a new reader or stream below.
                    separator = ExcelFile.AutoDetectCsvSeparator(reader, 16, csvOptions.Separators);
                }
                // A zero char means that no candidate separator was found in the sample.
                if (separator == 0)
                {
                    AppUi.ShowError($"Cannot automatically detect CSV separator.");
                    return false;
                }
                var csvLoadOptions = LoadOptions.CsvDefault;
                csvLoadOptions.Separator = separator;
                // Values stay as text instead of being parsed as numbers, so number formatting
                // does not change their characters.
                csvLoadOptions.ParseNumbers = false;
                csvLoadOptions.AllowNewLineInQuotes = csvOptions.AllowNewLineInQuotes;
                options = csvLoadOptions;
                break;
            case FileFormat.HTML:
                var htmlLoadOptions = LoadOptions.HtmlDefault;
                htmlLoadOptions.ParseNumbers = false;
                options = htmlLoadOptions;
                break;
            default:
                return false;
        }
        try
        {
            if (format == FileFormat.CSV)
            {
                if (CsvStreamOpener.TryOpenHeaderReader(fileName, out StreamReader csvReader))
                {
                    workbook = ExcelFile.Load(csvReader, (CsvLoadOptions)options);
                }
                else
                {
                    CsvStreamOpener.ReadIntoMemory(fileName, out MemoryStream csvStream);
                    workbook = ExcelFile.Load(csvStream, (CsvLoadOptions)options);
                }
            }
            else
            {
                workbook = ExcelFile.Load(fileName, options);
            }
        }
        catch (Exception ex)
        {
            // An Unknown file format message triggers a second attempt that converts the file as
            // HTML to XLSX.
            if (ex.Message == "Unknown file format.")
            {
                if (TryConvertHtmlToXlsx(fileName, out string convertedFile))
                {
                    format = FileFormat.XLSX;
                    // An exception from this second load is not caught here and reaches the
                    // caller.
                    workbook = ExcelFile.Load(convertedFile, LoadOptions.XlsxDefault);
                }
                else
                {
                    AppUi.ShowError($"Cannot convert {fileName} to XLSX.");
                    return false;
                }
            }
            else
            {
                AppUi.ShowError("Invalid Excel File.\n" + ex.Message + "\nTry saving the the file as XLSX format.");
                return false;
            }
        }
        // After any conversion the stored format is XLSX, so converted HTML is treated as Excel
        // when cells are unmerged and hidden columns are removed.
        workbook.DocumentProperties.Custom.Add("FileFormat", format);
        return true;
    }

    /// <summary>
    /// Starts from the default separators and applies only the keys that are present. Both EXTRA
    /// and NEGATIVE are needed to change the separators, while ALLOW_NEWLINE applies on its own. An
    /// error while reading keeps whatever was already set.
    /// </summary>
    private static void LoadCsvOptions(string settingsFile, out CsvOptions options)
    {
        options = new CsvOptions
        {
            Separators = FormatConfig.DefaultSeparators
        };
        if (File.Exists(settingsFile))
        {
            try
            {
                var configuration = Configuration.LoadFromFile(settingsFile);
                if (configuration.Contains("SEPARATORS"))
                {
                    var section = configuration["SEPARATORS"];
                    if (section.Contains("EXTRA") && section.Contains("NEGATIVE"))
                    {
                        options.Separators = FormatConfig.CombineSeparators(section["EXTRA"], section["NEGATIVE"]);
                    }
                    if (section.Contains("ALLOW_NEWLINE"))
                    {
                        options.AllowNewLineInQuotes = section["ALLOW_NEWLINE"].BoolValue;
                    }
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Builds table from sheet. For Excel sources it first unmerges cells; it then extracts rows up
    /// to the first empty one, drops hidden and, if asked, blank columns, removes each '1' from
    /// column names and turns DBNull into empty strings in text columns. A rowCount of 0 means no
    /// row or column limit.
    /// </summary>
    public static void ConvertSheetToTable(ExcelWorksheet sheet, bool columnHeaders, int rowCount, bool removeHiddenColumns, bool removeEmptyColumns, out DataTable table)
    {
        DataColumnCollection columns;
        var isExcel = true;
        // Without a stored format the sheet is treated as Excel.
        if (sheet.Parent.DocumentProperties.Custom.TryGetValue("FileFormat", out object storedFormat))
        {
            var fileFormat = (FileFormat)storedFormat;
            isExcel = fileFormat == FileFormat.XLS || fileFormat == FileFormat.XLSX;
        }
        if (isExcel) // Excel
        {
            var usedRange = sheet.GetUsedCellRange(true);
            if (usedRange != null && usedRange.IsAnyCellMerged)
            {
                var mergedRanges = new List<CellRange>();
                using (var enumerator = usedRange.GetReadEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var cell = enumerator.Current;
                        var mergedRange = cell.MergedRange;
                        if (mergedRange != null)
                        {
                            // A merged range is met once for each of its cells, so ranges are
                            // collected without duplicates before any is changed.
                            var subrange = usedRange.GetSubrange(mergedRange.StartPosition, mergedRange.EndPosition);
                            if (!mergedRanges.Contains(subrange))
                            {
                                mergedRanges.Add(subrange);
                            }
                        }
                    }
                }
                // Each range is cleared and unmerged, then its value is written back to the
                // top-left cell only. For example, a merged A1:C1 holding Name leaves Name in A1
                // and B1 and C1 empty, so the table gets the value once.
                for (var index = 0; index < mergedRanges.Count; index++)
                {
                    var range = mergedRanges[index];
                    var value = range.Value;
                    range.Value = string.Empty;
                    range.Merged = false;
                    sheet.Cells[range.FirstRowIndex, range.FirstColumnIndex].Value = value;
                }
            }
        }
        var tableOptions = new CreateDataTableOptions()
        {
            ColumnHeaders = columnHeaders,
            ExtractDataOptions = ExtractDataOptions.StopAtFirstEmptyRow,
            Resolution = ColumnTypeResolution.AutoPreferStringCurrentCulture,
        };
        if (rowCount != 0)
        {
            tableOptions.NumberOfRows = rowCount;
            // With a row limit the column count must be given too; 16 is used when the sheet
            // reports no columns.
            tableOptions.NumberOfColumns = sheet.Columns.Count != 0 ? sheet.Columns.Count : 16;
        }
        table = sheet.CreateDataTable(tableOptions);
        table.TableName = sheet.Name;
        columns = table.Columns;
        if (removeHiddenColumns && isExcel) // Excel
        {
            // Runs backwards so that removing a column does not shift the indices still to be
            // checked; each table column is matched with the sheet column at the same index.
            for (var index = columns.Count - 1; index >= 0; index--)
            {
                if (sheet.Columns[index].Hidden)
                {
                    columns.RemoveAt(index);
                }
            }
        }
        if (removeEmptyColumns)
        {
            // A copy of the columns is walked because Remove changes the live collection.
            var columnArray = ColumnExtensions.ToArray(columns);
            for (var index = 0; index < columnArray.Length; index++)
            {
                var column = columnArray[index];
                // A typed column, such as numbers or dates, is read through its text.
                if (DataTableHelpers.AsRowEnumerable(table).All(row => row.IsNull(column) || string.IsNullOrWhiteSpace(row[column].ToString())))
                {
                    // With no rows, All is true, so every column is removed.
                    columns.Remove(column);
                }
            }
        }
        for (var index = 0; index < columns.Count; index++)
        {
            // Removes every "1" from column names, not just a trailing suffix, e.g. "Cell1D"
            // becomes "CellD"; a name that would then repeat another is kept as it is.
            var name = columns[index].ColumnName.Replace("1", null);
            if (!columns.Contains(name))
            {
                columns[index].ColumnName = name;
            }
        }
        var totalRows = table.Rows.Count;
        var totalColumns = columns.Count;
        var rows = table.Rows;
        // DBNull becomes an empty string in text columns so later code can read every such cell as a
        // non-null string; a typed column, such as numbers or dates, keeps its empty cells.
        for (var rowIndex = 0; rowIndex < totalRows; rowIndex++)
        {
            var changed = false;
            // ItemArray returns a copy, so changes take effect only when the array is assigned
            // back; rows with nothing to change are skipped.
            var items = rows[rowIndex].ItemArray;
            for (var columnIndex = 0; columnIndex < totalColumns; columnIndex++)
            {
                if (items[columnIndex] == DBNull.Value && columns[columnIndex].DataType == typeof(string))
                {
                    items[columnIndex] = string.Empty;
                    changed = true;
                }
            }
            if (changed)
            {
                rows[rowIndex].ItemArray = items;
            }
        }
    }

    /// <summary>
    /// Writes a script to Browser.js in the temp folder and runs it with cscript in a hidden
    /// window, waiting for it to exit. The script opens sourceFile in a hidden browser object,
    /// waits until its document is complete and saves it as targetFile. Success is judged only by
    /// whether targetFile exists afterwards.
    /// </summary>
    private static bool TryConvertHtmlToXlsx(string sourceFile, out string targetFile)
    {
        var tempPath = Path.GetTempPath();
        var scriptFile = tempPath + "Browser.js";
        // The output goes to a fixed temp name, so an older file there is removed first and cannot
        // make the conversion look successful.
        targetFile = tempPath + Path.GetFileNameWithoutExtension(sourceFile) + ".XLSX";
        File.Delete(targetFile);
        // Both paths go inside single-quoted script strings, so they are escaped first; the
        // doubled braces are literal braces for string.Format.
        var script = string.Format("function ConvertHTMLToXLSX(sh, sp, sd) {{ wb=sh.BrowserDocument; wb.Saveas(sp+sd, 39); }}\r\nwsh = new ActiveXObject('WScript.Shell'); app = wsh.CreateObject('InternetExplorer.Application');app.visible=false;url='{0}';app.Navigate(url);while(app.busy || app.Document==null || app.Document.readyState!='complete') WScript.Sleep(100);ConvertHTMLToXLSX(app,'', '{1}');app.Quit(0);", EscapeScriptString(sourceFile), EscapeScriptString(targetFile));
        System.IO.File.WriteAllText(scriptFile, script);
        var process = new Process();
        process.StartInfo.FileName = "cscript.exe";
        process.StartInfo.Arguments = string.Format("\"{0}\"", scriptFile);
        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        process.Start();
        process.WaitForExit();
        process.Close();
        return File.Exists(targetFile);
    }

    /// <summary>
    /// Backslashes are doubled before quotes are escaped, so the added backslashes are not doubled
    /// again; for example, C:\a'b becomes C:\\a\'b.
    /// </summary>
    private static string EscapeScriptString(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "\\'");
    }

    /// <summary>
    /// Removes the first extension in the configured list that the name ends with, comparing
    /// case-sensitively, and returns the name unchanged when none matches.
    /// </summary>
    public static string StripKnownExtension(string name)
    {
        for (var index = 0; index < FormatConfig.KnownExtensions.Length; index++)
        {
            if (name.EndsWith(FormatConfig.KnownExtensions[index], StringComparison.Ordinal))
            {
                return name.Substring(0, name.Length - FormatConfig.KnownExtensions[index].Length);
            }
        }
        return name;
    }

    /// <summary>
    /// Strips the configured prefix when it is present; otherwise a five-character name gets a
    /// leading zero, so 12345 becomes 012345, and any other name is returned as is.
    /// </summary>
    public static string NormalizeSheetName(string name)
    {
        if (name.StartsWith(FormatConfig.SheetPrefix, StringComparison.Ordinal))
        {
            return name.Substring(FormatConfig.SheetPrefix.Length);
        }
        return name.Length == 5 ? "0" + name : name;
    }

    /// <summary>
    /// Asks for a file, detects its type and loads one worksheet with sheet choice, headers, hidden
    /// columns removed, blank columns kept and no row limit. It returns true only when the table
    /// has rows, and fileName keeps the chosen path even when loading fails.
    /// </summary>
    public static bool ShowOpenDialogAndLoad(out string fileName, out DataTable table)
    {
        fileName = string.Empty;
        table = null;
        using (var dialog = new OpenFileDialog()
        {
            Title = "Open File",
            Filter = "All Supported Files|*.XLS;*.XLSX;*.CSV;*.PDF;*.HTML;*.HTM;*.HTML5;*.XML|Spreadsheet|*.XLS;*.XLSX|Comma-Separated Values|*.CSV|Portable Document Format|*.PDF|Hypertext Markup Language|*.HTML;*.HTM|HTML5|*.HTML5|Extensible Markup Language|*.XML"
        })
        {
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            fileName = dialog.FileName;
        }
        // TryDetectFileType runs first so that LoadSheet gets the detected format; both report
        // their own errors.
        if (TryDetectFileType(fileName, out FileFormat format) && LoadSheet(fileName, format, true, true, false, out table, out _, 0, true))
        {
            if (table.Rows.Count > 0)
            {
                return true;
            }
            AppUi.ShowError("Invalid File: " + fileName + "\nThe operation returns no matching data entries.");
        }
        return false;
    }

    /// <summary>
    /// Loads a file through ShowOpenDialogAndLoad and returns the text of one column; an empty
    /// columnName lets the user choose the column, otherwise the named column must exist.
    /// </summary>
    public static bool PickColumnValues(string title, out string fileName, out string[] values, string columnName, bool distinct)
    {
        values = null;
        if (ShowOpenDialogAndLoad(out fileName, out DataTable table))
        {
            var columns = table.Columns;
            if (columnName == string.Empty)
            {
                using (var dialog = new SelectionDialog(title, columns.Cast<DataColumn>().Select(item => item.ColumnName)))
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    columnName = columns[(int)dialog.Tag].ColumnName;
                }
            }
            else if (!columns.Contains(columnName))
            {
                AppUi.ShowError("Invalid File: " + columnName + "\nThe operation found no matching columns.");
                return false;
            }
            var column = columns[columnName];
            // With distinct, duplicates are removed by exact ordinal comparison and blank or
            // whitespace values are dropped; without it, each row's value is returned in order,
            // blanks included.
            values = distinct ? DataTableHelpers.AsRowEnumerable(table).Select(row => row.Field<string>(column)).Distinct(StringComparer.Ordinal).Where(value => !string.IsNullOrWhiteSpace(value)).ToArray() : DataTableHelpers.AsRowEnumerable(table).Select(row => row.Field<string>(column)).ToArray();
            if (values.Length > 0)
            {
                return true;
            }
            AppUi.ShowError("Invalid File Column: " + columnName + "\nThe operation returns no matching data entries.");
        }
        return false;
    }

    /// <summary>
    /// Holds the separator candidates and the newline-in-quotes setting read by LoadCsvOptions.
    /// </summary>
    private sealed class CsvOptions
    {
        public char[] Separators;
        public bool AllowNewLineInQuotes;
    }
}
