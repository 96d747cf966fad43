/*
 * Imports GetVolumeInformation from kernel32 to read a volume's serial number.
 */
using System;
using System.Runtime.InteropServices;

internal static class VolumeNative
{
    /// <summary>
    /// The other outputs are IntPtr, so IntPtr.Zero may be passed; a nonzero return means success.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
    internal static extern int GetVolumeInformation(string rootPath, IntPtr volumeNameBuffer, int volumeNameSize, out int serialNumber, IntPtr maxComponentLength, IntPtr fileSystemFlags, IntPtr fileSystemNameBuffer, int fileSystemNameSize);
}
