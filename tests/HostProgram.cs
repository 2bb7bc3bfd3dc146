using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace LORVEBEX.Tests
{
	// Builds small callers of the library (a plugin, a program) and runs a program the way its users
	// do: from its own folder, beside a copy of LORVEBEX.dll, under mono with MONO_IOMAP=all.
	static class HostProgram
	{
		public static string NewFolder()
		{
			string lDir = Path.Combine(Path.GetTempPath(), "lorvebex-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(lDir);
			return lDir;
		}

		public static void Compile(string aSource, string aOutput)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(aOutput));
			var lOptions = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", typeof(Global).Assembly.Location }, aOutput);
			lOptions.GenerateExecutable = aOutput.EndsWith(".exe");
			CompilerResults lResults = new CSharpCodeProvider().CompileAssemblyFromSource(lOptions, aSource);
			Assert.False(lResults.Errors.HasErrors, lResults.Errors.Count > 0 ? lResults.Errors[0].ToString() : "");
		}

		// Compiles aSource into aDir/host.exe, lays the named files of the test output beside it and runs it.
		public static string Run(string aDir, string aSource, params string[] aFiles)
		{
			foreach (string lFile in aFiles)
				File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Bin2CTests).Assembly.Location), lFile), Path.Combine(aDir, lFile), true);
			Compile(aSource, Path.Combine(aDir, "host.exe"));
			var lInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(aDir, "host.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = aDir };
			lInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (var lProcess = Process.Start(lInfo))
			{
				string lOutput = lProcess.StandardOutput.ReadToEnd();
				lProcess.WaitForExit();
				return lOutput;
			}
		}
	}
}
