/// <summary>
/// Names of the clock-in and clock-out columns that GridViewExtensions formats.
/// </summary>
internal static class ProcessHoursColumns
{
    public const string clockin = "ClockIn";

    public const string clockout = "ClockOut";
}
