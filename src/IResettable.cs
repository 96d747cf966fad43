/// <summary>
/// ITypedIterator inherits this and IIterator, so one public Reset satisfies both.
/// </summary>
internal interface IResettable
{
    void Reset();
}
