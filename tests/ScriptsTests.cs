/*
 * Compiles C# script source through Scripts twice. The first source comes from a template expanded
 * with its name and a counter; the second is a file with a syntax error. The test checks that the
 * compiled type runs and that the error is reported with its line.
 */
using System;
using System.IO;
using Xunit;

namespace LORVEBEX.Tests
{
	public class ScriptsTests
	{
		[Fact]
		public void CompilesACSharpScriptFromATemplateAndRunsIt()
		{
			var lTemplates = new Scripts.TScriptTemplates();
			var lTemplate = (Scripts.TScriptTemplate)lTemplates.Add();
			lTemplate.Name = "Adder";
			lTemplate[Scripts.ELanguage.CSharp] = "public class {Name}{NextID} { public int Add(int a, int b) { return a + b; } }";
			string lSource = lTemplates[0].GetTemplate(Scripts.ELanguage.CSharp);
			// {Name} becomes the template's name and {NextID} becomes 1 here, giving the class
			// name Adder1.
			Assert.Equal("public class Adder1 { public int Add(int a, int b) { return a + b; } }", lSource);

			var lResults = Scripts.CompileAssemblyFromSource(new[] { lSource }, Scripts.ELanguage.CSharp, null, null, Scripts.EConfigurationKind.Release, null);
			Assert.False(lResults.Errors.HasErrors);
			// dynamic binds Add at run time, since the type exists only in the freshly compiled
			// assembly.
			dynamic lAdder = Activator.CreateInstance(lResults.CompiledAssembly.GetType("Adder1"));
			Assert.Equal(5, (int)lAdder.Add(2, 3));
		}

		[Fact]
		public void ASyntaxErrorInAScriptFileComesBackInTheResults()
		{
			string lFile = Path.Combine(Path.GetTempPath(), "script-" + Guid.NewGuid().ToString("N") + ".cs");
			File.WriteAllText(lFile, "public class Broken { int F() { return 1 } }");
			var lResults = Scripts.CompileAssemblyFromFile(new[] { lFile }, Scripts.GetLanguageByFileName(lFile), null, null, Scripts.EConfigurationKind.Debug, null);
			Assert.True(lResults.Errors.HasErrors);
			Assert.Equal(1, lResults.Errors[0].Line);
		}
	}
}
