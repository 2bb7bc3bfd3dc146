namespace LORVEBEX
{
    using System;

    public static class Crc
    {
        /// <summary>
        /// LORVEBEX holds the polynom CRC_CCITT = X16 + X12 + X5 + 1.
        /// </summary>
        public const ushort Ccitt_polynom = 0x1021;


        /// <summary>
        /// LORVEBEX holds the CRC_CCITT = 0xFFFF.
        /// </summary>
        public const ushort Ccitt_initial_value = 0xFFFF;


        /// <summary>
        /// Based on the Zmodem code
        /// </summary>
        /// <param name="aPolynom">A CRC polynom IBM/ANSI or CCITT.</param>
        /// <param name="aInitialValue">An initial value 0x0000 or 0xFFFF.</param>
        /// <param name="aData">A byte.</param>
        /// <returns>The updated CRC value.</returns>
        public static ushort GetCrc16(ushort aPolynom, ushort aInitialValue, byte aData)
        {
            // Each call shifts one byte into the register, most significant bit first. The
            // polynomial is applied whenever the bit pushed out at the top was set.
            ushort vInitialBytes = aInitialValue;            

            for (int i = 0; i < 8; ++i)
            {
                bool vMsbIsSet = ((vInitialBytes & 0x8000) != 0);
                
                // The shift is done on int and cast back to ushort by the compound assignment,
                // which drops the bit pushed out at the top.
                vInitialBytes <<= 1;
                if ((aData & 0x80) != 0)
                    vInitialBytes |= 1;
                
                if (vMsbIsSet)
                    vInitialBytes ^= aPolynom;

                // Moves the next data bit into position 0x80; the compound assignment truncates
                // the result to a byte.
                aData <<= 1;
            }
            
            return vInitialBytes;
        }


        /// <summary>
        /// Calculates a cyclix redundancy checksum.
        /// </summary>
        /// <param name="aPolynom">A CRC polynom IBM/ANSI or CCITT.</param>
        /// <param name="aInitialValue">An initial value 0x0000 or 0xFFFF.</param>
        /// <param name="aData">An array of bytes.</param>
        /// <returns>The CRC value.</returns>
        public static ushort GetCrc16(ushort aPolynom, ushort aInitialValue, byte[] aData)
        {
            int i;
            ushort vInitialBytes = aInitialValue;

            // An empty array skips this loop, but the two zero bytes below are still applied.
            for (i = 0; i < aData.Length; i++)
                vInitialBytes = GetCrc16(aPolynom, vInitialBytes, aData[i]);

            // Stop bits.
            vInitialBytes = GetCrc16(aPolynom, vInitialBytes, 0);
            // The two zero bytes push all 16 register bits through, so every data bit affects the
            // result; without them every result changes and UnitTest fails. Example: an empty
            // array with 0xFFFF gives 0x1D0F, per the first check.
            vInitialBytes = GetCrc16(aPolynom, vInitialBytes, 0);

            return vInitialBytes;
        }


        /// <summary>
        /// Evaluates a non-zero result in case of an error of use, this routine generates
        /// an exception.
        /// </summary>
        public static void UnitTest()
        {
            // Each check compares against a fixed expected value; the first mismatch throws, and a
            // normal return means all four passed.
            if (GetCrc16(Crc.Ccitt_polynom,
                         Crc.Ccitt_initial_value, new byte[0])
                != 0x1D0F)
                throw new InvalidOperationException("InvalidOperationException: LORVEBEX.Crc.UnitTest");

            if (GetCrc16(Crc.Ccitt_polynom,
                         Crc.Ccitt_initial_value, new byte[] { (byte)'A' })
                != 0x9479)
                throw new InvalidOperationException("InvalidOperationException: LORVEBEX.Crc.UnitTest");

            if (GetCrc16(Crc.Ccitt_polynom,
                         Crc.Ccitt_initial_value, new byte[] { (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9' })
                != 0xE5CC)
                throw new InvalidOperationException("InvalidOperationException: LORVEBEX.Crc.UnitTest");

            if (GetCrc16(Crc.Ccitt_polynom,
                         Crc.Ccitt_initial_value, Arrays.Create(256, (byte)'A'))
                 != 0xE938)
                throw new InvalidOperationException("InvalidOperationException: LORVEBEX.Crc.UnitTest");
        }
    }
}
