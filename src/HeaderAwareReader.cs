/*
 * Reads text lines and joins a line that ends with a decoded marker to the line after it; it also
 * checks separately whether a file opens with a decoded header line.
 */
using System;
using System.IO;
using static StringDecoder;

internal sealed class HeaderAwareReader : StreamReader
{
    public HeaderAwareReader(string path) : base(path)
    {
    }

    /// <summary>
    /// Joins at most one following line per call and drops that line's first character; an empty
    /// following line is consumed and adds nothing.
    /// </summary>
    public override string ReadLine()
    {
        string val = base.ReadLine();
        if (val != null && val.EndsWith(Decode(-1747116712)))
        {
            string next = base.ReadLine();
            if (next != null && next.Length > 0)
            {
                val += next.Substring(1);
            }
        }
        return val;
    }

    public static bool HasTableHeader(string file)
    {
        using (var sr = File.OpenText(file))
        {
            // Checks only the first three lines, trimmed, through a plain reader, so no joining
            // applies.
            for (int i = 0; i < 3; i++)
            {
                string line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                if (line.Trim() == Decode(-1747116727))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
