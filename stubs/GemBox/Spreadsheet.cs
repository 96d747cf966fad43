// Stand-in for GemBox.Spreadsheet: the workbook model the program loads, fills and saves (files in SpreadsheetFormats.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

namespace GemBox.Spreadsheet
{
    /// <summary>Licence: the first key set stays. Only the free key can be honoured here, within its limits.</summary>
    public static class SpreadsheetInfo
    {
        private const string FreeKey = "FREE-LIMITED-KEY";
        private static string key;

        public static void SetLicense(string serialKey)
        {
            if (key == null) key = serialKey;
        }

        /// <summary>Throws unless the free key is set, and when the file is past the free limits.</summary>
        internal static void Check(ExcelFile file)
        {
            // Any key other than the free one throws here. GemBox accepts its paid serial keys and
            // lifts the free limits for them.
            if (key != FreeKey) throw new InvalidOperationException("The licence key cannot be verified: only the free mode is available.");
            if (file != null && (file.Worksheets.Count > 5 || file.Worksheets.Any(sheet => sheet.RowCount > 150)))
                throw new FreeLimitReachedException("Free mode is limited to 5 sheets and 150 rows a sheet.");
        }
    }

    public sealed class FreeLimitReachedException : Exception
    {
        public FreeLimitReachedException(string message) : base(message) { }
    }

    public sealed class ExcelFile
    {
        public ExcelWorksheetCollection Worksheets { get; }
        public DocumentProperties DocumentProperties { get; } = new DocumentProperties();

        public ExcelFile() { Worksheets = new ExcelWorksheetCollection(this); }

        /// <summary>Options default from the extension: CSV, HTML, else a workbook (XLS or XLSX by content).</summary>
        public static ExcelFile Load(string fileName, LoadOptions options = null)
        {
            var extension = Path.GetExtension(fileName).ToLowerInvariant();
            options = options ?? (extension == ".csv" ? LoadOptions.CsvDefault : extension.StartsWith(".htm") ? LoadOptions.HtmlDefault : LoadOptions.XlsxDefault);
            using (var stream = File.OpenRead(fileName)) return Load(stream, options);
        }

        public static ExcelFile Load(Stream stream, LoadOptions options)
        {
            if (options is CsvLoadOptions csv) return Load(new StreamReader(stream), csv);
            SpreadsheetInfo.Check(null);
            var file = new ExcelFile();
            if (options is HtmlLoadOptions html) SpreadsheetFormats.ReadHtml(file, stream, html.ParseNumbers);
            else SpreadsheetFormats.ReadWorkbook(file, stream);
            SpreadsheetInfo.Check(file);
            return file;
        }

        public static ExcelFile Load(TextReader reader, CsvLoadOptions options)
        {
            SpreadsheetInfo.Check(null);
            var file = new ExcelFile();
            SpreadsheetFormats.ReadCsv(file.Worksheets.Add("Sheet1"), reader, options);
            SpreadsheetInfo.Check(file);
            return file;
        }

        /// <summary>Options default from the extension.</summary>
        public void Save(string fileName, SaveOptions options = null)
        {
            SpreadsheetInfo.Check(this);
            options = options ?? SaveOptions.ForExtension(Path.GetExtension(fileName));
            using (var stream = File.Create(fileName)) SpreadsheetFormats.Write(this, stream, options.Format);
        }

        /// <summary>
        /// Samples up to linesToRead lines and returns the candidate that splits every record in them
        /// (a quoted field may span lines) into the same number, more than one, of fields; the most
        /// fields on a tie; 0 when none does.
        /// </summary>
        public static char AutoDetectCsvSeparator(TextReader reader, int linesToRead, params char[] separators)
        {
            var lines = new List<string>();
            string line;
            while (lines.Count < linesToRead && (line = reader.ReadLine()) != null) lines.Add(line);
            char best = '\0';
            var bestCount = 1;
            foreach (var separator in separators)
            {
                var counts = new HashSet<int>();
                for (var index = 0; index < lines.Count; )
                {
                    if (lines[index].Length == 0) index++;
                    else counts.Add(SpreadsheetFormats.SplitCsv(lines[index++], separator, () => index < lines.Count ? lines[index++] : null).Count);
                }
                if (counts.Count == 1 && counts.First() > bestCount)
                {
                    best = separator;
                    bestCount = counts.First();
                }
            }
            return best;
        }
    }

