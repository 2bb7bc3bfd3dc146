/*
 * TTemplatter is checked on a TObject subclass: names and property values are filled, a property
 * can carry a format, and a collection repeats a bracketed sub-template for each item.
 * Formats.Format is checked directly for date fields, decimal scaling and case mapping.
 */
using System.Globalization;
using System.Threading;
using LORVEBEX.Classes;
using LORVEBEX.Templatters;
using Xunit;

namespace LORVEBEX.Tests
{
	public class TDated : TObject
	{
		public int Value { get; set; }
		public TParameters Items { get; } = new TParameters();
	}

	public class TemplatesTests
	{
		/// <summary>
		/// Format rewrites its value through ref, so this asserts success and hands back the
		/// rewritten text.
		/// </summary>
		static string Format(string aFormat, string aValue)
		{
			Assert.True(Formats.Format(aFormat, ref aValue));
			return aValue;
		}

		[Fact]
		public void TemplatterFillsNamesFormatsAndCollections()
		{
			var lDated = new TDated { Name = "p", Value = 1583366400 };
			lDated.Items.AddParameter("a", "1");
			lDated.Items.AddParameter("b", "2");
			// In the collection sub-template, ITEMINDEX counts from 0, ITEMNO from 1 and COUNT is
			// the item total, so two items give [0.1/2=a][1.2/2=b]. An unknown name such as {Nope}
			// is left as written.
			string lText = new TTemplatter().Process(lDated, "{Name} {Value:XDD.MM.YYYY} {Items:[{ITEMINDEX}.{ITEMNO}/{COUNT}={Name}]} {Nope}");
			Assert.Equal("p 05.03.2020 [0.1/2=a][1.2/2=b] {Nope}", lText);
		}

		[Fact]
		public void FormatsGiveDateFieldsAndTheCaseDefault()
		{
			CultureInfo lSaved = Thread.CurrentThread.CurrentCulture;
			// The invariant culture keeps English month names stable; the R formats are still
			// expected to give Russian text. The finally block restores the culture so later tests
			// see the original.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				Assert.Equal("20|2020|03|March|марта|05|05March2020|05 марта 2020 г.", string.Join("|",
					Format("XYY", "1583366400"), Format("XYYYY", "1583366400"), Format("XMM", "1583366400"), Format("XMMMM", "1583366400"),
					Format("XRMMMM", "1583366400"), Format("XDD", "1583366400"), Format("XDDMMMMYYYY", "1583366400"), Format("XRDDMMMMYYYYY", "1583366400")));
				// SCALE#n moves the decimal point n places: 1234567891 with -2 gives 12345678.91,
				// and 150000 with 5 gives 15000000000.
				Assert.Equal("12345678.91|15000000000", Format("SCALE#-2", "1234567891") + "|" + Format("SCALE#5", "150000"));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = lSaved;
			}
			// A zero value gives empty text or "n/a" here rather than a date.
			Assert.Equal("|n/a|n/a", string.Join("|", Format("XMM", "0"), Format("XDD.MM.YYYY", "0"), Format("XRDDMMMMYYYY", "0")));
			// CASE returns the text for the matching key, and the empty key supplies the default.
			Assert.Equal("Other|Banana", Format("CASE#a:Apple#b:Banana#:Other", "z") + "|" + Format("CASE#a:Apple#b:Banana#:Other", "b"));
			string lValue = "1";
			Assert.False(Formats.Format("NOPE", ref lValue));
		}
	}
}
