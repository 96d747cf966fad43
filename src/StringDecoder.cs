/// <summary>
/// Gives the program's hidden string literals by their numeric ids. The strings are not in this
/// source, so none is decoded: every id gives an empty string.
/// </summary>
internal static class StringDecoder
{
    public static string Decode(int id)
    {
        return string.Empty;
    }
}
