using System.Data;

/// <summary>
/// Display marks kept in DataColumn.ExtendedProperties, each set by one helper and read by its
/// check; the marks travel with the column when its extended properties are copied.
/// </summary>
internal static class ColumnHelpers
{
    private const string ClockIn = "ClockIn", ClockOut = "ClockOut", Date = "Date", DateTime = "DateTime", Centered = "Centered", FixedWidth = "FixedWidth", UnitsOfTime = "UnitsOfTime";

    private static void Mark(DataColumn column, string key)
    {
        column.ExtendedProperties[key] = true;
    }

    private static bool IsMarked(DataColumn column, string key)
    {
        return column.ExtendedProperties[key] is bool mark && mark;
    }

    public static void setClockInProperties(DataColumn column) => Mark(column, ClockIn);

    public static bool IsClockIn(DataColumn column) => IsMarked(column, ClockIn);

    public static void setClockOutProperties(DataColumn column) => Mark(column, ClockOut);

    public static bool IsClockOut(DataColumn column) => IsMarked(column, ClockOut);

    public static void FormatAsDate(DataColumn column) => Mark(column, Date);

    public static bool IsDateColumn(DataColumn column) => IsMarked(column, Date);

    public static void FormatAsDateTime(DataColumn column) => Mark(column, DateTime);

    public static bool IsDateTimeColumn(DataColumn column) => IsMarked(column, DateTime);

    public static void setTextAlignmentMiddleCenter(DataColumn column) => Mark(column, Centered);

    public static bool IsCentered(DataColumn column) => IsMarked(column, Centered);

    /// <summary>
    /// True when the column holds numbers with units of time; no code sets this mark yet.
    /// </summary>
    public static bool IsNumberWithUnitsOfTime(DataColumn column) => IsMarked(column, UnitsOfTime);

    /// <summary>
    /// Reads a fixed export width; no code sets this mark yet.
    /// </summary>
    public static bool TryGetFixedWidth(DataColumn column, out int width)
    {
        object value = column.ExtendedProperties[FixedWidth];
        width = value is int fixedWidth ? fixedWidth : 0;
        return value is int;
    }

    /// <summary>
    /// Hides the column from bound views without removing it from the table.
    /// </summary>
    public static void HideColumn(DataColumn column)
    {
        column.ColumnMapping = MappingType.Hidden;
    }
}
