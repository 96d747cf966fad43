using static StringDecoder;

/// <summary>
/// Two parallel name arrays of equal length; several positions share the same entry in both.
/// </summary>
internal static class LabelSets
{
    public static readonly string[] PrimaryNames = {
        czy(-1747112744),
        czy(-1747112754),
        czy(-1747112768),
        czy(-1747112709),
        czy(-1747112724),
        czy(-1747112733),
        czy(-1747112947),
        czy(-1747112958),
        czy(-1747112908),
        czy(-1747112923),
        czy(-1747112865),
    };

    public static readonly string[] SecondaryNames = {
        czy(-1747112879),
        czy(-1747112889),
        czy(-1747112768),
        czy(-1747112709),
        czy(-1747112837),
        czy(-1747112850),
        czy(-1747112552),
        czy(-1747112958),
        czy(-1747112565),
        czy(-1747112923),
        czy(-1747112865),
    };
}
