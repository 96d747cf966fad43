using System;
using System.Collections.Concurrent;

internal static class FactoryCache<T>
{
    private static readonly ConcurrentDictionary<Type, Func<T, object>> factories = new ConcurrentDictionary<Type, Func<T, object>>();

    public static object CreateInstance(Type type, T argument)
    {
        if (!factories.TryGetValue(type, out var value))
        {
            var factory = TypeExtensions.CreateConstructorDelegate(type, typeof(Func<T, object>));
            value = (Func<T, object>)(object)factory;
            factories.TryAdd(type, value);
        }
        return value(argument);
    }
}
