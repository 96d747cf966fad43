// Stand-in for the protector's runtime that runs the hidden (virtualized) routines; those routines are not in this source.
using System;
using System.IO;

public static class ModuleHost
{
    public static DynamicDispatcher cqu() => new DynamicDispatcher();
    public static DynamicDispatcher GetDispatcher() => cqu();
    /// <summary>The code stream of the hidden routines: empty, since they are not in this source.</summary>
    public static Stream cqs() => new MemoryStream(new byte[0], false);
    public static Stream GetCodeStream() => cqs();
}

public sealed class DynamicDispatcher
{
    private static NotSupportedException Hidden() => new NotSupportedException("The protected routine is not in this source and cannot run.");

    public object bbv(Stream code, string id, object[] args) => throw Hidden();
    public object bcm(Stream code, string id, object[] args) => throw Hidden();
    public object Invoke(Stream code, string id, object[] args) => throw Hidden();
}

/// <summary>Key state that a hidden routine fills in; nothing here can fill it.</summary>
public sealed class dm
{
    public string avm() => throw new NotSupportedException("The protected key is not in this source.");
}
