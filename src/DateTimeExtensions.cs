using System;

/// <summary>
/// Date formatting and time-of-day helpers.
/// </summary>
internal static class DateTimeExtensions
{
    public static string FormatWith(this DateTime value, string format)
    {
        return value.ToString(format);
    }

    /// <summary>
    /// Keeps only the time of day, on the zero date (DateTime.MinValue).
    /// </summary>
    public static DateTime ToTimeOnly(this DateTime value)
    {
        return new DateTime(value.TimeOfDay.Ticks);
    }
}
