/*
 * Tests the stub SLP bus with two devices, and the framing of SLP packets: two 255 start bytes,
 * escaping of the data bytes 255 and 254, and rejection of a bad CRC or an invalid escape.
 */
using System;
using System.IO;
using LORVEBEX.IO;
using LORVEBEX.Stubs;
using Xunit;

namespace LORVEBEX.Tests
{
	public class SlpTests
	{
		/// <summary>
		/// Decodes a packed BCD byte, high nibble as tens and low nibble as units, so 0x59 gives
		/// 59.
		/// </summary>
		static int Bcd(byte aValue) { return (aValue >> 4) * 10 + (aValue & 15); }

		[Fact]
		public void BusEnumeratesTwoDevicesAndSendsAProgramAndTheDate()
		{
			Guid lA = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), lB = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3381");
			TSlpDeviceBus lBus = new TSlpDeviceBus(lA, lB);
			Assert.Equal(new[] { lA, lB }, lBus.Enumerate());

			lBus.Program();
			Assert.Equal(new byte[] { 3, 1, 255, 255, 254 }, lBus.Devices[0].Data[11]);

			lBus.SetDatetime();
			byte[] lDate = lBus.Devices[1].Data[8];
			DateTime lSent = new DateTime(2000 + Bcd(lDate[6]), Bcd(lDate[5]), Bcd(lDate[4]), Bcd(lDate[2]), Bcd(lDate[1]), Bcd(lDate[0]));
			// The sent time is read back from its BCD fields and must lie within five seconds of
			// UTC now. Byte 3 holds the weekday, counted from 1.
			Assert.InRange((DateTime.UtcNow - lSent).TotalSeconds, 0, 5);
			Assert.Equal((int)lSent.DayOfWeek + 1, lDate[3]);
		}

		[Fact]
		public void FramesStuffTheirEndBytesAndFailOnABadCrcOrEscape()
		{
			byte[] lFrame = Slp.Prepare(new byte[] { 1, 255, 2, 254 });
			// After the two 255 start bytes, 255 goes out as 254 253 and 254 as 254 252. Only the
			// first 8 bytes are compared.
			Assert.Equal(new byte[] { 255, 255, 1, 254, 253, 2, 254, 252 }, (byte[])Arrays.Copy(lFrame, 0, 8));
			Assert.Equal(new byte[] { 1, 255, 2, 254 }, Slp.Parse(lFrame));
			Assert.Empty(Slp.Parse(new byte[0]));
			// Changing a data byte breaks the CRC. Then 7 replaces the code after a 254 escape and
			// is expected to be rejected with InvalidDataException.
			lFrame[2] = 3;
			Assert.Throws<CrcException>(() => Slp.Parse(lFrame));
			lFrame[4] = 7;
			Assert.Throws<InvalidDataException>(() => Slp.Parse(lFrame));
		}
	}
}
