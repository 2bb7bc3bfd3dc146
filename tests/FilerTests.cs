/*
 * Round-trips objects through Filer's text format. Only properties marked [Stored] are written and
 * read back. A list of property names limits the output to a compact form, and Serialize and
 * Deserialize rebuild an object from the type named in the text. Plain lists of strings and of
 * stored objects are read back, and a type with no stored properties is refused. TParser skips
 * blank space before an identifier and throws, rather than hangs, on a value that is never closed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LORVEBEX.Parser;
using Xunit;

namespace LORVEBEX.Tests
{
	public class TFiledPoint
	{
		/// <summary>
		/// Filer writes only properties that carry [Stored], so Hidden is neither written nor read
		/// back.
		/// </summary>
		[Stored] public string Name { get; set; }
		[Stored] public int X { get; set; }
		public int Hidden { get; set; }
	}

	public class TFiledLists
	{
		[Stored] public List<string> Names { get; } = new List<string>();
		[Stored] public List<TFiledPoint> Points { get; } = new List<TFiledPoint>();
	}

	public class FilerTests
	{
		[Fact]
		public void FilerWritesAndReadsStoredProperties()
		{
			var lPoint = new TFiledPoint { Name = "p", X = 7, Hidden = 3 };
			string lText = Filer.WriteProperties(lPoint);
			Assert.Contains("DataType {LORVEBEX.Tests.TFiledPoint}", lText);
			Assert.DoesNotContain("Hidden", lText);
			var lCopy = new TFiledPoint();
			Assert.True(Filer.ReadProperties(lCopy, lText));
			Assert.True(lCopy.Name == "p" && lCopy.X == 7 && lCopy.Hidden == 0);

			// With an explicit property list, the output uses the compact "LORVEBEX.Lite" header
			// and only the named properties, with two-space indentation.
			lText = Filer.WriteProperties(lPoint, new[] { "X" }, null);
			Assert.Equal("LORVEBEX.Lite {\n  X {7}\n}\n", lText.Replace("\r", ""));
			lCopy = new TFiledPoint();
			Assert.True(Filer.ReadProperties(lCopy, lText));
			// Name was not written, so it keeps its default of null.
			Assert.True(lCopy.Name == null && lCopy.X == 7);

			lCopy = (TFiledPoint)Filer.Deserialize(Filer.Serialize(lPoint));
			Assert.True(lCopy.Name == "p" && lCopy.X == 7);
		}

		[Fact]
		public void FilerReadsPlainListsAndOnlyStoredTypes()
		{
			var lLists = new TFiledLists();
			lLists.Names.AddRange(new[] { "a", "b" });
			lLists.Points.Add(new TFiledPoint { Name = "p", X = 7 });
			var lCopy = new TFiledLists();
			Assert.True(Filer.ReadProperties(lCopy, Filer.WriteProperties(lLists)));
			Assert.Equal(new[] { "a", "b" }, lCopy.Names);
			Assert.True(lCopy.Points.Count == 1 && lCopy.Points[0].Name == "p" && lCopy.Points[0].X == 7);
			// System.Random has no [Stored] properties, so Deserialize refuses to build it.
			Assert.Throws<InvalidOperationException>(() => Filer.Deserialize("System.Random {\n}"));
		}

		[Fact]
		public void ParserSkipsBlanksBeforeIdentsAndStopsAtAnUnclosedValue()
		{
			var lParser = new TParser();
			// The source starts with spaces and a newline, and its value brace is never closed.
			lParser.AssignSource("  \n  Name {x");
			Assert.True(lParser.IdentIs("Name"));
			Assert.Equal("Name", lParser.SkipIdent());
			// The call runs on a task and gets five seconds, so a parser that loops forever fails
			// the test instead of hanging it. An exception must come back.
			Task<Exception> lTask = Task.Run(() => Record.Exception(() => lParser.SkipValue()));
			Assert.True(lTask.Wait(5000) && lTask.Result != null);
		}
	}
}
