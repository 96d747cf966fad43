/// <summary>
/// Long counterparts of the decimal and hex parsers. They use the same digit-by-digit accumulation
/// and the same rule that a bad character returns false with 0, with room for up to 16 hex digits.
/// </summary>
internal static class LongNumberParser
{
    /// <summary>
    /// An empty string succeeds with 0. Values past long.MaxValue overflow the long arithmetic.
    /// </summary>
    public static bool TryParseDecimal(string input, out long value)
    {
        value = 0L;

        for (int i = 0, length = input.Length;i < length;i++)
        {
            char ch = input[i];

            if (!(ch >= '0' && ch <= '9'))
            {
                value = 0L;
                return false;
            }

            value = (value * 10) + (ch - '0');
        }

        return true;
    }

    /// <summary>
    /// Empty input fails. "7fffffffffffffff" gives long.MaxValue, and a 17th digit shifts the
    /// leading one out.
    /// </summary>
    public static bool TryParseHex(string input, out long value)
    {
        value = 0L;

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
                value = 0L;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads input[startIndex] through input[startIndex+count-1]. Count 0 succeeds with 0, and a
    /// slice past the end of the string throws IndexOutOfRangeException.
    /// </summary>
    public static bool TryParseHex(string input, int startIndex, int count, out long value)
    {
        value = 0L;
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
                value = 0L;
                return false;
            }
        }

        return true;
    }
}
