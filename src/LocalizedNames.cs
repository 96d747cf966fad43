/// <summary>
/// Holds a name list and grouped name lists as public fields, which the constructor leaves null.
/// </summary>
internal sealed class LocalizedNames
{
    public string[] Names;
    public string[][] NameGroups;
    public LocalizedNames()
    {
    }
}
