/// <summary>
/// Reports a chunk count and a long length, and reads chunks without taking an index.
/// </summary>
internal interface IChunkSource
{
    int GetChunkCount();

    byte[] ReadChunk();

    long GetLength();
}
