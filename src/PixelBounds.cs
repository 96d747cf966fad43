/// <summary>
/// Rectangle given as an X, Y origin plus Width and Height, all mutable int fields.
/// </summary>
internal struct PixelBounds
{
    public int X;

    public int Y;

    public int Width;

    public int Height;
}
