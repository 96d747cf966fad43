/*
 * Narrows GetCurrent to T0, using new to hide the object-returning IIterator version.
 */
using System.Runtime.CompilerServices;

internal interface ITypedIterator<T0> : IIterator, IResettable
{
    [SpecialName]
    new T0 GetCurrent();
}
