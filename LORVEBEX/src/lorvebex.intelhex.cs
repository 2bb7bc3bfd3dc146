/*
 * Loads Intel HEX text into a caller-supplied byte array. Each non-empty line is validated and
 * decoded into a shared TRecordDescriptor, then dispatched by record type. Data records write
 * bytes at addresses worked out from the descriptor's current linear or segment base. Address
 * records change that base for the data records that follow. Any malformed line or out-of-range
 * address throws an exception, and the buffer is left partly filled.
 */
using System;

namespace LORVEBEX
{
    public static class IntelHex
    {
        #region Infrastructure

        /// <summary>
        /// Holds the fields of the line being decoded. It also holds the address base and mode that
        /// carry over to later lines.
        /// </summary>
        internal class TRecordDescriptor
        {
            bool mIsExtendedLinearAddress= false;
            bool mIsExtendedSegmentAddress= false;

            internal uint StartSegmentAddress = 0;
            internal uint LBA= 0;
            internal ushort SBA= 0;

            internal byte RecLen= 0;
            internal ushort Offset= 0;
            internal byte RecType= 0;
            internal byte[] Data= new byte[0];
            internal byte ChkSum= 0;
            internal byte Filler= 0xFF;

            /// <summary>
            /// The two modes exclude each other. Setting one true clears the other, and the early
            /// equality return stops the two setters from calling each other again.
            /// </summary>
            internal bool IsExtendedLinearAddress
            {
                get { return mIsExtendedLinearAddress; }
                set
                {
                    if (mIsExtendedLinearAddress == value) return;
                    mIsExtendedLinearAddress = value;
                    if (value) IsExtendedSegmentAddress = false;
                }
            }

            internal bool IsExtendedSegmentAddress
            {
                get { return mIsExtendedSegmentAddress; }
                set
                {
                    if (mIsExtendedSegmentAddress == value) return;
                    mIsExtendedSegmentAddress = value;
                    if (value) IsExtendedLinearAddress = false;
                }
            }

            internal TRecordDescriptor(byte aFiller)
            {
                Filler = aFiller;
            }

            /// <summary>
            /// Linear mode adds the 32-bit base to offset and index; segment mode multiplies the
            /// segment by 16 and wraps offset plus index at 64K, e.g. SBA 0x1000, offset 0xFFFF,
            /// index 2 gives 0x10001.
            /// </summary>
            internal UInt32 ObtainAddress(byte aIndex)
            {
                if (IsExtendedLinearAddress)
                {
                    // Linear addresses do not wrap. For example, LBA 0x08010000, offset 0x0100 and
                    // index 3 give 0x08010103.
                    return LBA + Offset + aIndex;
                }
                if (IsExtendedSegmentAddress)
                {
                    return SBA * 16u + Tools.Mod((uint)(Offset) + aIndex, 0x10000u);
                }
                // With no extended record seen, there is no wrap either. Offset 0xFFF0 with index
                // 0x20 gives 0x10010.
                return (uint)(Offset) + aIndex;
            }
        }

        #endregion

        #region ProcessRecordDescriptor

