/*
 * Checks process-wide settings once the project name is set. These cover the log file path under
 * local application data and the registry key names, where a value written to the customization
 * key reads back through another lookup. The test also checks the shared file and folder dialogs,
 * the image list sizes and colour depth, the embedded tiny-image resource, the text templater and
 * the random generator.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace LORVEBEX.Tests
{
	public class GlobalTests
	{
		[Fact]
		public void HoldsTheProcessWideNamesKeysFoldersDialogsAndLists()
		{
			Global.ProjectName = "GlobalDemo";
			string lLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			// The log path is built from the project name just set, under an "A4" folder.
			Assert.Equal(Path.Combine(lLocal, "A4", "GlobalDemo", "ErrorLog.txt"), Global.ProjectLogFileName);

			Assert.StartsWith("Software\\A4\\", Global.ProjectRegistryKeyName);
			Assert.Equal(Global.ProjectRegistryKeyName + "\\Customization", Global.CustomizationRegistryKeyName);
			Global.CustomizationRegistryKey.SetValue("Demo", "1");
			// Registry.ForceKey opens the same key by name, so the value written through Global
			// reads back.
			Assert.Equal("1", Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser, Global.CustomizationRegistryKeyName).GetValue("Demo"));

			// The property returns the same dialog instance each time.
			Assert.Same(Global.SaveFileDialog, Global.SaveFileDialog);
			Assert.True(Global.SaveFileDialog.OverwritePrompt);
			Assert.Equal(Environment.SpecialFolder.MyComputer, Global.FolderBrowserDialog.RootFolder);

			Assert.Equal(new Size(16, 16), Global.SmallImageList.ImageSize);
			Assert.Equal(ColorDepth.Depth32Bit, Global.LargeImageList.ColorDepth);
			// The tiny image list's icon file is embedded; reading its icons needs shell32 (Windows only).
			Assert.NotNull(typeof(Global).Assembly.GetManifestResourceStream("LORVEBEX.LORVEBEX.TinyImages.icl"));

			// The templater replaces each {Name} with that property of the given object.
			Assert.Equal("16x32", Global.Templatter.Process(new Size(16, 32), "{Width}x{Height}"));
			Assert.InRange(Global.Random.Next(10), 0, 9);
		}
	}
}
