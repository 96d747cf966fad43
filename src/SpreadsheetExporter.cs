/// <summary>
/// Writes DataTables to a spreadsheet file through GemBox.Spreadsheet. Each table becomes one
/// worksheet with a styled, frozen header row, centred and sized columns, and date values written
/// as text. The workbook is then saved in the chosen format, optionally after a save dialog, and
/// followed by an offer to open the file. FileExtensions and FileFilters are looked up by the
/// numeric value of the format, and the shared wrappedColumns set carries fixed-width column
/// indexes from column sizing to header styling within one sheet.
/// </summary>
static class SpreadsheetExporter
{
    /// <summary>
    /// Indexed by (int)format, so position n must describe the ExportFormat member whose value is
    /// n; each entry is a glob pattern.
    /// </summary>
    private static readonly string[] FileExtensions;

    /// <summary>
    /// Indexed the same way as FileExtensions; each entry is a single-format SaveFileDialog filter
    /// made of a label, '|', and the patterns.
    /// </summary>
    private static readonly string[] FileFilters;

    /// <summary>
    /// Holds the indexes of the current sheet's fixed-width columns. It is filled while columns are
    /// sized, read while header cells are styled, and cleared before the next table. The set is
    /// static, so every call shares it.
    /// </summary>
    private static System.Collections.Generic.HashSet<int> wrappedColumns;

    static SpreadsheetExporter()
    {
        SpreadsheetExporter.FileExtensions = new string[]{"*.csv", "*.htm*", "*.ods", "*.pdf", "*.xls", "*.xlsx", "*.xps"};
        SpreadsheetExporter.FileFilters = new string[]{"CSV (*.csv)|*.csv", "HTML (*.htm*)|*.htm;*.html;*.mht", "OpenDocument Spreadsheet (*.ods)|*.ods", "PDF (*.pdf)|*.pdf", "Excel 97-2003 Workbook (*.xls)|*.xls", "Excel Workbook (*.xlsx)|*.xlsx", "XML Paper Specification (*.xps)|*.xps"};
        SpreadsheetExporter.wrappedColumns = new System.Collections.Generic.HashSet<int>();
        string licenseKey = "FREE-LIMITED-KEY";
        // Runs once in the static constructor, before any workbook is created.
        GemBox.Spreadsheet.SpreadsheetInfo.SetLicense(licenseKey);
    }

    /// <summary>
    /// Returns false, without writing anything, when several tables are given for a format other
    /// than Xlsx or Xls, when the dialog is cancelled, or for an unknown format. It also returns
    /// false if saving throws; otherwise it returns true. A passed workbook receives the new sheets
    /// after its existing ones, and null starts a new workbook.
    /// </summary>
    public static bool ExportTables(System.Collections.Generic.IList<System.Data.DataTable> tables, ExportFormat format, string filePath, bool showDialog, bool applyProperties, GemBox.Spreadsheet.ExcelFile workbook)
    {
        if (tables.Count > 1 && format != ExportFormat.Xlsx && format != ExportFormat.Xls)
        {
            return false;
        }
        GemBox.Spreadsheet.ExcelWorksheet sheet;
        int columnIndex;
        string sheetName;
        System.Data.DataColumnCollection columns;
        GemBox.Spreadsheet.SaveOptions saveOptions;
        GemBox.Spreadsheet.CellStyle headerStyle;
        int headerIndex;
        bool hasDates;
        int tableIndex;
        System.Data.DataTable table;
        int index;
        System.Data.PropertyCollection properties;
        System.Windows.Forms.SaveFileDialog dialog;
        System.Data.DataColumn column;
        string extension;
        // A blank path forces the dialog, since there is nothing to save to.
        if (System.String.IsNullOrWhiteSpace(filePath))
        {
            showDialog = true;
        }
        else
        {
            // The extension is appended when missing, so "report" with Xlsx becomes
            // "report.xlsx". The '*' of the glob pattern in FileExtensions is left out.
            extension = FileExtensions[(int)format].Replace("*", string.Empty);
            if (!filePath.EndsWith(extension, System.StringComparison.OrdinalIgnoreCase))
            {
                filePath = filePath + extension;
            }
        }
        // The filter offers only the chosen format. A path picked in the dialog is used as
        // returned, without the extension check above.
        if (showDialog)
        {
            dialog = new System.Windows.Forms.SaveFileDialog()
            {
                Filter = FileFilters[(int)format],
                FileName = System.IO.Path.GetFileName(filePath),
                InitialDirectory = System.String.IsNullOrWhiteSpace(filePath) ? System.String.Empty : System.IO.Path.GetDirectoryName(filePath)
            };
            using (dialog)
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                filePath = dialog.FileName;
            }
        }
        if (workbook == null)
        {
            workbook = new GemBox.Spreadsheet.ExcelFile();
        }
        System.Data.DataColumn pcsColumn, confirmColumn, candidate;
        GemBox.Spreadsheet.InsertDataTableOptions options;
        int rowCount, columnCount;

