/// <summary>
/// Cuts text to at most 14 characters. A null input throws.
/// </summary>
internal static class StringTruncator
{
    public static string TruncateText(string text)
    {
        if (text.Length > 14)
        {
            return text.Substring(0, 14);
        }
        return text;
    }
}
