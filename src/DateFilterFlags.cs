/// <summary>
/// Which of the date and time bounds FilterBuilder.SplitDateFilters was given.
/// </summary>
[System.Flags]
internal enum DateFilterFlags
{
    FromDate = 1,
    ToDate = 2,
    FromTime = 4,
    ToTime = 8
}
