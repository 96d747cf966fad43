/*
 * Caches one constructor delegate per type, taking an argument of T, so each type's delegate is
 * normally built once and reused.
 */
using System;
using System.Collections.Concurrent;

internal static class FactoryCache<T>
{
    private static readonly ConcurrentDictionary<Type, Func<T, object>> factories = new ConcurrentDictionary<Type, Func<T, object>>();

    public static object CreateInstance(Type type, T argument)
    {
        if (!factories.TryGetValue(type, out var value))
        {
            value = (Func<T, object>)TypeExtensions.CreateConstructorDelegate(type, typeof(Func<T, object>));
            // If two threads race, both build a delegate. TryAdd keeps the first, and the other
            // thread still uses its own.
            factories.TryAdd(type, value);
        }
        return value(argument);
    }
}
