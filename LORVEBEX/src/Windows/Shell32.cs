using System;
using System.Runtime.InteropServices;

namespace LORVEBEX.Windows
{
  public static class Shell32
  {
    private const string mDllFileName = "shell32.dll";

    /// <summary>
    /// Extracts icons from an executable, DLL or icon file; index -1 returns the number of icons.
    /// </summary>
    [DllImport(mDllFileName, CharSet = CharSet.Auto)]
    public unsafe static extern int ExtractIconEx(string aFileName
                                                 , int aIconIndex
                                                 , IntPtr* aLargeIcons
                                                 , IntPtr* aSmallIcons
                                                 , int aIcons);
  }
}
