using System.IO;
using System.Linq;
using Xunit;

namespace LORVEBEX.Tests
{
	public class PluginsTests
	{
		[Fact]
		public void LoadsPluginLibrariesAndListsTheirExportableTypes()
		{
			string lDir = HostProgram.NewFolder();
			HostProgram.Compile("namespace Demo { [LORVEBEX.Exportable] public class TShape {} public class TPlain {} }", Path.Combine(lDir, "Plugins", "Demo", "Demo.dll"));

			var lLibraries = new Plugins.TPluginLibraries();
			lLibraries.LoadPluginLibraries(Path.Combine(lDir, "Plugins"), "");
			Assert.Equal(new[] { "Demo.TShape" }, Enumerable.Range(0, lLibraries[0].ExportableTypes.Count).Select(i => lLibraries[0].ExportableTypes[i].FullName));

			// A library named by its file, as the collection keeps it, loads its assembly when asked for its types.
			Assert.Single(new Plugins.TPluginLibrary(Path.Combine(lDir, "Plugins", "Demo", "Demo.dll")).ExportableTypes);

			// Global.PluginLibraries, read by a program, finds the library under the program's Plugins folder.
			Assert.Equal("Demo.TShape", HostProgram.Run(lDir, "static class P { static void Main() { System.Console.Write(LORVEBEX.Global.PluginLibraries[0].ExportableTypes[0].FullName); } }", "LORVEBEX.dll"));

			// A library kept in Global.Libraries by its file name alone loads its assembly once when read.
			Assert.Equal("Demo 1", HostProgram.Run(lDir, "static class P { static void Main() { var l = new LORVEBEX.Plugins.TPluginLibrary(@\"" + Path.Combine(lDir, "Plugins", "Demo", "Demo.dll") + "\"); LORVEBEX.Global.Libraries.Add(l); LORVEBEX.Global.Libraries.LoadPluginLibraries(); System.Console.Write(l.AssemblyName + \" \" + LORVEBEX.Global.Libraries.Count); } }", "LORVEBEX.dll"));
		}
	}
}
