// A stand-in for Microsoft.JScript.JScriptCodeProvider of the .NET Framework's Microsoft.JScript
// assembly. Mono has no Microsoft.JScript, and without it LORVEBEX.Scripts.CreateCodeDomProvider
// cannot load, so no script compiles, C# included. Only the provider itself is given here; there
// is no JScript compiler on these machines, so compiling or generating JScript says so.
using System;
using System.CodeDom.Compiler;

namespace Microsoft.JScript
{
	public class JScriptCodeProvider : CodeDomProvider
	{
		public override string FileExtension
		{
			get { return "js"; }
		}

		public override ICodeCompiler CreateCompiler()
		{
			throw new PlatformNotSupportedException("No JScript compiler is available on this platform.");
		}

		public override ICodeGenerator CreateGenerator()
		{
			throw new PlatformNotSupportedException("No JScript code generator is available on this platform.");
		}
	}
}
