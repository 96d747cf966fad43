/// <summary>
/// Numbers each format explicitly; zero is Unknown, so a default value reads as Unknown.
/// </summary>
internal enum FileFormat
{
    Unknown = 0,
    CSV = 1,
    HTML = 2,
    HTMLX = 3,
    PDF = 4,
    XLS = 5,
    XLSX = 6
}