        /// <summary>
        /// The minimum length of 11 is checked before any header digit is read. The 11 characters
        /// are the colon, 8 header digits and 2 checksum digits of a record with no data. The
        /// descriptor's per-line fields are overwritten, but its base and mode are kept.
        /// </summary>
        private static void ProcessRecordDescriptor(int aLine, Char[] aSource, TRecordDescriptor aRecordDescriptor)
        {
            if (aSource.Length < 11)
            {
                throw new ArgumentException(string.Format("Char count mismatch: {0} at {1}", aSource.Length, aLine));
            }
            if (aSource[0] != ':')
            {
                throw new ArgumentException(string.Format("Unexpected char: {0} at {1}:{2}", aSource[0], aLine, 1));
            }
            for (var i = 1; i < aSource.Length; i++)
            {
                if (!Strings.IsInHexCharSet(aSource[i]))
                {
                    throw new ArgumentException(string.Format("Unexpected char: {0} at {1}:{2}", aSource[i], aLine, i));
                }
            }
            aRecordDescriptor.RecLen = Tools.HexToByte(aSource[1], aSource[2]);
            // The offset is big-endian, so the digits "0100" give 0x01 * 0x100 + 0x00 = 256.
            aRecordDescriptor.Offset = (ushort)(Tools.HexToByte(aSource[3], aSource[4]) * 0x100 + Tools.HexToByte(aSource[5], aSource[6]));
            aRecordDescriptor.RecType = Tools.HexToByte(aSource[7], aSource[8]);
            // Type 5 passes this check, but ProcessLine's default branch then ignores it.
            if (!Tools.Between(aRecordDescriptor.RecType, 0, 5))
            {
                throw new ArgumentException(string.Format("Unexpected record type: {0} at {1}", aRecordDescriptor.RecType, aLine));
            }
            // A record is colon, 8 header digits, two digits per data byte and two checksum
            // digits, e.g. RecLen 16 needs 1 + 8 + 32 + 2 = 43 characters.
            if (aSource.Length != (9 + (aRecordDescriptor.RecLen * 2) + 2))
            {
                throw new ArgumentException(string.Format("Char count mismatch: {0} at {1}", aSource.Length, aLine));
            }
            aRecordDescriptor.Data = Arrays.HexToByteArray((char[])(Arrays.Copy(aSource, 9, aRecordDescriptor.RecLen * 2)));
            // The checksum makes all record bytes sum to zero modulo 256.
            aRecordDescriptor.ChkSum = Tools.HexToByte(aSource[aSource.Length - 2], aSource[aSource.Length - 1]);
            byte lSum = 0;
            // The sum starts at index 1 and includes the checksum byte itself, so a valid line
            // ends at 0. For ":00000001FF", 00 + 00 + 00 + 01 + FF wraps to 0. The exact-length
            // check guarantees an odd length, so i + 1 never runs past the end.
            for (var i = 1; i < aSource.Length; i += 2) lSum = (byte)(lSum + Tools.HexToByte(aSource[i], aSource[i + 1]));
            if (lSum != 0)
            {
                throw new ArgumentException(string.Format("Checksum mismatch: {0:X2} at {1}", aRecordDescriptor.ChkSum, aLine));
            }
        }

        #endregion

        #region ProcessDataRecord

        private static void ProcessDataRecord(int aLine, TRecordDescriptor aRecordDescriptor, byte[] aBuffer)
        {
            for (int i = 0; i < aRecordDescriptor.RecLen; i++)
            {
                uint lAddress = aRecordDescriptor.ObtainAddress((byte)(i));
                // Every data byte must land inside the buffer; a byte beyond it aborts the load,
                // leaving earlier bytes already written.
                if (Tools.Between(lAddress, 0, aBuffer.Length - 1))
                {
                    aBuffer[lAddress] = aRecordDescriptor.Data[i];
                }
                else
                {
                    throw new ArgumentOutOfRangeException("aSource", string.Format("Address {0} out of range 0..{1} at {2}", lAddress, aBuffer.Length - 1, aLine));
                }
            }
        }

        #endregion

        #region ProcessEndOfFileRecord

        /// <summary>
        /// Nothing stops here. StringToBytes goes on processing any lines after an end-of-file
        /// record.
        /// </summary>
        private static void ProcessEndOfFileRecord(int aLine, TRecordDescriptor aRecordDescriptor, byte[] aBuffer)
        {
        }

        #endregion

        #region ProcessExtendedSegmentAddressRecord

