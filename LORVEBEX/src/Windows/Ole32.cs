/*
 * Per-thread COM initialisation: CoInitializeEx with a COINIT concurrency model, balanced by
 * CoUninitialize.
 */
using System;
using System.Runtime.InteropServices;

namespace LORVEBEX.Windows
{
  public static class Ole32
  {
    /// <summary>
    /// MULTITHREADED and APARTMENTTHREADED are alternative models; the other two flags may be ORed
    /// onto either.
    /// </summary>
    public const int COINIT_MULTITHREADED = 0x0;
    public const int COINIT_APARTMENTTHREADED = 0x2;
    public const int COINIT_DISABLE_OLE1DDE = 0x4;
    public const int COINIT_SPEED_OVER_MEMORY = 0x8;

    [DllImport("ole32.dll", SetLastError = true)]
    public static extern int CoInitializeEx(IntPtr aReserved
                                           , int aCoInit);

    [DllImport("ole32.dll", SetLastError = true)]
    public static extern void CoUninitialize();
  }
}
