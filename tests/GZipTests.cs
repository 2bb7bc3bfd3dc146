/*
 * Checks that GZip.Encode yields Base64 of real gzip data, that repetitive text shrinks, and that
 * text with a non-ASCII character and raw bytes decode back unchanged. Empty text encodes to null,
 * a null code decodes to null, and decoding an empty code into bytes returns false.
 */
using System;
using Xunit;

namespace LORVEBEX.Tests
{
	public class GZipTests
	{
		[Fact]
		public void CompressesToBase64AndBack()
		{
			string lText = Strings.Replicate('x', 1000) + " – end";
			string lCode = GZip.Encode(lText);
			byte[] lZipped = Convert.FromBase64String(lCode);
			// 0x1F, 0x8B is the gzip header's magic number.
			Assert.Equal(new byte[] { 0x1F, 0x8B }, (byte[])Arrays.Copy(lZipped, 0, 2));
			Assert.True(lZipped.Length < 100);
			Assert.Equal(lText, GZip.Decode(lCode));

			byte[] lBytes = { 0, 255, 1, 254 }, lResult = null;
			Assert.True(GZip.Decode(GZip.Encode(lBytes), ref lResult));
			Assert.Equal(lBytes, lResult);
		}

		[Fact]
		public void EmptyInputGivesNoCode()
		{
			byte[] lResult = null;
			Assert.Null(GZip.Encode(""));
			Assert.Null(GZip.Decode((string)null));
			Assert.False(GZip.Decode("", ref lResult));
		}
	}
}
