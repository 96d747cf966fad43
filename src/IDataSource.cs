/// <summary>
/// Names a resettable source that is read into caller buffers, with each read returning an int.
/// </summary>
internal interface IDataSource
{
    void Reset();

    string GetName();

    int ReadInto(byte[] buffer, int offset);

    int ReadAll(byte[] buffer);
}