        // Points are converted to twips at 20 per point, so the header row is 700 twips normally
        // and 800 twips when a column wraps its header.
        int rowHeight = (int)GemBox.Spreadsheet.LengthUnitConverter.Convert(35d, GemBox.Spreadsheet.LengthUnit.Point, GemBox.Spreadsheet.LengthUnit.Twip);
        int tallRowHeight = (int)GemBox.Spreadsheet.LengthUnitConverter.Convert(40d, GemBox.Spreadsheet.LengthUnit.Point, GemBox.Spreadsheet.LengthUnit.Twip);
        // Cell style for the header row.
        headerStyle = new GemBox.Spreadsheet.CellStyle();
        // Horizontal alignment.
        headerStyle.HorizontalAlignment = GemBox.Spreadsheet.HorizontalAlignmentStyle.Center;
        // Vertical alignment.
        headerStyle.VerticalAlignment = GemBox.Spreadsheet.VerticalAlignmentStyle.Top;
        // Yellow background.
        headerStyle.FillPattern.SetSolid(System.Drawing.Color.Yellow);
        // Set font color to black.
        headerStyle.Font.Color = System.Drawing.Color.Black;
        // Set bold font.
        headerStyle.Font.Weight = 700;
        // Bottom, right, top and left borders.
        headerStyle.Borders.SetBorders(GemBox.Spreadsheet.MultipleBorders.Outside, System.Drawing.Color.Black, GemBox.Spreadsheet.LineStyle.Thin);
        
        string topLeftCell = "A2";
        // Frozen at 0 columns and 1 row, so the header row stays visible while the rest scrolls
        // from A2. This one panes object is assigned to every sheet.
        GemBox.Spreadsheet.WorksheetPanes panes = new GemBox.Spreadsheet.WorksheetPanes(GemBox.Spreadsheet.PanesState.Frozen,
                        0f, 1f, topLeftCell, GemBox.Spreadsheet.PanePosition.BottomLeft);

