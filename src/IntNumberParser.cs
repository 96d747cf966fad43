/// <summary>
/// Converts ASCII digit strings to int, either the whole string or a slice given by start index and
/// count, adding one digit at a time. There is no handling of sign, whitespace or culture. ParseInt
/// takes its input as given; the TryParse forms return false with value 0 on any other character.
/// </summary>
internal static class IntNumberParser
{
    /// <summary>
    /// Expects only ASCII digits. Example "472": 4, then 4*10+7=47, then 47*10+2=472; an empty
    /// string gives 0.
    /// </summary>
    public static int ParseInt(string input)
    {
        int value = 0;
        for (int i = 0, length = input.Length;i < length;i++)
        {
            value = (value * 10) + (input[i] - '0');
        }

        return value;
    }

    public static int ParseInt(string input, int startIndex, int count)
    {
        int value = 0;
        // The end is fixed first, then startIndex itself walks forward to startIndex+count,
        // reading count characters; count 0 yields 0.
        for (int i = startIndex + count;startIndex < i;startIndex++)
        {
            value = (value * 10) + (input[startIndex] - '0');
        }

        return value;
    }

    /// <summary>
    /// An empty string returns true with 0, and a non-digit anywhere resets value to 0 before
    /// returning false.
    /// </summary>
    public static bool TryParseDecimal(string input, out int value)
    {
        value = 0;

        for (int i = 0, length = input.Length;i < length;i++)
        {
            char ch = input[i];

            if (!(ch >= '0' && ch <= '9'))
            {
                value = 0;
                return false;
            }

            value = (value * 10) + (ch - '0');
        }

        return true;
    }

    public static bool TryParseDecimal(string input, int startIndex, int count, out int value)
    {
        value = 0;

        for (int i = startIndex + count;startIndex < i;startIndex++)
        {
            char ch = input[startIndex];

            if (!(ch >= '0' && ch <= '9'))
            {
                value = 0;
                return false;
            }

            value = (value * 10) + (ch - '0');
        }

        return true;
    }

    /// <summary>
    /// Unlike the decimal form, an empty string fails here. Each digit shifts the total left four
    /// bits, so "1aF" gives 1, then 0x1A=26, then 26*16+15=431. Digits beyond eight push high bits
    /// out, and "FFFFFFFF" comes back as -1.
    /// </summary>
    public static bool TryParseHex(string input, out int value)
    {
        value = 0;

        if (input.Length == 0)
        {
            return false;
        }

        for (int i = 0, length = input.Length;i < length;i++)
        {
            char ch = input[i];

            if (ch >= '0' && ch <= '9')
            {
                value = (value << 4) + (ch - '0');
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                value = (value << 4) + (ch - 'A' + 10);
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                value = (value << 4) + (ch - 'a' + 10);
            }
            else
            {
                value = 0;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// This slice form has no empty check, so count 0 returns true with 0.
    /// </summary>
    public static bool TryParseHex(string input, int startIndex, int count, out int value)
    {
        value = 0;
        for (int i = startIndex + count;startIndex < i;startIndex++)
        {
            char ch = input[startIndex];

            if (ch >= '0' && ch <= '9')
            {
                value = (value << 4) + (ch - '0');
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                value = (value << 4) + (ch - 'A' + 10);
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                value = (value << 4) + (ch - 'a' + 10);
            }
            else
            {
                value = 0;
                return false;
            }
        }

        return true;
    }
}
