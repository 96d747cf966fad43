/// <summary>
/// Immutable holder for two values with value equality. Two pairs are equal when they are the same
/// object or when both parts match under the default equality comparers of T0 and T1. The hash code
/// combines both part hashes, so equal pairs hash alike.
/// </summary>
sealed class Pair<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;
    [System.Diagnostics.DebuggerHidden]
    public Pair(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }

    public T0 GetFirst()
    {
        return first;
    }

    public T1 GetSecond()
    {
        return second;
    }
    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        // The as-cast yields null for any other type, including a Pair with different type
        // arguments, so such an object is never equal.
        Pair<T0, T1> other = obj as Pair<T0, T1>;
        return
            object.ReferenceEquals(this, other) ||
            other != null &&
            System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first) &&
            System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second);
    }
    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        return (-1426031055 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second);
    }
    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        // The doubled braces produce literal braces around the text.
        string format = "{{Item1 = {0}, Item2 = {1}}}";
        object[] items = new object[2];
        // A null part is passed on as null, which String.Format prints as nothing, giving "{Item1
        // = , Item2 = 5}".
        items[0] = first != null ? first.ToString() : null;
        items[1] = second != null ? second.ToString() : null;
        return System.String.Format((System.IFormatProvider)null, format, items);
    }
}
