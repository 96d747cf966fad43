/*
 * Parses a batch of date strings by trying whole groups of exact patterns and, when the group is
 * not known, works out which group fits. TryParseDates fills each "{0}" with '/' and joins each
 * date pattern of one group with each time suffix, accepting the first combination that parses
 * every value. SelectDateFormat runs TryParseDates for all four groups and keeps those that parse
 * everything. It then breaks ties with checks on the parsed dates, an optional earliest/latest
 * window and finally a preferred group, using GetRange for the date span. Both public methods can
 * rewrite '-' to '/' inside the caller's array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal static class DateFormatParser
{
    /// <summary>
    /// Groups indexed 0 to 3, the index is the format number used by TryParseDates and
    /// SelectDateFormat. The "{0}" slot is filled with '/', the separator that '-' is turned into.
    /// </summary>
    public static readonly string[][] DateFormats =
    {
        new[] { "MM{0}dd{0}yyyy", "MM{0}dd{0}yy",
                "M{0}dd{0}yyyy",  "M{0}dd{0}yy",
                "MM{0}d{0}yyyy",  "MM{0}d{0}yy",
                "M{0}d{0}yyyy",   "M{0}d{0}yy",   },

        new[] { "MMM{0}dd, yyyy", "MMM{0}dd, yyyy",
                "MMMM{0}dd, yyyy","MMMM{0}dd, yyyy",
                "MMM{0}d, yyyy",  "MMM{0}d, yyyy",
                "MMMM{0}d, yyyy", "MMMM{0}d, yyyy",
                "MMM{0}dd, yy",   "MMM{0}dd, yy",
                "MMMM{0}dd, yy",  "MMMM{0}dd, yy",
                "MMM{0}d, yy",    "MMM{0}d, yy",
                "MMMM{0}d, yy",   "MMMM{0}d, yy",   },

        new[] { "dd{0}MMM{0}yyyy", "dd{0}MMM{0}yy",
                "d{0}MMM{0}yyyy",  "d{0}MMM{0}yy",  },

        new[] { "yyyy{0}MM{0}dd",
                "yyyy{0}MM{0}d",
                "yyyy{0}M{0}dd",
                "yyyy{0}M{0}d",  },
    };

    /// <summary>
    /// Appended after each date pattern when useTimeFormats is set; with no date patterns these are
    /// the whole patterns, and their "{0}" is filled with '/' as well.
    /// </summary>
    private static readonly string[] InvariantCultures =
    {
        "dd{0}MM{0}yyyy", "dd{0}MM{0}yy",
        "dd{0}M{0}yyyy",  "dd{0}M{0}yy",
        "d{0}MM{0}yyyy",  "d{0}MM{0}yy",
        "d{0}M{0}yyyy",   "d{0}M{0}yy",
    };

    /// <summary>
    /// Returns true only when one combined pattern parses every value, with dates then in input
    /// order. On false, dates is null or holds partial results of the last try, so read it only
    /// after true.
    /// </summary>
    public static bool TryParseDates(bool useDateFormats, bool useTimeFormats, int formatIndex, string[] values, out DateTime[] dates, out int failedIndex, bool normalizeSeparators)
    {
        dates = null;
        failedIndex = 0;
        if (!(useDateFormats | useTimeFormats) || values.Length == 0) return false;

        string[] dateFormats;
        if (useDateFormats)
        {
            if (formatIndex < 0 || formatIndex > 3) return false;
            dateFormats = DateFormats[formatIndex];
            if (normalizeSeparators)
            {
                // Rewrites the caller's array in place, so later calls with the same array already
                // see '/'.
                for (int i = 0; i < values.Length; i++)
                    values[i] = values[i].Replace('-', '/');
            }
        }
        else
        {
            // A single empty date pattern lets the loops below run with the time suffixes alone.
            dateFormats = new[] { string.Empty };
        }

        string[] timeFormats = useTimeFormats ? InvariantCultures : new[] { string.Empty };
        dates = new DateTime[values.Length];
        for (int d = 0; d < dateFormats.Length; d++)
        {
            for (int t = 0; t < timeFormats.Length; t++)
            {
                // Example: "MM{0}dd{0}yyyy" plus an empty time suffix becomes "MM/dd/yyyy".
                string format = string.Format(dateFormats[d] + timeFormats[t], '/');
                int v = 0;
                for (; v < values.Length; v++)
                {
                    // NoCurrentDateDefault puts a value that has no date part on 1 January of year
                    // 1 instead of today; the white-space flags let stray spaces through.
                    if (!DateTime.TryParseExact(values[v], format, CultureInfo.InvariantCulture,
                        DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault,
                        out dates[v]))
                    {
                        // A miss only rules out this pattern, so the next one is tried. A miss
                        // after the first value sets failedIndex, kept if no pattern parses all.
                        if (v != 0) failedIndex = v;
                        break;
                    }
                }
                // v reaches the end only if no value broke out, so this one pattern fits all of
                // them.
                if (v == values.Length) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ambiguous is false only when the parsed dates alone settled the group; a choice made by the
    /// window or by preferredFormat still returns true but leaves ambiguous set.
    /// </summary>
    public static bool SelectDateFormat(string[] values, int preferredFormat, DateTime earliest, DateTime latest, out DateTime[] dates, out int format, out bool ambiguous)
    {
        // Normalized once here, which is why TryParseDates is called below with
        // normalizeSeparators off.
        for (int i = 0; i < values.Length; i++)
            values[i] = values[i].Replace('-', '/');

        DateTime[][] parsed = new DateTime[4][];
        List<int> matches = new List<int>(4);
        for (int f = 0; f < 4; f++)
        {
            int failedIndex;
            // Only the parsed entries whose index is in matches hold complete results.
            if (TryParseDates(true, false, f, values, out parsed[f], out failedIndex, false)) matches.Add(f);
        }

        int chosen = -1;
        if (matches.Count == 1)
        {
            chosen = matches[0];
        }
        else if (matches.Count == 2)
        {
            // Groups 0 and 3 both matched: group 0 is chosen if any group 3 year is after the
            // current year or at or before 1931, or if the group 3 dates span more than 366 days;
            // otherwise later steps decide.
            if (matches[0] == 0 && matches[1] == 3)
            {
                int currentYear = DateTime.Now.Year;
                DateTime[] candidates = parsed[3];
                foreach (DateTime date in candidates)
                {
                    if (date.Year > currentYear || date.Year <= 1931)
                    {
                        chosen = 0;
                        break;
                    }
                    if (date.Day > currentYear)
                    {
                        chosen = 3;
                        break;
                    }
                }
                if (chosen < 0)
                {
                    DateTime min, max;
                    GetRange(candidates, out min, out max);
                    if ((max - min).Days > 366) chosen = 0;
                }
            }
            else if (matches[0] == 0 && matches[1] == 1 || matches[0] == 2 && matches[1] == 3)
            {
                DateTime min, max;
                GetRange(parsed[matches[0]], out min, out max);
                if (min == max && min.Day == min.Month) chosen = matches[0];
            }
        }

        if (chosen >= 0)
        {
            format = chosen;
            dates = parsed[chosen];
            ambiguous = false;
            return true;
        }

        ambiguous = true;
        // DateTime.MaxValue as earliest means no window. Otherwise a group wins if it is the only
        // match whose whole range lies within earliest and latest, bounds included.
        if (earliest != DateTime.MaxValue)
        {
            int inRangeCount = 0;
            int inRangeFormat = -1;
            for (int m = 0; m < matches.Count; m++)
            {
                DateTime min, max;
                GetRange(parsed[matches[m]], out min, out max);
                if (min >= earliest && max <= latest)
                {
                    inRangeCount++;
                    inRangeFormat = matches[m];
                }
            }
            if (inRangeCount == 1)
            {
                format = inRangeFormat;
                dates = parsed[inRangeFormat];
                return true;
            }
        }

        // Last resort: the caller's preferred group, provided it parsed every value.
        if (matches.Contains(preferredFormat))
        {
            format = preferredFormat;
            dates = parsed[preferredFormat];
            return true;
        }

        format = -1;
        dates = null;
        return false;
    }

    /// <summary>
    /// Scans once from the first element, so at least one date is needed. Every matched group has
    /// one, because TryParseDates rejects an empty array.
    /// </summary>
    private static void GetRange(DateTime[] dates, out DateTime min, out DateTime max)
    {
        min = dates[0];
        max = dates[0];
        for (int i = 1; i < dates.Length; i++)
        {
            DateTime date = dates[i];
            if (max < date) max = date;
            else if (min > date) min = date;
        }
    }
}
