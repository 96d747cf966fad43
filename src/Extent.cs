/// <summary>
/// Holds two integer bounds, Start and End, with no checks on them.
/// </summary>
internal struct Extent
{
    public int Start;

    public int End;
}
