/*
 * Checks a CRC-16 over "123456789" against a fixed value and runs the Crc class's own self test.
 * It then checks that the Intel HEX reader places data records at their addresses and applies an
 * extended segment address. The reader leaves unwritten bytes at the fill value and skips blank
 * lines. Malformed records, unknown record types, wrong checksums and addresses past the buffer
 * throw, and the buffer stays unchanged.
 */
using System;
using System.Text;
using Xunit;

namespace LORVEBEX.Tests
{
	public class CrcAndIntelHexTests
	{
		[Fact]
		public void Crc16AndIntelHexGiveTheKnownBytes()
		{
			Assert.Equal(0xE5CC, Crc.GetCrc16(Crc.Ccitt_polynom, Crc.Ccitt_initial_value, Encoding.ASCII.GetBytes("123456789")));
			Crc.UnitTest();

			byte[] lBuffer = new byte[20];
			// The first record writes bytes 1 to 4 at 0. The type 02 record sets segment 0x0001, a
			// base of 0x10, so the next record's offset 0x0002 lands at 0x12 and 0x13. Every byte
			// not written stays 0xEE.
			IntelHex.StringToBytes(":0400000001020304F2\r\n\r\n:020000020001FB\r\n:02000200AABB97\r\n:00000001FF\r\n", lBuffer, 0xEE);
			byte[] lExpected = new byte[20];
			Arrays.Fill(lExpected, (byte)0xEE);
			lExpected[0] = 1; lExpected[1] = 2; lExpected[2] = 3; lExpected[3] = 4; lExpected[0x12] = 0xAA; lExpected[0x13] = 0xBB;
			Assert.Equal(lExpected, lBuffer);
		}

		[Fact]
		public void IntelHexRefusesBadRecordsAndAddressesPastTheBuffer()
		{
			byte[] lBuffer = new byte[4];
			// A non-hex digit, a missing checksum, the unknown record type 06 and a data byte that
			// no longer fits its checksum each raise ArgumentException.
			Assert.Throws<ArgumentException>(() => IntelHex.StringToBytes(":0400000001020304G2", lBuffer, 0));
			Assert.Throws<ArgumentException>(() => IntelHex.StringToBytes(":0400000001020304", lBuffer, 0));
			Assert.Throws<ArgumentException>(() => IntelHex.StringToBytes(":00000006FA", lBuffer, 0));
			// The segment base 0x10 lies past the 4-byte buffer, which gives
			// ArgumentOutOfRangeException rather than ArgumentException.
			Assert.Throws<ArgumentOutOfRangeException>(() => IntelHex.StringToBytes(":020000020001FB\n:0100000001FE", lBuffer, 0));
			Assert.Throws<ArgumentException>(() => IntelHex.StringToBytes(":0400000001020305F2", lBuffer, 0));
			// None of the failing calls left a byte in the buffer.
			Assert.Equal(new byte[4], lBuffer);
		}
	}
}