        for (tableIndex = 0; tableIndex < tables.Count; tableIndex++)
        {
            // hasDates decides whether the cell conversion handler is attached. A DateTime PcsNbr
            // or FinalConfirm column is passed to the column formatters and sets it directly;
            // otherwise the columns are scanned for any date or date-time column.
            hasDates = false;
            table = tables[tableIndex];
            columns = table.Columns;
            if (columns.Contains("PcsNbr") == true)
            {
                pcsColumn = columns["PcsNbr"];
                if (pcsColumn.DataType == typeof (System.DateTime) == true)
                {
                    ColumnHelpers.FormatAsDate(pcsColumn);
                    hasDates = true;
                }
            }
            if (columns.Contains("FinalConfirm") == true)
            {
                confirmColumn = columns["FinalConfirm"];
                if (confirmColumn.DataType == typeof (System.DateTime) == true)
                {
                    ColumnHelpers.FormatAsDateTime(confirmColumn);
                    hasDates = true;
                }
            }
            if (hasDates == false)
            {
                for (index = 0; index < columns.Count; index++)
                {
                    candidate = columns[index];
                    if (ColumnHelpers.IsDateColumn(candidate) == true || ColumnHelpers.IsDateTimeColumn(candidate) == true)
                    {
                        hasDates = true;
                        break;
                    }
                }
            }
            options = new GemBox.Spreadsheet.InsertDataTableOptions()
            {
                ColumnHeaders = true   // Copy column headers.
            };
            if (hasDates == true)
            {
                // Date columns become "dd-MMM-yyyy" text and date-time columns "dd-MMM-yyyy HH:mm"
                // text, with month names in the current culture. Values that are not DateTime,
                // such as DBNull, keep the default conversion.
                options.DataTableCellToExcelCellConverting += (object sender, GemBox.Spreadsheet.DataTableCellToExcelCellConvertingEventArgs e) =>
                {
                    System.Data.DataColumn cellColumn = e.DataTable.Columns[e.DataTableColumnIndex];
                    object value;
                    if (ColumnHelpers.IsDateColumn(cellColumn) == true)
                    {
                        value = e.DataTableValue;
                        if (value is System.DateTime)
                        {
                            System.DateTime date = (System.DateTime)value;
                            e.ExcelCellValue = date.ToString("dd-MMM-yyyy");
                            return;
                        }
                    }
                    else
                    {
                        if (ColumnHelpers.IsDateTimeColumn(cellColumn) == true)
                        {
                            value = e.DataTableValue;
                            if (value is System.DateTime)
                            {
                                System.DateTime dateTime = (System.DateTime)value;
                                e.ExcelCellValue = dateTime.ToString("dd-MMM-yyyy HH:mm");
                            }
                        }
                    }
                };
                // Convert data according to specified method.
            }
            // The sheet name comes from the "name" property, else from "Description", else from
            // the table name.
            properties = table.ExtendedProperties;
            sheetName = table.TableName;
            if (properties.ContainsKey("name") == true)
            {
                sheetName = (string)properties["name"];
            }
            else
            {
                if (properties.ContainsKey("Description") == true)
                {
                    sheetName = (string)properties["Description"];
                }
            }
            // Excel refuses sheet names longer than 31 characters, so the name is cut before the
            // duplicate check.
            if (sheetName != null && sheetName.Length > 31)
            {
                sheetName = sheetName.Substring(0, 31);
            }
            // A blank or already used name is replaced by a numbered one; with two sheets present
            // it becomes "Worksheet3".
            if (System.String.IsNullOrWhiteSpace(sheetName) == true || workbook.Worksheets.Contains(sheetName) == true)
            {
                sheetName = "Worksheet" + (workbook.Worksheets.Count + 1);
            }
            // Add a new worksheet.
            sheet = workbook.Worksheets.Add(sheetName);

            rowCount = sheet.InsertDataTable(table, options);
            columnCount = columns.Count;

            // Autofit looks only at the first rows, up to 32 including the header. For 500 rows it
            // measures rows 0 to 31, and for 10 rows it measures rows 0 to 9.
            int fitRows = rowCount < 32 ? rowCount : 32;
            GemBox.Spreadsheet.ExcelRow firstRow = sheet.Rows[0];
            GemBox.Spreadsheet.ExcelRow lastRow = sheet.Rows[fitRows - 1];
            for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                column = columns[columnIndex];
                // Columns that are not strings, and string columns that ColumnHelpers.IsCentered
                // accepts, are centred across the whole column.
                if (column.DataType != typeof (string) || ColumnHelpers.IsCentered(column))
                {
                    sheet.Columns[columnIndex].Style.HorizontalAlignment = GemBox.Spreadsheet.HorizontalAlignmentStyle.Center;
                    // Set horizontal alignment
                }
                int width;
                // A fixed width from ColumnHelpers is recorded in wrappedColumns so that the
                // header text wraps. Other columns are autofitted, with a floor of 1024.
                if (ColumnHelpers.TryGetFixedWidth(column, out width) == true)
                {
                    sheet.Columns[columnIndex].Width = width;
                    wrappedColumns.Add(columnIndex);
                }
                else  // Autofit column
                {
                    sheet.Columns[columnIndex].AutoFit(1d, firstRow, lastRow);
                    if (sheet.Columns[columnIndex].Width < 1024)
                    {
                        sheet.Columns[columnIndex].Width = 1024;
                    }
                }
            }
            // The taller header height is used when any column on this sheet has a fixed width.
            sheet.Rows[0].Height = wrappedColumns.Count == 0 ? rowHeight : tallRowHeight;
            // Top row height.
            for (headerIndex = 0; headerIndex < columnCount; headerIndex++)
            {
                sheet.Cells[0, headerIndex].Style = headerStyle;  // Header row.
                if (wrappedColumns.Contains(headerIndex) == true)
                {
                    sheet.Cells[0, headerIndex].Style.WrapText = true;
                }
            }
            // Cleared here so the next table starts with no wrapped columns.
            wrappedColumns.Clear();

