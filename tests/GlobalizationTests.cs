/*
 * Sets a culture whose decimal separator is a comma and checks that numbers in text convert to and
 * from it, even with several numbers separated by ';'. The caller's culture is restored
 * afterwards.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace LORVEBEX.Tests
{
	public class GlobalizationTests
	{
		[Fact]
		public void DecimalSeparatorFollowsTheCurrentCulture()
		{
			CultureInfo lSaved = Thread.CurrentThread.CurrentCulture;
			// The invariant culture is read-only, so the test clones it to get a copy it can
			// change.
			var lComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			lComma.NumberFormat.NumberDecimalSeparator = ",";
			Thread.CurrentThread.CurrentCulture = lComma;
			try
			{
				Assert.Equal("1,5;2,25", Globalization.ConvertToCurrentNumberFormat("1.5;2.25"));
				Assert.Equal("1.5", Globalization.ConvertFromCurrentNumberFormat("1,5"));
			}
			finally
			{
				// The culture belongs to the thread and would leak into other tests if it were not
				// put back.
				Thread.CurrentThread.CurrentCulture = lSaved;
			}
		}
	}
}
