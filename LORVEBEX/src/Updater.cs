/*
 * Copies the library, its interop assembly and the updater executable from the application's
 * startup folder into the temp folder, overwriting older copies, then starts the temp copy with
 * four space-separated arguments. The second overload takes the current and next version from a
 * file's product version.
 */
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System;

namespace LORVEBEX
  {
    public  static class Updater
    {
      public static void Start(String aProduct, String aVersion, String aUpdate, String aSource)
        {
          String ProcName = "A4.Updater.exe";
          String StartArgs = "{0} {1} {2} {3}";
          // File paths below are built by plain concatenation, so both folder strings must end
          // with a directory separator.
          String AssemblyFolder = Files.ForceDirectoryName(Application.StartupPath);
          String TEMPFolder = Files.ForceDirectoryName(Path.GetTempPath());
          String FileName;

          FileName = "LORVEBEX.dll";
          File.Copy(AssemblyFolder + FileName, TEMPFolder + FileName, true);

          FileName = "Interop.WindowsInstaller.dll";
          File.Copy(AssemblyFolder + FileName, TEMPFolder + FileName, true);

          FileName = "A4.Updater.exe";
          File.Copy(AssemblyFolder + FileName, TEMPFolder + FileName, true);


          // The process runs from the temp copy, not from the startup folder.
          Process.Start(TEMPFolder + ProcName, String.Format(StartArgs, aProduct, aVersion, aUpdate, aSource));
        }

      public static void Start(System.Diagnostics.FileVersionInfo aFileVersionInfo)
        {
          // Versions come from the major and minor parts, with minor plus one for the update; for
          // example, 3 and 7 give "3.7" and "3.8".
          Start(Global.SolutionName,  String.Format("{0}.{1}", aFileVersionInfo.ProductMajorPart, aFileVersionInfo.ProductMinorPart),
                                      String.Format("{0}.{1}", aFileVersionInfo.ProductMajorPart, aFileVersionInfo.ProductMinorPart + 1),
                                    "http://updates.example/");
        }
    }

  }
