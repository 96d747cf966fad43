/*
 * Keeps a lookup from numeric values to mapped values, plus twelve month names used to format
 * year-month integers.
 */
using System.Collections.Generic;

internal static class VersionTable
{
    /// <summary>
    /// Keys match only as exact doubles. 7.3 maps to 6.4, while 10 and 11 map to 9.1.
    /// </summary>
    private static Dictionary<double, double> valueMap = new Dictionary<double, double>
    {
        { 11d, 9.1 },
        { 10d, 9.1 },
        { 9.1, 9.1 },
        { 8.2, 8.2 },
        { 7.3, 6.4 },
        { 6.4, 6.4 },
        { 5.5, 5.5 },
        { 4.6, 4.6 }
    };

    private static readonly string[] monthNames = new string[]
    {
        StringDecoder.Decode(-1747123076),
        StringDecoder.Decode(-1747123086),
        StringDecoder.Decode(-1747123101),
        StringDecoder.Decode(-1747122793),
        StringDecoder.Decode(-1747122805),
        StringDecoder.Decode(-1747122755),
        StringDecoder.Decode(-1747122762),
        StringDecoder.Decode(-1747122773),
        StringDecoder.Decode(-1747122722),
        StringDecoder.Decode(-1747122738),
        StringDecoder.Decode(-1747122692),
        StringDecoder.Decode(-1747122707)
    };

    public static string FormatYearMonth(int value)
    {
        // The value is the year offset times 100 plus the month, so 2403 gives month index 2 and
        // year 2024. A month part of 0 or above 12 throws.
        return string.Format(StringDecoder.Decode(-1747109759), monthNames[value % 100 - 1], value / 100 + 2000);
    }

    public static bool IsKnownValue(double value)
    {
        return valueMap.ContainsKey(value);
    }

    public static bool MapsToNinePointOne(double value)
    {
        double mapped;
        // An unknown value returns false and does not throw.
        return valueMap.TryGetValue(value, out mapped) && mapped == 9.1;
    }
}
