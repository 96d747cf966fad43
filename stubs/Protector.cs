// Stand-in for the protector's runtime that runs the hidden (virtualized) routines; those routines are not in this source.
using System;
using System.IO;

public static class ModuleHost
{
    public static DynamicDispatcher GetDispatcher() => new DynamicDispatcher();
    /// <summary>The code stream of the hidden routines: empty, since they are not in this source.</summary>
    public static Stream GetCodeStream() => new MemoryStream(new byte[0], false);
}

public sealed class DynamicDispatcher
{
    private static NotSupportedException Hidden() => new NotSupportedException("The protected routine is not in this source and cannot run.");

    public object Invoke(Stream code, string id, object[] args) => throw Hidden();
}

/// <summary>Key state that a hidden routine fills in; nothing here can fill it.</summary>
public sealed class KeyState
{
    public string GetKey() => throw new NotSupportedException("The protected key is not in this source.");
}
