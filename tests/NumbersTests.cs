/*
 * Spot-checks the numeric helpers in Tools, Arrays, Times and Math with small inputs whose results
 * are worked out by hand. The edge cases include empty arrays, out-of-range date and time fields,
 * and sequence matches that follow a false start.
 */
using System;
using System.Drawing;
using LORVEBEX.Types;
using Xunit;

namespace LORVEBEX.Tests
{
	public class NumbersTests
	{
		[Fact]
		public void ToolsArraysTimesAndMath()
		{
			// Iif chooses by sign: -3 is negative, so the first of the three choices comes back.
			Assert.Equal('n', Tools.Iif(-3, 'n', 'z', 'p'));
			// Between includes both bounds: 5 lies in 1..5, and 6 does not.
			Assert.True(Tools.Between(5, 1, 5) && !Tools.Between(6, 1, 5));
			// Round takes each side to the nearest integer: 1.4 becomes 1 and 2.6 becomes 3.
			Assert.Equal(new Size(1, 3), Tools.Round(new SizeF(1.4f, 2.6f)));
			// Mod keeps the dividend's sign, as C#'s % does: -7 = 3 * -2 - 1 gives -1, not 2. Div
			// drops the fraction of 3.5.
			Assert.Equal(-1, Tools.Mod(-7, 3));
			Assert.Equal(3, Tools.Div(7, 2));
			Assert.Equal("A5", Tools.ByteToHex(Tools.HexToByte("a5")));
			int lInt = 0;
			Assert.True(Tools.TryStrToInt("12", ref lInt) && lInt == 12);
			Assert.Equal(9, Tools.TryStrToInt("x", 9));
			// The test expects "1,5" to be read as 1.5.
			Assert.Equal(1.5f, Tools.TryStrToFloat("1,5", 0f));
			Section lSection;
			// Section(5, 1) is given with its bounds reversed, yet its overlap with 3..8 is still
			// 3..5.
			Assert.True(Tools.Intersect(new Section(5, 1), new Section(3, 8), out lSection));
			Assert.Equal(new Section(3, 5), lSection);
			// 0..1 and 2..3 share no point, not even an end.
			Assert.False(Tools.IsIntersected(new Section(0, 1), new Section(2, 3)));
			Guid lGuid = Tools.CodeToGuid(0x41424344);
			Assert.Equal("ABCD", Tools.GuidToCode(lGuid));
			Assert.Equal(lGuid, Tools.CodeToGuid("ABCD"));

			// "CAFE" gives two bytes, which Padding extends to length 4 with the fill byte 7.
			Assert.Equal(new byte[] { 0xCA, 0xFE, 7, 7 }, Arrays.Padding(Arrays.HexToByteArray("CAFE".ToCharArray()), 4, 7));
			// Merge gives 1, 2, 3, and Truncate keeps the first two.
			Assert.Equal(new byte[] { 1, 2 }, Arrays.Truncate(Arrays.Merge(new byte[] { 1 }, new byte[] { 2, 3 }), 2));
			Assert.Equal(new[] { 1, 2 }, (int[])Arrays.FromByteArray(Arrays.ToByteArray(new[] { 1, 2 }), typeof(int)));
			int lMin = int.MaxValue, lMax = int.MinValue;
			// The minimum and maximum start at the opposite extremes, so any element replaces
			// them.
			Assert.True(Arrays.FindMinMaxValues(new[] { 4, -2, 9 }, ref lMin, ref lMax) && lMin == -2 && lMax == 9);
			// Element [1, 1] is flat index 1 * 3 + 1 = 4, whose value is 5, so the first size
			// argument, 3, is the row stride.
			Assert.Equal(5, Arrays.ConvertTo2D(new[] { 1, 2, 3, 4, 5, 6 }, 3, 2)[1, 1]);
			byte[] lBytes = { 7, 8, 9 };
			// Mask zeroes each byte whose mask byte is 0 and leaves the others alone, whether the
			// mask holds 1 or 5.
			Arrays.Mask(lBytes, new byte[] { 1, 0, 5 });
			Assert.Equal(new byte[] { 7, 0, 9 }, lBytes);

			// 86400 seconds is exactly one day after the Unix epoch, checked in both directions.
			Assert.Equal(new DateTime(1970, 1, 2), Times.UnixToDateTime(86400));
			Assert.Equal(86400, Times.DateTimeToUnix(new DateTime(1970, 1, 2)));
			DateTime lWhen = DateTime.MinValue;
			Assert.True(Times.TryParseDateAndTime_A("20240305", "102030", ref lWhen));
			Assert.Equal("2024.03.05 10:20:30", Times.DateTimeToLogString(lWhen));
			Assert.True(Times.TryParseDateAndTime_C("05.03.2024", "10:20:30", ref lWhen));
			Assert.Equal("20240305_102030", Times.DateTimeToYmdHmsString(lWhen));
			Assert.True(Times.TryParseLongDataTimeString("Wed Jun 30 21:49:08 1993", ref lWhen));
			Assert.Equal(new DateTime(1993, 6, 30, 21, 49, 8), lWhen);

			// 50000 * 50000 = 2500000000, which is beyond the range of int, so the result is a
			// long.
			Assert.Equal(2500000000L, Math.Power2(50000));
			byte[] lPower = new byte[2];
			// The array form is read low byte first: the bytes 0 and 4 make 1024, that is two to
			// the tenth.
			Math.Power2(10, lPower);
			Assert.Equal(new byte[] { 0, 4 }, lPower);
			byte[] lSum = new byte[2];
			// Summa adds low byte first: 255 + 1 = 256 carries into the second byte, giving 0, 1.
			// A one-byte result has no room for the carry, so OverflowException is thrown.
			Math.Summa(new byte[] { 0xFF }, new byte[] { 0x01 }, lSum);
			Assert.Equal(new byte[] { 0, 1 }, lSum);
			Assert.Throws<OverflowException>(() => Math.Summa(new byte[] { 0xFF }, new byte[] { 0x01 }, new byte[1]));
			float lX, lY, lZ;
			// The three points lie in the z = 0 plane, so the unit normal is (0, 0, 1).
			Math.GetNormal(0, 0, 0, 2, 0, 0, 2, 3, 0, out lX, out lY, out lZ);
			Assert.Equal(new[] { 0f, 0f, 1f }, new[] { lX, lY, lZ });
		}

