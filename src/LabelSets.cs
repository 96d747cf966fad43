/*
 * Holds two eleven-slot tables of decoded labels. Slots 2, 3, 7, 9 and 10 decode the same id in
 * both tables; the other slots differ.
 */
using static StringDecoder;

internal static class LabelSets
{
    public static readonly string[] PrimaryNames = {
        Decode(-1747112744),
        Decode(-1747112754),
        Decode(-1747112768),
        Decode(-1747112709),
        Decode(-1747112724),
        Decode(-1747112733),
        Decode(-1747112947),
        Decode(-1747112958),
        Decode(-1747112908),
        Decode(-1747112923),
        Decode(-1747112865),
    };

    /// <summary>
    /// Has the same length and slot order as PrimaryNames.
    /// </summary>
    public static readonly string[] SecondaryNames = {
        Decode(-1747112879),
        Decode(-1747112889),
        Decode(-1747112768),
        Decode(-1747112709),
        Decode(-1747112837),
        Decode(-1747112850),
        Decode(-1747112552),
        Decode(-1747112958),
        Decode(-1747112565),
        Decode(-1747112923),
        Decode(-1747112865),
    };
}
