/*
 * Spot-checks the Strings helpers on short inputs whose results are worked out by hand. It covers
 * identifiers, splitting, replacing, quoting, merging, case-insensitive matching, HTML decoding,
 * searching lines and sections, whole words, hex and lead characters.
 */
using System.Drawing;
using LORVEBEX.Collections;
using LORVEBEX.Types;
using Xunit;

namespace LORVEBEX.Tests
{
	public class StringsTests
	{
		[Fact]
		public void IdentifiersSplitQuoteMergeLikeHtmlFindAndHex()
		{
			// The hyphen and the space both become underscores, and the first letter is raised.
			Assert.Equal("My_var_name", Strings.ToIdentifier("my-var name", ECodeNotation.Pascal));
			Assert.True(Strings.IsValidIdentifier("_a1"));
			Assert.False(Strings.IsValidIdentifier("1a"));

			string lPart = null, lJoined = string.Empty;
			int lIndex = 0;
			while (Strings.Split("a;b;c", ";", ref lIndex, ref lPart)) lJoined += "[" + lPart + "]";
			Assert.Equal("[a][b][c]", lJoined);

			// The 4 characters from index 1, "ello", are replaced by "i".
			Assert.Equal("Hi there", Strings.Replace("Hello there", 1, 4, "i"));
			Assert.Equal("[\"x\"]", Strings.Quote(Strings.Quote("x"), '[', ']'));
			TStringList lLines = new TStringList { "alpha", "beta gamma", "delta beta" };
			Assert.Equal("alpha, beta gamma, delta beta", Strings.Merge(lLines.GetEnumerator(), ", "));
			Assert.Equal(new[] { "a", "b" }, Strings.Merge(new[] { "a" }, new[] { "b" }));
			// Both matches ignore case: "HE" matches "Hello" and "txt" matches ".TXT".
			Assert.True(Strings.Like("Hello", "HE") && Strings.RLike("file.TXT", "txt"));
			// + decodes to a space and %41 to "A".
			Assert.Equal("a bA", Strings.FromHtml("a+b%41"));

			Point lAt = new Point(0, 0);
			Assert.True(Strings.FindString(lLines, "beta", false, ref lAt));
			Assert.Equal(new Point(0, 1), lAt);
			lAt = new Point(2, 2);
			Assert.True(Strings.FindString(lLines, "beta", true, ref lAt));
			Assert.Equal(new Point(0, 1), lAt);

			Assert.Equal("CAFE", Strings.ToHexString(new byte[] { 0xCA, 0xFE }));
			// Each pair of characters is swapped: CA FE becomes AC EF.
			Assert.Equal("ACEF", Strings.TwoCharSwap("CAFE"));
		}

		[Fact]
		public void FindSectionsAndByteHex()
		{
			string lText = "say \"hi\" now";
			Section lFound = new Section();
			Assert.True(Strings.Find(lText, "\"", "\"", new Section(0, lText.Length - 1), ref lFound));
			Assert.Equal("hi", Strings.Substring(lText, lFound));
			// The match runs from the first ( to the first ) after it, so the inner ( is included.
			Assert.True(Strings.Find("f(a(b))", "(", ")", new Section(0, 6), ref lFound));
			Assert.Equal("a(b", Strings.Substring("f(a(b))", lFound));

			// A position inside a word widens to the whole word, and a position inside a run of
			// spaces widens to those spaces.
			Section lWord = new Section(5, 5);
			Assert.True(Strings.FindWholeWord("foo bar baz", ref lWord));
			Assert.Equal("bar", Strings.Substring("foo bar baz", lWord));
			lWord = new Section(3, 3);
			Assert.True(Strings.FindWholeWord("foo  bar", ref lWord));
			Assert.Equal("  ", Strings.Substring("foo  bar", lWord));

			Assert.Equal("05", Strings.ToHexString((byte)5));
		}

		[Fact]
		public void LeadCharAndNonAsciiFromHtml()
		{
			string lText = "x", lEmpty = "";
			Strings.IfAddLeadChar(ref lText, true, '-');
			Strings.IfAddLeadChar(ref lText);
			Strings.IfAddLeadChar(ref lEmpty);
			// The default lead character is a space. It is added in front of non-empty text, but
			// an empty string stays empty.
			Assert.Equal(" -x", lText);
			Assert.Equal("", lEmpty);
			// A character outside ASCII passes through unchanged.
			Assert.Equal("caf\u00e9 x", Strings.FromHtml("caf\u00e9+x"));
		}
	}
}