		[Fact]
		public void SequenceSearchAndFloatScale()
		{
			ushort[] lSource = { 1, 2, 3 };
			// IndexOf gives the start of a whole match. A pattern running past the end gives -1,
			// and after the false start at index 1 the search still finds 2, 3 at index 2.
			Assert.Equal(1, Arrays.IndexOf(lSource, new ushort[] { 2 }));
			Assert.Equal(-1, Arrays.IndexOf(lSource, new ushort[] { 2, 3, 4 }));
			Assert.Equal(2, Arrays.IndexOf(new ushort[] { 1, 2, 2, 3 }, new ushort[] { 2, 3 }));

			// 2.5 lies a quarter of the way through 0..10, so it maps to a quarter of 0..1.
			Assert.Equal(0.25f, Tools.Scale(2.5f, 0, 10, 0, 1));
			Assert.Equal(5f, Tools.Scale(50f, -50, 100, 0, 10, 0));
		}

		[Fact]
		public void EmptyAndCharOrBoolArraysAndOutOfRangeDates()
		{
			// An empty int array converts to an empty byte array rather than to null or an error.
			Assert.Empty(Arrays.ToByteArray(new int[0]));
			Assert.Equal("ab".ToCharArray(), (char[])Arrays.FromByteArray(Arrays.ToByteArray("ab".ToCharArray()), typeof(char)));
			Assert.Equal(new[] { true, false }, (bool[])Arrays.FromByteArray(Arrays.ToByteArray(new[] { true, false }), typeof(bool)));

			DateTime lWhen = DateTime.MinValue;
			// Each call has one field out of range (month 13, day 30 of month 2, hour 25) and is
			// expected to return false.
			Assert.False(Times.TryParseDateAndTime_A("20241305", "102030", ref lWhen));
			Assert.False(Times.TryParseDateAndTime_B("02/30/2024", "10:20:30", ref lWhen));
			Assert.False(Times.TryParseDateAndTime_C("05.03.2024", "25:20:30", ref lWhen));
		}
	}
}