        private static void ProcessExtendedSegmentAddressRecord(int aLine, TRecordDescriptor aRecordDescriptor)
        {
            if (aRecordDescriptor.Data.Length != 2)
            {
                throw new ArgumentException(string.Format("Data count mismatch: {0} at {1}", aRecordDescriptor.Data.Length, aLine));
            }
            // The segment is big-endian. Data bytes 0x12 and 0x34 give SBA 0x1234, which places
            // later data at base 0x12340.
            aRecordDescriptor.SBA = (ushort)((aRecordDescriptor.Data[0] << 8) | aRecordDescriptor.Data[1]);
            aRecordDescriptor.IsExtendedSegmentAddress = true;
        }

        #endregion

        #region ProcessStartSegmentAddressRecord

        private static void ProcessStartSegmentAddressRecord(int aLine, TRecordDescriptor aRecordDescriptor)
        {
            if (aRecordDescriptor.Data.Length != 4)
            {
                throw new ArgumentException(string.Format("Data count mismatch: {0} at {1}", aRecordDescriptor.Data.Length, aLine));
            }
            // The four bytes are assembled big-endian. ObtainAddress does not read this field, so
            // it has no effect on where data lands.
            aRecordDescriptor.StartSegmentAddress = (uint)(aRecordDescriptor.Data[0] << 24) | (uint)(aRecordDescriptor.Data[1] << 16) | (uint)(aRecordDescriptor.Data[2] << 8) | aRecordDescriptor.Data[3];
        }

        #endregion

        #region ProcessExtendedLinearAddressRecord

        private static void ProcessExtendedLinearAddressRecord(int aLine, TRecordDescriptor aRecordDescriptor)
        {
            if (aRecordDescriptor.Data.Length != 2)
            {
                throw new ArgumentException(string.Format("Data count mismatch: {0} at {1}", aRecordDescriptor.Data.Length, aLine));
            }
            // The two data bytes become the upper 16 bits of the address, e.g. 0x0801 gives base
            // 0x08010000.
            aRecordDescriptor.LBA = (uint)((aRecordDescriptor.Data[0] << 24) | (aRecordDescriptor.Data[1] << 16));
            aRecordDescriptor.IsExtendedLinearAddress = true;
        }

        #endregion

        #region ProcessLine

        /// <summary>
        /// Decoding must come first so that RecType and Data hold this line's values before the
        /// dispatch reads them.
        /// </summary>
        private static void ProcessLine(int aLine, Char[] aSource, TRecordDescriptor aRecordDescriptor, byte[] aBuffer)
        {
            ProcessRecordDescriptor(aLine, aSource, aRecordDescriptor);
            switch (aRecordDescriptor.RecType)
            {
                case 0: ProcessDataRecord(aLine, aRecordDescriptor, aBuffer); break;
                case 1: ProcessEndOfFileRecord(aLine, aRecordDescriptor, aBuffer); break;
                case 2: ProcessExtendedSegmentAddressRecord(aLine, aRecordDescriptor); break;
                case 3: ProcessStartSegmentAddressRecord(aLine, aRecordDescriptor); break;
                case 4: ProcessExtendedLinearAddressRecord(aLine, aRecordDescriptor); break;
                default: break;
            }
        }

        #endregion

        /// <summary>
        /// Fills the whole buffer with aFiller first, so unaddressed bytes keep it. One descriptor
        /// is shared across lines because address records change how later data records are placed.
        /// Empty lines are skipped; line numbers in errors count from 1.
        /// </summary>
        public static void StringToBytes(string aSource, byte[] aBuffer, byte aFiller)
        {
            // The fill happens before any line is parsed. If a later line throws, every byte not
            // yet written still holds aFiller.
            Arrays.Fill(aBuffer, aFiller);
            var lDescriptor = new TRecordDescriptor(aFiller);
            var lLines = Strings.TextToStringArray(aSource);
            for (int i = 0; i < lLines.Length; i++)
            {
                if (!string.IsNullOrEmpty(lLines[i])) ProcessLine(i + 1, lLines[i].ToCharArray(), lDescriptor, aBuffer);
            }
        }
    }
}
