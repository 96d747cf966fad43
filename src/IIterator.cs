/// <summary>
/// Untyped iteration contract that returns the current element as object and also declares Reset.
/// </summary>
internal interface IIterator
{
    bool MoveNext();

    object GetCurrent();

    void Reset();
}
