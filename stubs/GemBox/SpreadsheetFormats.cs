// Stand-in for GemBox.Spreadsheet's file formats: XLS/XLSX through NPOI, HTML through HtmlAgilityPack, CSV, ODS, and plain PDF/XPS renderings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using HtmlAgilityPack;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace GemBox.Spreadsheet
{
    internal static class SpreadsheetFormats
    {
        /// <summary>A cell value as text in the current culture; empty for none.</summary>
        internal static string Text(object value) => value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);

        // ---- CSV ----

        /// <summary>
        /// Splits one record at the separator, honouring quotes ("" is a quote inside them). When a quoted
        /// field runs past the line's end, nextLine (if given) supplies the following line.
        /// </summary>
        internal static List<string> SplitCsv(string line, char separator, Func<string> nextLine)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, started = false;
            for (var index = 0; ; )
            {
                if (index == line.Length)
                {
                    string next;
                    if (quoted && nextLine != null && (next = nextLine()) != null)
                    {
                        field.Append('\n');
                        line = next;
                        index = 0;
                        continue;
                    }
                    fields.Add(field.ToString());
                    return fields;
                }
                var ch = line[index++];
                if (quoted)
                {
                    if (ch != '"') field.Append(ch);
                    else if (index < line.Length && line[index] == '"') field.Append(line[index++]);
                    else quoted = false;
                }
                else if (ch == '"' && !started) quoted = started = true;
                else if (ch == separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    started = false;
                }
                else
                {
                    field.Append(ch);
                    started = true;
                }
            }
        }

        internal static void ReadCsv(ExcelWorksheet sheet, TextReader reader, CsvLoadOptions options)
        {
            string line;
            for (var row = 0; (line = reader.ReadLine()) != null; row++)
            {
                if (line.Length == 0) continue;
                var fields = SplitCsv(line, options.Separator, options.AllowNewLineInQuotes ? reader.ReadLine : (Func<string>)null);
                for (var column = 0; column < fields.Count; column++)
                    if (fields[column].Length > 0) sheet.Cell(row, column, true).Value = Parse(fields[column], options.ParseNumbers);
            }
        }

        private static object Parse(string text, bool parseNumbers) => parseNumbers && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (object)number : text;

        private static void WriteCsv(ExcelFile file, Stream stream)
        {
            // The separator is always a comma here. GemBox.Spreadsheet takes the separator for
            // saved CSV from CsvSaveOptions.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(true)))
                foreach (var row in Grid(file.Worksheets[0]))
                    writer.Write(string.Join(",", row.Select(text => text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"")) + "\r\n");
        }

        /// <summary>Every row from A1 to the last used cell as text.</summary>
        private static List<string[]> Grid(ExcelWorksheet sheet)
        {
            var used = sheet.GetUsedCellRange(false);
            var rows = new List<string[]>();
            for (var row = 0; used != null && row <= used.LastRowIndex; row++)
                rows.Add(Enumerable.Range(0, used.LastColumnIndex + 1).Select(column => Text(sheet.Cell(row, column, false)?.Value)).ToArray());
            return rows;
        }

        // ---- HTML ----

        /// <summary>One sheet from the rows of the first table; a colspan merges the cells it spans.</summary>
        internal static void ReadHtml(ExcelFile file, Stream stream, bool parseNumbers)
        {
            var document = new HtmlDocument();
            document.Load(stream, true);
            var sheet = file.Worksheets.Add("Sheet1");
            var rows = document.DocumentNode.SelectSingleNode("//table")?.SelectNodes(".//tr");
            for (var row = 0; rows != null && row < rows.Count; row++)
            {
                var column = 0;
                foreach (var node in rows[row].SelectNodes("th|td") ?? Enumerable.Empty<HtmlNode>())
                {
                    var text = HtmlEntity.DeEntitize(node.InnerText).Trim();
                    if (text.Length > 0) sheet.Cell(row, column, true).Value = Parse(text, parseNumbers);
                    var span = Math.Max(1, node.GetAttributeValue("colspan", 1));
                    if (span > 1) sheet.Cells.GetSubrange(CellRange.Position(row, column), CellRange.Position(row, column + span - 1)).Merged = true;
                    column += span;
                }
            }
        }

        private static void WriteHtml(ExcelFile file, Stream stream)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(true)))
            {
                writer.Write("<html>\r\n<head><meta charset=\"utf-8\"><title>Workbook</title></head>\r\n<body>\r\n");
                foreach (var sheet in file.Worksheets)
                {
                    writer.Write("<table border=\"1\" title=\"" + WebUtility.HtmlEncode(sheet.Name) + "\">\r\n");
                    foreach (var row in Grid(sheet))
                        writer.Write("<tr>" + string.Concat(row.Select(text => "<td>" + WebUtility.HtmlEncode(text) + "</td>")) + "</tr>\r\n");
                    writer.Write("</table>\r\n");
                }
                writer.Write("</body>\r\n</html>\r\n");
            }
        }

        // ---- XLS / XLSX ----

        /// <summary>Reads cell values, merged blocks, row heights, column widths and hidden columns, and properties.</summary>
        internal static void ReadWorkbook(ExcelFile file, Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            var head = memory.ToArray();
            if (head.Length < 4 || !(head[0] == 0xD0 && head[1] == 0xCF || head[0] == 0x50 && head[1] == 0x4B)) throw new InvalidDataException("Unknown file format.");
            memory.Position = 0;
            var workbook = WorkbookFactory.Create(memory);
            for (var index = 0; index < workbook.NumberOfSheets; index++)
            {
                var source = workbook.GetSheetAt(index);
                var sheet = file.Worksheets.Add(source.SheetName);
                var lastColumn = -1;
                for (var enumerator = source.GetRowEnumerator(); enumerator.MoveNext(); )
                {
                    var row = (IRow)enumerator.Current;
                    if (row.Height != source.DefaultRowHeight) sheet.Rows[row.RowNum].Height = row.Height;
                    foreach (var cell in row.Cells)
                    {
                        // Only each cell's value is copied, and a formula cell yields just its
                        // cached result. GemBox.Spreadsheet also loads the formula and the cell's
                        // formatting when it reads XLS or XLSX.
                        var value = CellValue(cell, cell.CellType);
                        if (value != null) sheet.Cell(cell.RowIndex, cell.ColumnIndex, true).Value = value;
                        lastColumn = Math.Max(lastColumn, cell.ColumnIndex);
                    }
                }
                for (var merged = 0; merged < source.NumMergedRegions; merged++)
                {
                    var region = source.GetMergedRegion(merged);
                    sheet.MergedRanges.Add(new CellRange(sheet, region.FirstRow, region.FirstColumn, region.LastRow, region.LastColumn));
                }
                for (var column = 0; column <= lastColumn; column++)
                {
                    sheet.Columns[column].Hidden = source.IsColumnHidden(column);
                    sheet.Columns[column].Width = (int)source.GetColumnWidth(column);
                }
            }
            ReadProperties(workbook, file.DocumentProperties);
        }

        private static object CellValue(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.String: return cell.StringCellValue;
                case CellType.Numeric: return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Formula: return CellValue(cell, cell.CachedFormulaResultType);
                default: return null;
            }
        }

        private static void ReadProperties(IWorkbook workbook, DocumentProperties properties)
        {
            var builtIn = properties.BuiltIn;
            void Set(BuiltInDocumentProperties key, string value) { if (!string.IsNullOrEmpty(value)) builtIn[key] = value; }
            if (workbook is XSSFWorkbook xlsx)
            {
                var all = xlsx.GetProperties();
                var core = all.CoreProperties;
                Set(BuiltInDocumentProperties.Title, core.Title);
                Set(BuiltInDocumentProperties.Subject, core.Subject);
                Set(BuiltInDocumentProperties.Author, core.Creator);
                Set(BuiltInDocumentProperties.Keywords, core.Keywords);
                Set(BuiltInDocumentProperties.Comments, core.Description);
                Set(BuiltInDocumentProperties.Category, core.Category);
                Set(BuiltInDocumentProperties.LastModifiedBy, core.LastModifiedByUser);
                Set(BuiltInDocumentProperties.Revision, core.Revision);
                Set(BuiltInDocumentProperties.Application, all.ExtendedProperties.GetUnderlyingProperties().Application);
                foreach (var property in all.CustomProperties.GetUnderlyingProperties().GetPropertyList()) properties.Custom[property.name] = property.Item;
            }
            else if (workbook is HSSFWorkbook xls)
            {
                var summary = xls.SummaryInformation;
                if (summary != null)
                {
                    Set(BuiltInDocumentProperties.Title, summary.Title);
                    Set(BuiltInDocumentProperties.Subject, summary.Subject);
                    Set(BuiltInDocumentProperties.Author, summary.Author);
                    Set(BuiltInDocumentProperties.Keywords, summary.Keywords);
                    Set(BuiltInDocumentProperties.Comments, summary.Comments);
                    Set(BuiltInDocumentProperties.LastModifiedBy, summary.LastAuthor);
                    Set(BuiltInDocumentProperties.Revision, summary.RevNumber);
                    Set(BuiltInDocumentProperties.Application, summary.ApplicationName);
                }
                var documentSummary = xls.DocumentSummaryInformation;
                Set(BuiltInDocumentProperties.Category, documentSummary?.Category);
                var custom = documentSummary?.CustomProperties;
                if (custom != null) foreach (string name in custom.NameSet()) properties.Custom[name] = custom[name];
            }
        }

        /// <summary>Writes values, styles, merged blocks, heights, widths, hidden columns, frozen pane, print and ignored-error settings, and properties.</summary>
        private static void WriteWorkbook(ExcelFile file, Stream stream, bool xls)
        {
            IWorkbook workbook = xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            var styles = new Dictionary<Tuple<CellStyle, bool>, ICellStyle>();
            ICellStyle Style(CellStyle style, bool date)
            {
                var key = Tuple.Create(style, date);
                if (!styles.TryGetValue(key, out var target)) styles[key] = target = CreateStyle(workbook, style, date);
                return target;
            }
            foreach (var sheet in file.Worksheets)
            {
                var target = workbook.CreateSheet(sheet.Name);
                IRow Row(int index) => target.GetRow(index) ?? target.CreateRow(index);
                // Columns first: NPOI's XLSX default column style re-styles the cells already written.
                foreach (var column in sheet.Columns.Items)
                {
                    if (column.Width > 0) target.SetColumnWidth(column.Index, column.Width);
                    if (column.Hidden) target.SetColumnHidden(column.Index, true);
                    if (column.OwnStyle != null) target.SetDefaultColumnStyle(column.Index, Style(column.OwnStyle, false));
                }
                foreach (var cell in sheet.CellMap.Values)
                {
                    var targetCell = Row(cell.Row).CreateCell(cell.Column);
                    switch (cell.Value)
                    {
                        case null: break;
                        case string text: targetCell.SetCellValue(text); break;
                        case bool flag: targetCell.SetCellValue(flag); break;
                        case DateTime date: targetCell.SetCellValue(date); break;
                        case IConvertible number when number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal: targetCell.SetCellValue(number.ToDouble(CultureInfo.InvariantCulture)); break;
                        default: targetCell.SetCellValue(Text(cell.Value)); break;
                    }
                    var style = cell.OwnStyle ?? sheet.Columns.Find(cell.Column)?.OwnStyle;
                    if (style != null || cell.Value is DateTime) targetCell.CellStyle = Style(style, cell.Value is DateTime);
                }
                foreach (var row in sheet.Rows.Items.Where(item => item.Height > 0)) Row(row.Index).Height = (short)row.Height;
                foreach (var range in sheet.MergedRanges) target.AddMergedRegion(new CellRangeAddress(range.FirstRowIndex, range.LastRowIndex, range.FirstColumnIndex, range.LastColumnIndex));
                if (sheet.Panes != null)
                {
                    CellRange.ParsePosition(sheet.Panes.TopLeftCell, out var topRow, out var leftColumn);
                    target.CreateFreezePane((int)sheet.Panes.XSplit, (int)sheet.Panes.YSplit, leftColumn, topRow);
                }
                target.IsPrintGridlines = sheet.PrintOptions.PrintGridlines;
                if (sheet.PrintOptions.FitWorksheetWidthToPages > 0)
                {
                    target.FitToPage = true;
                    target.PrintSetup.FitWidth = (short)sheet.PrintOptions.FitWorksheetWidthToPages;
                    target.PrintSetup.FitHeight = 0;
                }
                if (target is XSSFSheet xlsxSheet)
                    foreach (var range in sheet.IgnoredErrors.Ranges) xlsxSheet.AddIgnoredErrors(CellRangeAddress.ValueOf(range), IgnoredErrorType.NumberStoredAsText);
            }
            WriteProperties(workbook, file.DocumentProperties);
            workbook.Write(stream, true);
        }

        private static ICellStyle CreateStyle(IWorkbook workbook, CellStyle style, bool date)
        {
            var target = workbook.CreateCellStyle();
            // A date cell always gets the fixed "yyyy-mm-dd hh:mm" format, whatever the style
            // says. GemBox.Spreadsheet writes the number format set on the cell's style.
            if (date) target.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm");
            if (style == null) return target;
            // Only a few style settings reach the file in this stub: centred or general horizontal
            // alignment, top or bottom vertical alignment, wrapping, solid fill, font colour,
            // bold, and thin borders. Everything else falls back to the defaults, unlike
            // GemBox.Spreadsheet, which also writes the other alignments, font settings, fill
            // patterns and border line styles.
            target.Alignment = style.HorizontalAlignment == HorizontalAlignmentStyle.Center ? HorizontalAlignment.Center : HorizontalAlignment.General;
            target.VerticalAlignment = style.VerticalAlignment == VerticalAlignmentStyle.Top ? VerticalAlignment.Top : VerticalAlignment.Bottom;
            target.WrapText = style.WrapText;
            if (style.FillPattern.Solid is Color fill)
            {
                // Colours are snapped to the nearest entry of the legacy indexed palette, even for
                // XLSX. GemBox.Spreadsheet can keep exact RGB colours in XLSX.
                target.FillForegroundColor = ColorIndex(fill);
                target.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            }
            var font = workbook.CreateFont();
            font.Color = ColorIndex(style.Font.Color);
            font.IsBold = style.Font.Weight >= 700;
            target.SetFont(font);
            var borders = style.Borders;
            if (borders.Style == LineStyle.Thin)
            {
                var color = ColorIndex(borders.Color);
                if (borders.Edges.HasFlag(MultipleBorders.Top)) { target.BorderTop = BorderStyle.Thin; target.TopBorderColor = color; }
                if (borders.Edges.HasFlag(MultipleBorders.Bottom)) { target.BorderBottom = BorderStyle.Thin; target.BottomBorderColor = color; }
                if (borders.Edges.HasFlag(MultipleBorders.Left)) { target.BorderLeft = BorderStyle.Thin; target.LeftBorderColor = color; }
                if (borders.Edges.HasFlag(MultipleBorders.Right)) { target.BorderRight = BorderStyle.Thin; target.RightBorderColor = color; }
            }
            return target;
        }

        /// <summary>The nearest colour of the standard Excel palette.</summary>
        private static short ColorIndex(Color color) => (short)HSSFColor.GetIndexHash().OrderBy(pair =>
        {
            var rgb = pair.Value.GetTriplet();
            return Math.Abs(rgb[0] - color.R) + Math.Abs(rgb[1] - color.G) + Math.Abs(rgb[2] - color.B);
        }).First().Key;

        private static void WriteProperties(IWorkbook workbook, DocumentProperties properties)
        {
            if (workbook is XSSFWorkbook xlsx)
            {
                var all = xlsx.GetProperties();
                var core = all.CoreProperties;
                foreach (var pair in properties.BuiltIn)
                {
                    switch (pair.Key)
                    {
                        case BuiltInDocumentProperties.Title: core.Title = pair.Value; break;
                        case BuiltInDocumentProperties.Subject: core.Subject = pair.Value; break;
                        case BuiltInDocumentProperties.Author: core.Creator = pair.Value; break;
                        case BuiltInDocumentProperties.Keywords: core.Keywords = pair.Value; break;
                        case BuiltInDocumentProperties.Comments: core.Description = pair.Value; break;
                        case BuiltInDocumentProperties.Category: core.Category = pair.Value; break;
                        case BuiltInDocumentProperties.LastModifiedBy: core.LastModifiedByUser = pair.Value; break;
                        case BuiltInDocumentProperties.Revision: core.Revision = pair.Value; break;
                        case BuiltInDocumentProperties.Application: all.ExtendedProperties.GetUnderlyingProperties().Application = pair.Value; break;
                    }
                }
                foreach (var pair in properties.Custom) all.CustomProperties.AddProperty(pair.Key, Text(pair.Value));
            }
            else if (workbook is HSSFWorkbook xls)
            {
                xls.CreateInformationProperties();
                var summary = xls.SummaryInformation;
                var documentSummary = xls.DocumentSummaryInformation;
                foreach (var pair in properties.BuiltIn)
                {
                    switch (pair.Key)
                    {
                        case BuiltInDocumentProperties.Title: summary.Title = pair.Value; break;
                        case BuiltInDocumentProperties.Subject: summary.Subject = pair.Value; break;
                        case BuiltInDocumentProperties.Author: summary.Author = pair.Value; break;
                        case BuiltInDocumentProperties.Keywords: summary.Keywords = pair.Value; break;
                        case BuiltInDocumentProperties.Comments: summary.Comments = pair.Value; break;
                        case BuiltInDocumentProperties.Category: documentSummary.Category = pair.Value; break;
                        case BuiltInDocumentProperties.LastModifiedBy: summary.LastAuthor = pair.Value; break;
                        case BuiltInDocumentProperties.Revision: summary.RevNumber = pair.Value; break;
                        case BuiltInDocumentProperties.Application: summary.ApplicationName = pair.Value; break;
                    }
                }
                if (properties.Custom.Count > 0)
                {
                    var custom = documentSummary.CustomProperties ?? new CustomProperties();
                    foreach (var pair in properties.Custom) custom.Put(pair.Key, Text(pair.Value));
                    documentSummary.CustomProperties = custom;
                }
            }
        }

        // ---- ODS ----

        private const string OfficeNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0", TableNs = "urn:oasis:names:tc:opendocument:xmlns:table:1.0", TextNs = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";

        /// <summary>An OpenDocument spreadsheet package: mimetype first, content.xml with a table a sheet, and the manifest.</summary>
        private static void WriteOds(ExcelFile file, Stream stream)
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                AddEntry(zip, "mimetype", "application/vnd.oasis.opendocument.spreadsheet", CompressionLevel.NoCompression);
                AddXml(zip, "content.xml", writer =>
                {
                    writer.WriteStartElement("office", "document-content", OfficeNs);
                    writer.WriteAttributeString("xmlns", "table", null, TableNs);
                    writer.WriteAttributeString("xmlns", "text", null, TextNs);
                    writer.WriteAttributeString("office", "version", OfficeNs, "1.2");
                    writer.WriteStartElement("office", "body", OfficeNs);
                    writer.WriteStartElement("office", "spreadsheet", OfficeNs);
                    foreach (var sheet in file.Worksheets)
                    {
                        var used = sheet.GetUsedCellRange(false);
                        writer.WriteStartElement("table", "table", TableNs);
                        writer.WriteAttributeString("table", "name", TableNs, sheet.Name);
                        writer.WriteStartElement("table", "table-column", TableNs);
                        writer.WriteAttributeString("table", "number-columns-repeated", TableNs, ((used?.LastColumnIndex ?? 0) + 1).ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        for (var row = 0; used != null && row <= used.LastRowIndex; row++)
                        {
                            writer.WriteStartElement("table", "table-row", TableNs);
                            for (var column = 0; column <= used.LastColumnIndex; column++) WriteOdsCell(writer, sheet.Cell(row, column, false)?.Value);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                });
                AddXml(zip, "META-INF/manifest.xml", writer =>
                {
                    const string ns = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
                    writer.WriteStartElement("manifest", "manifest", ns);
                    writer.WriteAttributeString("manifest", "version", ns, "1.2");
                    foreach (var entry in new[] { "/", "application/vnd.oasis.opendocument.spreadsheet", "content.xml", "text/xml" }.Select((text, index) => new { text, index }).GroupBy(item => item.index / 2))
                    {
                        writer.WriteStartElement("manifest", "file-entry", ns);
                        writer.WriteAttributeString("manifest", "full-path", ns, entry.First().text);
                        writer.WriteAttributeString("manifest", "media-type", ns, entry.Last().text);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                });
            }
        }

        private static void WriteOdsCell(XmlWriter writer, object value)
        {
            writer.WriteStartElement("table", "table-cell", TableNs);
            if (value != null)
            {
                var number = value is IConvertible convertible && convertible.GetTypeCode() >= TypeCode.SByte && convertible.GetTypeCode() <= TypeCode.Decimal;
                writer.WriteAttributeString("office", "value-type", OfficeNs, number ? "float" : value is DateTime ? "date" : "string");
                if (number) writer.WriteAttributeString("office", "value", OfficeNs, Convert.ToString(value, CultureInfo.InvariantCulture));
                if (value is DateTime date) writer.WriteAttributeString("office", "date-value", OfficeNs, date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                writer.WriteElementString("text", "p", TextNs, Text(value));
            }
            writer.WriteEndElement();
        }

        private static void AddEntry(ZipArchive zip, string name, string text, CompressionLevel level = CompressionLevel.Optimal)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name, level).Open(), new UTF8Encoding(false))) writer.Write(text);
        }

        private static void AddXml(ZipArchive zip, string name, Action<XmlWriter> write)
        {
            using (var writer = XmlWriter.Create(zip.CreateEntry(name).Open(), new XmlWriterSettings { Encoding = new UTF8Encoding(false), CloseOutput = true }))
            {
                writer.WriteStartDocument();
                write(writer);
            }
        }

        // ---- PDF / XPS: plain renderings that list each sheet's cell text ----

        private const int LinesPerPage = 60;

        /// <summary>Each sheet's name, then its rows with the cells' text apart by two spaces, cut into pages.</summary>
        private static List<List<string>> Pages(ExcelFile file)
        {
            var lines = file.Worksheets.SelectMany(sheet => new[] { sheet.Name }.Concat(Grid(sheet).Select(row => string.Join("  ", row).TrimEnd()))).ToList();
            var pages = new List<List<string>>();
            for (var index = 0; index < lines.Count || pages.Count == 0; index += LinesPerPage) pages.Add(lines.Skip(index).Take(LinesPerPage).ToList());
            return pages;
        }

        private static void WritePdf(ExcelFile file, Stream stream)
        {
            // The PDF here is only each sheet's name and its rows of cell text. It is set in
            // Helvetica, 60 lines a page, with characters outside printable ASCII shown as '?'.
            // GemBox.Spreadsheet renders the worksheets as formatted, laid-out pages.
            var pages = Pages(file);
            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream for each page.
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((page, index) => (4 + 2 * index) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (var index = 0; index < pages.Count; index++)
            {
                var content = "BT /F1 10 Tf 12 TL 40 800 Td\n" + string.Concat(pages[index].Select(line => "(" + PdfText(line) + ") Tj T*\n")) + "ET";
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * index) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var index = 0; index < objects.Count; index++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(index + 1).Append(" 0 obj\n").Append(objects[index]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(pdf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Printable ASCII only (others become '?'), with the string delimiters escaped.</summary>
        private static string PdfText(string text) => new string(text.Select(ch => ch < ' ' || ch > '~' ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

        /// <summary>
        /// A fixed-page XPS package, one Glyphs line a row. Glyphs need a font part, so a TrueType font of
        /// the system (Arial or DejaVu Sans when found) is embedded.
        /// </summary>
        private static void WriteXps(ExcelFile file, Stream stream)
        {
            const string ns = "http://schemas.microsoft.com/xps/2005/06", relNs = "http://schemas.openxmlformats.org/package/2006/relationships";
            // Like the PDF, the XPS output here is only the rows' text, one glyph run a line, with
            // no cell formatting or grid. GemBox.Spreadsheet renders formatted pages.
            var fontFile = new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" }.Where(dir => dir.Length > 0 && Directory.Exists(dir))
                .SelectMany(dir => Directory.EnumerateFiles(dir, "*.ttf", SearchOption.AllDirectories)).OrderBy(path => Path.GetFileName(path).ToLowerInvariant() == "arial.ttf" || Path.GetFileName(path) == "DejaVuSans.ttf" ? 0 : 1).FirstOrDefault()
                ?? throw new FileNotFoundException("No TrueType font found to embed in the XPS document.");
            var pages = Pages(file);
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                AddEntry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>" +
                    "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/><Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/>" +
                    "<Default Extension=\"ttf\" ContentType=\"application/vnd.ms-opentype\"/></Types>");
                AddEntry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Relationships xmlns=\"" + relNs + "\"><Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/></Relationships>");
                AddEntry(zip, "FixedDocumentSequence.fdseq", "<FixedDocumentSequence xmlns=\"" + ns + "\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>");
                AddEntry(zip, "Documents/1/FixedDocument.fdoc", "<FixedDocument xmlns=\"" + ns + "\">" + string.Concat(pages.Select((page, index) => "<PageContent Source=\"/Documents/1/Pages/" + (index + 1) + ".fpage\"/>")) + "</FixedDocument>");
                using (var font = zip.CreateEntry("Resources/Font.ttf").Open()) using (var source = File.OpenRead(fontFile)) source.CopyTo(font);
                for (var index = 0; index < pages.Count; index++)
                {
                    var glyphs = pages[index].Select((line, number) => new { line, number }).Where(item => item.line.Length > 0).Select(item =>
                        "<Glyphs FontUri=\"/Resources/Font.ttf\" FontRenderingEmSize=\"12\" Fill=\"#FF000000\" OriginX=\"48\" OriginY=\"" + (60 + 15 * item.number) + "\" UnicodeString=\"" + WebUtility.HtmlEncode((item.line.StartsWith("{") ? "{}" : string.Empty) + item.line) + "\"/>");
                    AddEntry(zip, "Documents/1/Pages/" + (index + 1) + ".fpage", "<FixedPage xmlns=\"" + ns + "\" Width=\"816\" Height=\"1056\" xml:lang=\"und\">" + string.Concat(glyphs) + "</FixedPage>");
                    AddEntry(zip, "Documents/1/Pages/_rels/" + (index + 1) + ".fpage.rels", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Relationships xmlns=\"" + relNs + "\"><Relationship Id=\"R1\" Type=\"http://schemas.microsoft.com/xps/2005/06/required-resource\" Target=\"/Resources/Font.ttf\"/></Relationships>");
                }
            }
        }

        internal static void Write(ExcelFile file, Stream stream, string format)
        {
            switch (format)
            {
                case "csv": WriteCsv(file, stream); break;
                case "html": WriteHtml(file, stream); break;
                case "ods": WriteOds(file, stream); break;
                case "pdf": WritePdf(file, stream); break;
                case "xls": WriteWorkbook(file, stream, true); break;
                case "xlsx": WriteWorkbook(file, stream, false); break;
                case "xps": WriteXps(file, stream); break;
                default: throw new NotSupportedException("Unknown file format.");
            }
        }
    }
}
