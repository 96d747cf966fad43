/*
 * Returns the serial number of the volume named by a decoded string, formatted as text, as a
 * machine code.
 */
using System;

internal static class SystemInfo
{
    public static string GetMachineCode()
    {
        VolumeNative.GetVolumeInformation(StringDecoder.Decode(-1747112067), IntPtr.Zero, 0, out var serialNumber, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0);
        return serialNumber.ToString(StringDecoder.Decode(-1747112073));
    }
}
