/*
 * Static helpers for vector and byte-array arithmetic. GetNormal returns the unit normal of the
 * triangle formed by three points. Power2 with an array sets a single bit in a little-endian byte
 * number, and Power2 with an int returns the value squared as a long. Summa adds two little-endian
 * byte numbers with carry.
 */
namespace LORVEBEX {

	public static class Math {

		static public void GetNormal(float aX1, float aY1, float aZ1, float aX2, float aY2, float aZ2, float aX3, float aY3, float aZ3, out float aNX, out float aNY, out float aNZ) {
			float vLength;
			// line 1
			float vX1 = aX1 - aX2;
			float vY1 = aY1 - aY2;
			float vZ1 = aZ1 - aZ2;
			// line 2
			float vX2 = aX2 - aX3;
			float vY2 = aY2 - aY3;
			float vZ2 = aZ2 - aZ3;

			// Cross product of (P1−P2) and (P2−P3), so the order of the points decides which way
			// the normal faces.
			aNX = vY1 * vZ2 - vZ1 * vY2;
			aNY = vZ1 * vX2 - vX1 * vZ2;
			aNZ = vX1 * vY2 - vY1 * vX2;

			// Collinear or coincident points give a zero length, and the division then yields NaN
			// components.
			vLength = (float) System.Math.Sqrt(aNX * aNX + aNY * aNY + aNZ * aNZ);
			aNX = aNX / vLength;
			aNY = aNY / vLength;
			aNZ = aNZ / vLength;
		}

		static public void Power2(int aPower, byte[] aResult) {
			// The bit index must fit in the array, which holds Length*8 bits.
			if (aPower >= aResult.Length * 8) {
				throw new System.OverflowException(string.Format("LORVEBEX.Math.Power2: Overflow Exception: aPower [{0}] >= aResult [{1}]", aPower, aResult.Length * 8));
			}
			// All bytes are cleared first so that only the chosen bit is set.
			Arrays.Fill(aResult, 0);
			aResult[Tools.Div(aPower, 8)] = (byte) (1 << Tools.Mod(aPower, 8));
		}

		static public long Power2(int aValue) {
			return (long) aValue * aValue;
		}

		static public void Summa(byte[] aA, byte[] aB, byte[] aResult) {
			int i;
			byte vA;
			byte vB;
			ushort vTemp = 0;
			// The loop runs one step past Tools.Max of the three lengths, so a carry out of the
			// last byte is still checked.
			for (i = 0; i < Tools.Max(aA.Length, aB.Length, aResult.Length) + 1; ++i) {
				vA = (i < aA.Length) ? aA[i] : (byte) 0;
				vB = (i < aB.Length) ? aB[i] : (byte) 0;
				vTemp += vA;
				vTemp += vB;
				// Any nonzero sum or carry beyond aResult throws: {0xFF}+{0x01} into one byte
				// stores 0 at i=0, then carry 1 at i=1 throws.
				if (vTemp > 0 && i >= aResult.Length) {
					throw new System.OverflowException(string.Format("LORVEBEX.Math.Summa: Overflow Exception: {0} vs {1}", i * 8, aResult.Length * 8));
				}
				if (i < aResult.Length) {
					aResult[i] = (byte) (vTemp & 0xff);
				}
				// vTemp never exceeds 1+255+255=511, so the carry kept for the next byte is 0 or
				// 1.
				vTemp = (ushort) (vTemp >> 8);
			}
		}
	}
}
