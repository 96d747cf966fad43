/*
 * Reads a text file and rewrites one specific header line. The first occurrence is replaced by
 * another string, and later occurrences are skipped.
 */
using System.IO;
using System.Linq;

internal sealed class HeaderReader : StreamReader
{
    private bool isFirstHeader = true;

    public HeaderReader(string path)
        : base(path)
    {
    }

    public override string ReadLine()
    {
        string text = base.ReadLine();
        if (text != null && text == StringDecoder.Decode(-1747116828))
        {
            if (isFirstHeader)
            {
                isFirstHeader = false;
                return StringDecoder.Decode(-1747116665);
            }
            // A repeat is skipped by returning the next raw line, so if that line is also the
            // header it comes back unchanged.
            return base.ReadLine();
        }
        return text;
    }

    public static bool HasValidHeader(string path)
    {
        using (StreamReader streamReader = File.OpenText(path))
        {
            string header = streamReader.ReadLine();
            string firstRow = streamReader.ReadLine();
            if (header != null && header == StringDecoder.Decode(-1747116828) && firstRow != null)
            {
                // Valid means 17 tildes in the first data row, that is 18 tilde-separated fields.
                return firstRow.Count(character => character == '~') == 17;
            }
            return false;
        }
    }
}
