/*
 * Splits iteration into an untyped GetIterator and a typed GetEnumerator over T0.
 */
using System.Runtime.CompilerServices;

internal interface IIteratorProvider
{
    IIterator GetIterator();
}
internal interface IIterable<T0> : IIteratorProvider
{
    ITypedIterator<T0> GetEnumerator();
}
