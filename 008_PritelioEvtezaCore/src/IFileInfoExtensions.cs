/*
 * Turns on file system compression for a file by opening it exclusively for reading and writing,
 * then passing the stream's handle to the Windows DeviceIoControl call with the set-compression
 * control code. The call's boolean result is not returned to the caller.
 */
using System.IO;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Pritelio.Evteza.Core {
  /// <summary>
  /// Contains extension methods for file info.
  /// </summary>
  public static class IFileInfoExtensions {
    [DllImport( "kernel32.dll", EntryPoint = "DeviceIoControl", ExactSpelling = true, SetLastError = true )]
    private static extern bool DeviceIoControl(
      SafeFileHandle hDevice, 
      int dwIoControlCode,
      ref short lpInBuffer, 
      int nInBufferSize, 
      System.IntPtr lpOutBuffer, 
      int nOutBufferSize,
      ref int lpBytesReturned, 
      System.IntPtr lpOverlapped 
    );

    private static bool EnableCompression( SafeFileHandle handle ) {
      int lpBytesReturned = 0;
      short lpInBuffer = 1;
      const int FSCTL_SET_COMPRESSION = 0x9C040;
      // The input buffer is the single short above, which is why its size is given as 2 bytes; no
      // output buffer is used.
      return DeviceIoControl(
        handle,
        FSCTL_SET_COMPRESSION,
        ref lpInBuffer,
        2, 
        System.IntPtr.Zero,
        0, 
        ref lpBytesReturned, 
        System.IntPtr.Zero );
    }

    /// <summary>
    /// Compress a file using FileSystem compression.
    /// </summary>
    /// <param name="file">The file to compress.</param>
    public static void FileSystemCompress( this IFileInfo file ) {
      using ( Stream s = file.Open( FileMode.Open, FileAccess.ReadWrite, FileShare.None ) ) {
        // Only a FileStream exposes a native handle, so streams of any other type are closed
        // without changing the file.
        var fs = s as FileStream;
        if ( fs != null ) {
          EnableCompression( fs.SafeFileHandle );
        }
      }
    }
  }
}
