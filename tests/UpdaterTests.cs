/*
 * A small host program is compiled and run to call Updater.Start with the listed assemblies beside
 * it. The test then expects those four arguments, one per line, in a file in the temp folder.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace LORVEBEX.Tests
{
	public class UpdaterTests
	{
		[Fact]
		public void StartsTheUpdaterFromTheTempFolderWithItsFourArguments()
		{
			string lArgs = Path.Combine(Path.GetTempPath(), "A4.Updater.args.txt");
			// Deleting the file first means the poll below sees only this run's output.
			File.Delete(lArgs);
			HostProgram.Run(HostProgram.NewFolder(), "static class P { static void Main() { LORVEBEX.Updater.Start(\"Demo\", \"1.2\", \"1.3\", \"http://127.0.0.1/updates/\"); } }",
				"LORVEBEX.dll", "Interop.WindowsInstaller.dll", "A4.Updater.exe");
			for (int i = 0; i < 100 && !File.Exists(lArgs); i++)
				Thread.Sleep(100);
			Assert.Equal(new[] { "Demo", "1.2", "1.3", "http://127.0.0.1/updates/" }, File.ReadAllLines(lArgs));
		}
	}
}
