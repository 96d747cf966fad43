/// <summary>
/// Character tests limited to ASCII: digits 0-9, Latin letters and hex digits, with letters and hex
/// digits accepted in either case.
/// </summary>
internal static class CharClassifier
{
    public static bool IsDigit(char value) => IsNumber(value);

    public static bool IsLetter(char value)
    {
        // OR-ing 0x20 folds 'A'-'Z' onto 'a'-'z', e.g. 'Q' (0x51) becomes 'q' (0x71); no other
        // character lands in that range.
        value = (char)(value | 0x20);
        return value >= 'a' && value <= 'z';
    }

    public static bool IsLetterOrDigit(char value)
    {
        return IsNumber(value) || IsLetter(value);
    }

    public static bool IsHexDigit(char value)
    {
        return IsNumber(value) || IsUpperHex(value) || IsLowerHex(value);
    }

    static bool IsNumber(char value) => value >= '0' && value <= '9';
    static bool IsUpperHex(char value) => value >= 'A' && value <= 'F';
    static bool IsLowerHex(char value) => value >= 'a' && value <= 'f';
}
