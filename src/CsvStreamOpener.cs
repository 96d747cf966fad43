using System.IO;

/// <summary>
/// Opens CSV files for SpreadsheetImporter: a file with a known header gets its header-aware
/// reader, any other file is read into memory.
/// </summary>
internal static class CsvStreamOpener
{
    /// <summary>
    /// Returns false, with no reader, when the file has neither known header.
    /// </summary>
    public static bool TryOpenHeaderReader(string fileName, out StreamReader reader)
    {
        if (HeaderReader.HasValidHeader(fileName)) reader = new HeaderReader(fileName);
        else if (HeaderAwareReader.HasTableHeader(fileName)) reader = new HeaderAwareReader(fileName);
        else reader = null;
        return reader != null;
    }

    /// <summary>
    /// Copies the whole file into memory, sharing it with any program that holds it open for
    /// writing.
    /// </summary>
    public static void ReadIntoMemory(string fileName, out MemoryStream stream)
    {
        stream = new MemoryStream();
        using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            file.CopyTo(stream);
        }
        stream.Position = 0;
    }
}
