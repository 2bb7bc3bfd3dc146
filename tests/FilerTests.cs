using Xunit;

namespace LORVEBEX.Tests
{
	public class TFiledPoint
	{
		[Stored] public string Name { get; set; }
		[Stored] public int X { get; set; }
		public int Hidden { get; set; }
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

			lText = Filer.WriteProperties(lPoint, new[] { "X" }, null);
			Assert.Equal("LORVEBEX.Lite {\n  X {7}\n}\n", lText.Replace("\r", ""));
			lCopy = new TFiledPoint();
			Assert.True(Filer.ReadProperties(lCopy, lText));
			Assert.True(lCopy.Name == null && lCopy.X == 7);

			lCopy = (TFiledPoint)Filer.Deserialize(Filer.Serialize(lPoint));
			Assert.True(lCopy.Name == "p" && lCopy.X == 7);
		}
	}
}
