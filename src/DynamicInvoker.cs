/*
 * Wraps calls to a dispatcher that runs code from a stream supplied by ModuleHost, packing
 * arguments into an object array and casting the returned object.
 */
using System.IO;

internal static class DynamicInvoker
{
    public static string ComposeCode(int ro, int to, int uri)
    {
        object[] array = new object[3];
        array[0] = ro;
        array[1] = to;
        array[2] = uri;
        return (string)ModuleHost.GetDispatcher().Invoke(ModuleHost.GetCodeStream(), "", array);
    }

    private static int ResolveCode(string atos)
    {
        object[] array = new object[1];
        array[0] = atos;
        return (int)ModuleHost.GetDispatcher().Invoke(ModuleHost.GetCodeStream(), "", array);
    }

    public static bool TryResolve(string atos, out int value)
    {
        // Slot 1 is the out parameter. The finally block copies it into value even if Invoke
        // throws, so value is always assigned.
        object[] array = new object[2];
        array[0] = atos;
        array[1] = 0;
        DynamicDispatcher dispatcher = ModuleHost.GetDispatcher();
        Stream stream = ModuleHost.GetCodeStream();
        try
        {
            return (bool)dispatcher.Invoke(stream, "m(0a;^V7CH", array);
        }
        finally
        {
            value = (int)array[1];
        }
    }
}