    public sealed class ExcelWorksheetCollection : IEnumerable<ExcelWorksheet>
    {
        private readonly ExcelFile parent;
        private readonly List<ExcelWorksheet> sheets = new List<ExcelWorksheet>();

        internal ExcelWorksheetCollection(ExcelFile parent) { this.parent = parent; }

        public int Count => sheets.Count;
        public ExcelWorksheet this[int index] => sheets[index];
        public bool Contains(string name) => sheets.Exists(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase));

        public ExcelWorksheet Add(string name)
        {
            var sheet = new ExcelWorksheet(parent, name);
            sheets.Add(sheet);
            return sheet;
        }

        public IEnumerator<ExcelWorksheet> GetEnumerator() => sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ExcelWorksheet
    {
        internal readonly Dictionary<long, ExcelCell> CellMap = new Dictionary<long, ExcelCell>();
        internal readonly List<CellRange> MergedRanges = new List<CellRange>();

        internal ExcelWorksheet(ExcelFile parent, string name)
        {
            Parent = parent;
            Name = name;
            Cells = new CellRange(this, 0, 0, 1048575, 16383);
            Columns = new ExcelColumnCollection(this);
        }

        public ExcelFile Parent { get; }
        public string Name { get; set; }
        public CellRange Cells { get; }
        public ExcelRowCollection Rows { get; } = new ExcelRowCollection();
        public ExcelColumnCollection Columns { get; }
        public WorksheetPanes Panes { get; set; }
        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public IgnoredErrorCollection IgnoredErrors { get; } = new IgnoredErrorCollection();

        internal int RowCount => CellMap.Count == 0 ? 0 : CellMap.Values.Max(cell => cell.Row) + 1;

        internal ExcelCell Cell(int row, int column, bool create)
        {
            var key = (long)row << 16 | (uint)column;
            if (!CellMap.TryGetValue(key, out var cell) && create) CellMap[key] = cell = new ExcelCell(this, row, column);
            return cell;
        }

        /// <summary>The range from the first to the last used row and column; null when no cell is used.</summary>
        public CellRange GetUsedCellRange(bool ignoreCellsWithoutValue)
        {
            var cells = CellMap.Values.Where(cell => !ignoreCellsWithoutValue || cell.Value != null).ToList();
            return cells.Count == 0 ? null : new CellRange(this, cells.Min(cell => cell.Row), cells.Min(cell => cell.Column), cells.Max(cell => cell.Row), cells.Max(cell => cell.Column));
        }

        /// <summary>
        /// Reads from A1: the first row gives the column names when asked (else, or when blank, the
        /// column letters); every column holds the cells' text.
        /// </summary>
        public DataTable CreateDataTable(CreateDataTableOptions options)
        {
            var used = GetUsedCellRange(true);
            var columnCount = options.NumberOfColumns >= 0 ? options.NumberOfColumns : used == null ? 0 : used.LastColumnIndex + 1;
            var lastRow = used == null ? -1 : used.LastRowIndex;
            var table = new DataTable();
            for (var column = 0; column < columnCount; column++)
            {
                var name = options.ColumnHeaders ? SpreadsheetFormats.Text(Cell(0, column, false)?.Value) : string.Empty;
                if (name.Length == 0) name = CellRange.ColumnName(column);
                var unique = name;
                for (var number = 1; table.Columns.Contains(unique); number++) unique = name + number;
                table.Columns.Add(unique, typeof(string));
            }
            for (var row = options.ColumnHeaders ? 1 : 0; row <= lastRow && (options.NumberOfRows < 0 || table.Rows.Count < options.NumberOfRows); row++)
            {
                var values = new object[columnCount];
                var empty = true;
                for (var column = 0; column < columnCount; column++)
                {
                    var value = Cell(row, column, false)?.Value;
                    values[column] = value == null ? (object)DBNull.Value : SpreadsheetFormats.Text(value);
                    empty &= SpreadsheetFormats.Text(value).Length == 0;
                }
                if (empty && options.ExtractDataOptions == ExtractDataOptions.StopAtFirstEmptyRow) break;
                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>Writes the table from A1 and returns the number of sheet rows written, header included.</summary>
        public int InsertDataTable(DataTable table, InsertDataTableOptions options)
        {
            var row = 0;
            if (options.ColumnHeaders)
            {
                for (var column = 0; column < table.Columns.Count; column++) Cell(0, column, true).Value = table.Columns[column].ColumnName;
                row = 1;
            }
            for (var index = 0; index < table.Rows.Count; index++, row++)
            {
                for (var column = 0; column < table.Columns.Count; column++)
                {
                    var args = new DataTableCellToExcelCellConvertingEventArgs(table, index, column, table.Rows[index][column]);
                    options.OnConverting(this, args);
                    Cell(row, column, true).Value = args.ExcelCellValue;
                }
            }
            return row;
        }
    }

    public sealed class ExcelCell
    {
        private readonly ExcelWorksheet sheet;
        internal readonly int Row, Column;
        internal CellStyle OwnStyle;

        internal ExcelCell(ExcelWorksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
        }

        public object Value { get; set; }

        /// <summary>Setting copies the style, so later changes to either stay apart.</summary>
        public CellStyle Style
        {
            get => OwnStyle ?? (OwnStyle = sheet.Columns.Find(Column)?.OwnStyle?.Clone() ?? new CellStyle());
            set => OwnStyle = value?.Clone();
        }

        public CellRange MergedRange => sheet.MergedRanges.Find(range => range.Contains(Row, Column));
    }

    public sealed class CellRange
    {
        private readonly ExcelWorksheet sheet;

        internal CellRange(ExcelWorksheet sheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            FirstRowIndex = firstRow;
            FirstColumnIndex = firstColumn;
            LastRowIndex = lastRow;
            LastColumnIndex = lastColumn;
        }

        public int FirstRowIndex { get; }
        public int FirstColumnIndex { get; }
        public int LastRowIndex { get; }
        public int LastColumnIndex { get; }
        public string StartPosition => Position(FirstRowIndex, FirstColumnIndex);
        public string EndPosition => Position(LastRowIndex, LastColumnIndex);

        public ExcelCell this[int row, int column] => sheet.Cell(FirstRowIndex + row, FirstColumnIndex + column, true);

        /// <summary>Reads the first cell; writing sets every cell of the range.</summary>
        public object Value
        {
            get => sheet.Cell(FirstRowIndex, FirstColumnIndex, false)?.Value;
            set
            {
                for (var row = FirstRowIndex; row <= LastRowIndex; row++)
                    for (var column = FirstColumnIndex; column <= LastColumnIndex; column++) sheet.Cell(row, column, true).Value = value;
            }
        }

        /// <summary>Setting drops the merged blocks that overlap the range, then merges it when true.</summary>
        public bool Merged
        {
            get => sheet.MergedRanges.Contains(this);
            set
            {
                sheet.MergedRanges.RemoveAll(Overlaps);
                if (value) sheet.MergedRanges.Add(this);
            }
        }

        public bool IsAnyCellMerged => sheet.MergedRanges.Exists(Overlaps);

        /// <summary>The range's existing cells, row by row.</summary>
        public IEnumerator<ExcelCell> GetReadEnumerator() => sheet.CellMap.Values.Where(cell => Contains(cell.Row, cell.Column)).OrderBy(cell => cell.Row).ThenBy(cell => cell.Column).ToList().GetEnumerator();

        public CellRange GetSubrange(string firstCell, string lastCell)
        {
            ParsePosition(firstCell, out var firstRow, out var firstColumn);
            ParsePosition(lastCell, out var lastRow, out var lastColumn);
            return new CellRange(sheet, firstRow, firstColumn, lastRow, lastColumn);
        }

        internal bool Contains(int row, int column) => row >= FirstRowIndex && row <= LastRowIndex && column >= FirstColumnIndex && column <= LastColumnIndex;

        private bool Overlaps(CellRange other) => other.FirstRowIndex <= LastRowIndex && other.LastRowIndex >= FirstRowIndex && other.FirstColumnIndex <= LastColumnIndex && other.LastColumnIndex >= FirstColumnIndex;

        public override bool Equals(object obj) => obj is CellRange other && other.sheet == sheet && other.FirstRowIndex == FirstRowIndex && other.FirstColumnIndex == FirstColumnIndex && other.LastRowIndex == LastRowIndex && other.LastColumnIndex == LastColumnIndex;
        public override int GetHashCode() => (FirstRowIndex * 31 + FirstColumnIndex) * 31 + LastRowIndex * 7 + LastColumnIndex;

        internal static string ColumnName(int column) => column < 26 ? ((char)('A' + column)).ToString() : ColumnName(column / 26 - 1) + (char)('A' + column % 26);
        internal static string Position(int row, int column) => ColumnName(column) + (row + 1);

        internal static void ParsePosition(string position, out int row, out int column)
        {
            var index = 0;
            column = 0;
            for (; index < position.Length && char.IsLetter(position[index]); index++) column = column * 26 + char.ToUpperInvariant(position[index]) - 'A' + 1;
            column--;
            row = int.Parse(position.Substring(index)) - 1;
        }
    }

    public sealed class ExcelRowCollection
    {
        internal readonly List<ExcelRow> Items = new List<ExcelRow>();

        public ExcelRow this[int index]
        {
            get
            {
                while (Items.Count <= index) Items.Add(new ExcelRow(Items.Count));
                return Items[index];
            }
        }
    }

    public sealed class ExcelRow
    {
        internal readonly int Index;
        internal ExcelRow(int index) { Index = index; }

        /// <summary>Height in twips; 0 until set means the default row height.</summary>
        public int Height { get; set; }
    }

    public sealed class ExcelColumnCollection
    {
        private readonly ExcelWorksheet sheet;
        internal readonly List<ExcelColumn> Items = new List<ExcelColumn>();

        internal ExcelColumnCollection(ExcelWorksheet sheet) { this.sheet = sheet; }

        /// <summary>The columns set up so far, at least up to the last used one.</summary>
        public int Count => Math.Max(Items.Count, sheet.CellMap.Count == 0 ? 0 : sheet.CellMap.Values.Max(cell => cell.Column) + 1);

        public ExcelColumn this[int index]
        {
            get
            {
                while (Items.Count <= index) Items.Add(new ExcelColumn(sheet, Items.Count));
                return Items[index];
            }
        }

        internal ExcelColumn Find(int index) => index < Items.Count ? Items[index] : null;
    }

    public sealed class ExcelColumn
    {
        private readonly ExcelWorksheet sheet;
        internal readonly int Index;
        internal CellStyle OwnStyle;

        internal ExcelColumn(ExcelWorksheet sheet, int index)
        {
            this.sheet = sheet;
            Index = index;
        }

        /// <summary>Width in 1/256 of a character; 0 until set means the default width.</summary>
        public int Width { get; set; }
        public bool Hidden { get; set; }

        /// <summary>The column's style, used by its cells that have none of their own.</summary>
        public CellStyle Style => OwnStyle ?? (OwnStyle = new CellStyle());

        /// <summary>Sizes the column to the longest text of its cells in the given rows.</summary>
        public void AutoFit(double scaling, ExcelRow firstRow, ExcelRow lastRow)
        {
            // Width here comes from the character count of each cell's text. GemBox's AutoFit
            // measures the rendered text with the cell fonts.
            var longest = sheet.CellMap.Values.Where(cell => cell.Column == Index && cell.Row >= firstRow.Index && cell.Row <= lastRow.Index)
                .Select(cell => SpreadsheetFormats.Text(cell.Value).Length).DefaultIfEmpty(0).Max();
            Width = (int)Math.Min(255 * 256, (longest + 1) * 256 * scaling);
        }
    }

    public sealed class CellStyle
    {
        public HorizontalAlignmentStyle HorizontalAlignment { get; set; }
        public VerticalAlignmentStyle VerticalAlignment { get; set; }
        public bool WrapText { get; set; }
        public FillPattern FillPattern { get; private set; } = new FillPattern();
        public ExcelFont Font { get; private set; } = new ExcelFont();
        public CellBorders Borders { get; private set; } = new CellBorders();

        internal CellStyle Clone()
        {
            var copy = (CellStyle)MemberwiseClone();
            copy.FillPattern = new FillPattern { Solid = FillPattern.Solid };
            copy.Font = new ExcelFont { Color = Font.Color, Weight = Font.Weight };
            copy.Borders = new CellBorders { Edges = Borders.Edges, Color = Borders.Color, Style = Borders.Style };
            return copy;
        }
    }

    public sealed class FillPattern
    {
        internal Color? Solid;
        public void SetSolid(Color color) { Solid = color; }
    }

    public sealed class ExcelFont
    {
        public Color Color { get; set; } = Color.Black;
        /// <summary>400 is normal, 700 bold.</summary>
        public int Weight { get; set; } = 400;
    }

    public sealed class CellBorders
    {
        internal MultipleBorders Edges;
        internal Color Color;
        internal LineStyle Style;

        public void SetBorders(MultipleBorders borders, Color color, LineStyle style)
        {
            // Edges add up, but one color and line style cover them all, so a later call recolors
            // edges set earlier. GemBox keeps a separate color and style for each edge.
            Edges |= borders;
            Color = color;
            Style = style;
        }
    }

    public enum HorizontalAlignmentStyle { General, Center }
    public enum VerticalAlignmentStyle { Bottom, Top }
    [Flags] public enum MultipleBorders { Top = 1, Bottom = 2, Left = 4, Right = 8, Outside = 15 }
    public enum LineStyle { None, Thin }
    public enum PanesState { Frozen }
    public enum PanePosition { BottomLeft }
    public enum LengthUnit { Point, Twip }
    [Flags] public enum IgnoredErrorTypes { NumberStoredAsText = 1 }
    public enum ExtractDataOptions { None, StopAtFirstEmptyRow }
    public enum ColumnTypeResolution { AutoPreferStringCurrentCulture }
    public enum BuiltInDocumentProperties { Title, Subject, Author, Keywords, Comments, Category, LastModifiedBy, Revision, Application }

    public static class LengthUnitConverter
    {
        public static double Convert(double value, LengthUnit fromUnit, LengthUnit toUnit) => value * Points(fromUnit) / Points(toUnit);
        private static double Points(LengthUnit unit) => unit == LengthUnit.Twip ? 0.05 : 1;
    }

    public sealed class WorksheetPanes
    {
        internal readonly double XSplit, YSplit;
        internal readonly string TopLeftCell;

        /// <summary>
        /// The state and activePane arguments are dropped here, while GemBox keeps them as settings
        /// of the panes.
        /// </summary>
        public WorksheetPanes(PanesState state, double xSplit, double ySplit, string topLeftCell, PanePosition activePane)
        {
            XSplit = xSplit;
            YSplit = ySplit;
            TopLeftCell = topLeftCell;
        }
    }

    public sealed class PrintOptions
    {
        public bool PrintGridlines { get; set; }
        public int FitWorksheetWidthToPages { get; set; }
    }

    public sealed class IgnoredErrorCollection
    {
        internal readonly List<string> Ranges = new List<string>();
        /// <summary>
        /// The error types are ignored and only the range is kept. GemBox records each range
        /// together with the error types to ignore there.
        /// </summary>
        public void Add(string range, IgnoredErrorTypes types) { Ranges.Add(range); }
    }

    public sealed class DocumentProperties
    {
        public Dictionary<BuiltInDocumentProperties, string> BuiltIn { get; } = new Dictionary<BuiltInDocumentProperties, string>();
        public Dictionary<string, object> Custom { get; } = new Dictionary<string, object>();
    }

    public sealed class CreateDataTableOptions
    {
        public bool ColumnHeaders { get; set; }
        public ExtractDataOptions ExtractDataOptions { get; set; }
        public ColumnTypeResolution Resolution { get; set; }
        /// <summary>Data rows to read; -1 reads them all.</summary>
        public int NumberOfRows { get; set; } = -1;
        /// <summary>-1 reads up to the last used column.</summary>
        public int NumberOfColumns { get; set; } = -1;
    }

    public sealed class InsertDataTableOptions
    {
        public bool ColumnHeaders { get; set; }
        public event EventHandler<DataTableCellToExcelCellConvertingEventArgs> DataTableCellToExcelCellConverting;
        internal void OnConverting(object sender, DataTableCellToExcelCellConvertingEventArgs args) => DataTableCellToExcelCellConverting?.Invoke(sender, args);
    }

    public sealed class DataTableCellToExcelCellConvertingEventArgs : EventArgs
    {
        internal DataTableCellToExcelCellConvertingEventArgs(DataTable table, int row, int column, object value)
        {
            DataTable = table;
            DataTableRowIndex = row;
            DataTableColumnIndex = column;
            DataTableValue = value;
            ExcelCellValue = value == DBNull.Value ? null : value;
        }

        public DataTable DataTable { get; }
        public int DataTableRowIndex { get; }
        public int DataTableColumnIndex { get; }
        public object DataTableValue { get; }
        public object ExcelCellValue { get; set; }
    }

    public class LoadOptions
    {
        public static LoadOptions XlsDefault => new LoadOptions();
        public static LoadOptions XlsxDefault => new LoadOptions();
        public static CsvLoadOptions CsvDefault => new CsvLoadOptions();
        public static HtmlLoadOptions HtmlDefault => new HtmlLoadOptions();
    }

    public sealed class CsvLoadOptions : LoadOptions
    {
        public char Separator { get; set; } = ',';
        public bool ParseNumbers { get; set; } = true;
        public bool AllowNewLineInQuotes { get; set; } = true;
    }

    public sealed class HtmlLoadOptions : LoadOptions
    {
        public bool ParseNumbers { get; set; } = true;
    }

    public sealed class SaveOptions
    {
        internal readonly string Format;
        private SaveOptions(string format) { Format = format; }

        public static SaveOptions CsvDefault => new SaveOptions("csv");
        public static SaveOptions HtmlDefault => new SaveOptions("html");
        public static SaveOptions OdsDefault => new SaveOptions("ods");
        public static SaveOptions PdfDefault => new SaveOptions("pdf");
        public static SaveOptions XlsDefault => new SaveOptions("xls");
        public static SaveOptions XlsxDefault => new SaveOptions("xlsx");
        public static SaveOptions XpsDefault => new SaveOptions("xps");

        internal static SaveOptions ForExtension(string extension)
        {
            extension = extension.TrimStart('.').ToLowerInvariant();
            return new SaveOptions(extension.StartsWith("htm") ? "html" : extension);
        }
    }
}