            sheet.Panes = panes;  // Freeze at row 1.
            sheet.PrintOptions.PrintGridlines = true;  // Set printing to have grid lines.
            sheet.PrintOptions.FitWorksheetWidthToPages = 1;  // Prevent printing on extra pages.

            // Hides the number-stored-as-text warning over the sheet's used range.
            IgnoreErrorsInUsedRange(sheet);
        }

        // Document properties are applied once, after all sheets have been added.
        if (applyProperties == true)
        {
            DocumentMetadata.ApplyDocumentProperties(workbook);
        }

        saveOptions = null;  // Save options.
        switch (format)
        {
            case ExportFormat.Csv:
                // Save as CSV file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.CsvDefault;
                break;

            case ExportFormat.Html:
                // Save as HTML file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.HtmlDefault;
                break;

            case ExportFormat.Ods:
                // Save as ODS file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.OdsDefault;
                break;

            case ExportFormat.Pdf:
                // Save as PDF file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.PdfDefault;
                break;

            case ExportFormat.Xls:
                // Save as XLS file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.XlsDefault;
                break;

            case ExportFormat.Xlsx:
                // Save as XLSX file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.XlsxDefault;
                break;

            case ExportFormat.Xps:
                // Save as XPS file.
                saveOptions = GemBox.Spreadsheet.SaveOptions.XpsDefault;
                break;

            default:
                return false;
        }
        // Any save exception is swallowed and reported only as false, with no message shown.
        try
        {
            workbook.Save(filePath, saveOptions);
        }
        catch
        {
            return false;
        }
        // The open prompt appears only when a dialog was used, including when it was forced by a
        // blank path.
        if (showDialog == true)
        {
            PromptOpenFile("AllLat-LongSaved", filePath);
        }
        return true;
    }

    public static void IgnoreErrorsInUsedRange(GemBox.Spreadsheet.ExcelWorksheet sheet)
    {
        // The ignored range is written as "start:end" from the used range's corner positions.
        GemBox.Spreadsheet.CellRange usedRange = sheet.GetUsedCellRange(false);

        sheet.IgnoredErrors.Add(usedRange.StartPosition + ":" + usedRange.EndPosition, GemBox.Spreadsheet.IgnoredErrorTypes.NumberStoredAsText);
    }

    /// <summary>
    /// messageKey, the caption and the prompt go to the localised message box. Yes opens the file,
    /// No opens its folder, and Cancel or any other result does nothing. Failures are shown in a
    /// Telerik error box and not rethrown.
    /// </summary>
    public static void PromptOpenFile(string messageKey, string path)
    {
        string caption = "Gather Lat/Long";
        string prompt = "Press Yes to open; No for directory; Cancel to ignore.";
        switch (MessageBoxLocalizationProvider.ShowCustomMessageBox(messageKey, caption, prompt, System.Windows.Forms.MessageBoxButtons.YesNoCancel))
        {
            case System.Windows.Forms.DialogResult.Yes:
            {
                try
                {
                    System.Diagnostics.Process.Start(path);
                }
                catch (System.Exception fileError)
                {
                    string fileMessage = "Could not open file:\r\r";
                    Telerik.WinControls.RadMessageBox.Show(fileMessage + fileError.Message, caption, System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
                return;
            }
            case System.Windows.Forms.DialogResult.No:
            {
                try
                {
                    System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(path));
                }
                catch (System.Exception directoryError)
                {
                    string directoryMessage = "Could not open directory:\r\r";
                    Telerik.WinControls.RadMessageBox.Show(directoryMessage + directoryError.Message, caption, System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
                return;
            }
        }
    }
}
