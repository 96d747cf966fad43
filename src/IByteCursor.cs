/*
 * Declares a disposable byte cursor whose Advance returns a cursor rather than void.
 */
using System;

internal interface IByteCursor : IDisposable
{
    int GetPosition();

    void TryReadByte(int index, out byte value);

    void ReadByteRef(int index, ref byte value);

    void Clear();

    IByteCursor Advance();
}
