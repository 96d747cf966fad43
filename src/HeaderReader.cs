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
            return base.ReadLine();
        }
        return text;
    }

    public static bool HasValidHeader(string path)
    {
        using (StreamReader streamReader = File.OpenText(path))
        {
            string text = streamReader.ReadLine();
            string text2 = streamReader.ReadLine();
            if (text != null && text == StringDecoder.Decode(-1747116828) && text2 != null)
            {
                return Enumerable.Count(text2, (char character) => character == '~') == 17;
            }
            return false;
        }
    }
}
