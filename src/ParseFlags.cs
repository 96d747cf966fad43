/// <summary>
/// Clean-up steps StringExtensions.CleanText applies after trimming.
/// </summary>
[System.Flags]
internal enum ParseFlags
{
    ReplaceFractionDash = 1,
    RemoveNonPrintingCharacters = 2,
    RemoveWhiteSpaceCharacters = 4
}
