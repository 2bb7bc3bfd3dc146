/*
 * kernel32 P/Invoke declarations for library loading, MulDiv, temporary paths and file names,
 * process heap release and file mapping. A view comes from CreateFileMapping followed by
 * MapViewOfFile on the returned handle, and is released with UnmapViewOfFile and CloseHandle.
 * SetLastError = true lets callers read failures through Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace LORVEBEX.Windows
{
  public static class Kernel32
  {
    private const string mDllFileName = "kernel32.dll";

    [Flags]
    public enum MapAttributes 
    { 
      SecNone     = 0x00000000, 
      SecImage    = 0x01000000, 
      SecReserve  = 0x04000000, 
      SecCommit   = 0x08000000, 
      SecNoCache  = 0x10000000   
    }

    [Flags]
    public enum MapProtections 
    { 
      PageNone      = 0x00000000, 
      PageReadOnly  = 0x00000002, 
      PageReadWrite = 0x00000004, 
      PageWriteCopy = 0x00000008  
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPWStr)] string aFileName);

    /// <summary>
    /// Multiplies into a 64-bit intermediate, divides and rounds, so MulDiv(10, 96, 72) gives 13
    /// (960 / 72 = 13.33); it returns -1 on a zero denominator or a result beyond 32 bits.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int MulDiv(int aNumber
                                   , int aNumerator
                                   , int aDenominator);

    /// <summary>
    /// Returns the path length without the terminator, or the size needed when aBufferLength is too
    /// small; 0 means failure.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern unsafe int GetTempPathW(int aBufferLength
                                                , char* aBuffer);

    /// <summary>
    /// With aUnique 0 a unique number is chosen and an empty file is created, while a nonzero value
    /// only builds the name; aTempFileName must hold 260 characters.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern unsafe int GetTempFileNameW(char* aDirecory
                                            , [MarshalAs(UnmanagedType.LPWStr)] string aPrefix
                                            , int aUnique
                                            , char* aTempFileName);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int GetCurrentThreadId();

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern IntPtr GetProcessHeap();

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern unsafe bool HeapFree(IntPtr aProcessHeapHandle
                                             , uint aFlags
                                             , Byte* aBuffer);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool CloseHandle(IntPtr aHandle);

    /// <summary>
    /// Sizes above 32 bits are split, so 5 GB is high 1 and low 0x40000000; with a file handle,
    /// both zero take the file's current size.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr CreateFileMapping(IntPtr aFileHandle
                                                 , int aAttributes
                                                 , int aProtect
                                                 , int aMaximumSizeHigh
                                                 , int aMaximumSizeLow
                                                 , [MarshalAs(UnmanagedType.LPWStr)] string aFileName);

    /// <summary>
    /// aNumBytesToMap 0 maps from the offset to the end of the mapping.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern IntPtr MapViewOfFile(IntPtr aFileHandle
                                             , int aDesiredAccess
                                             , int aFileOffsetHigh
                                             , int aFileOffsetLow
                                             , int aNumBytesToMap);

    /// <summary>
    /// aNumBytesToFlush 0 flushes to the end of the mapping.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool FlushViewOfFile(IntPtr aMapView
                                             , int aNumBytesToFlush);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool UnmapViewOfFile(IntPtr aMapView);
  }
}
