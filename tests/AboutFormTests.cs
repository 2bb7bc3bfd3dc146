using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace LORVEBEX.Tests
{
	public class AboutFormTests
	{
		[Fact]
		public void ShowsTheAssemblysProductDescriptionVersionAndCopyrightInLimitedMode()
		{
			string lFile = Path.Combine(HostProgram.NewFolder(), "AboutDemo.dll");
			HostProgram.Compile("using System.Reflection; [assembly: AssemblyProduct(\"Demo Product\")] [assembly: AssemblyDescription(\"Draws demo shapes\")]"
				+ " [assembly: AssemblyVersion(\"2.5.0.0\")] [assembly: AssemblyCopyright(\"Copyright (c) Demo\")]", lFile);
			var lTexts = new List<string>();
			using (Modal.ReadAndClose<AboutForm>(lTexts))
				AboutForm.ShowAboutForm(Assembly.LoadFrom(lFile));
			// Assert.Contains on a list needs an exact element, so each text must equal one whole
			// shown text, not a part of one.
			foreach (string lText in new[] { "Demo Product", "Draws demo shapes", "Version: 2.5.0.0", "Copyright (c) Demo", "Limited mode" })
				Assert.Contains(lText, lTexts);
		}
	}
}
