/*
 * Turns a raw NfcRecord into a typed result. Decode chooses the path by version: V1 gives a
 * four-byte product value and its Base32 product code, while V2 and V3 give an encoding, a toy
 * type, a 56-bit toy code and a check computed through ValidatorTable. Decode returns null for a
 * null record, an unknown version or data of the wrong length. A V2 or V3 record of the right
 * length whose check byte does not match still comes back, with Valid false, and NfcBase.AddRecord
 * broadcasts only Valid results. The nested Base32 helper packs bits starting from the least
 * significant bit, using its own 32-character alphabet.
 */
using System;
using System.Text;

/// <summary>
/// There are two different versions or protocols for scanning toys.
/// This class will decode both those versions in the data.
/// </summary>
namespace Nfc
{
    public class NfcRecordDecoder
    {
        /// <summary>
        /// Holds 256 entries, so any byte value is a valid index; DecodeV2 uses it twice as a
        /// byte-for-byte substitution.
        /// </summary>
        static readonly byte[] ValidatorTable = new byte[] {
            0xb0, 0xe5, 0xeb, 0xf5, 0x70, 0x06, 0x50, 0xa6, 0xe4, 0xc9, 0xfa, 0x81, 0x9a, 0xe7, 0x00, 0xcc,
            0x41, 0xaa, 0x9d, 0x6f, 0xf6, 0x1c, 0x8a, 0x1f, 0x69, 0x7b, 0x0f, 0xf7, 0x27, 0x38, 0xa7, 0xf8,
            0x55, 0x98, 0xed, 0x20, 0xfe, 0x71, 0x6a, 0x5c, 0x3c, 0x93, 0xad, 0x35, 0x53, 0x82, 0xdc, 0xbe,
            0x66, 0x15, 0xee, 0xd1, 0x31, 0xc7, 0x3d, 0x90, 0x52, 0xc6, 0x84, 0xf0, 0xf4, 0x56, 0x7d, 0xab,
            0x1e, 0x02, 0x2b, 0x03, 0xf3, 0xd8, 0xcb, 0xc5, 0x3e, 0x42, 0x33, 0x5f, 0x6c, 0x54, 0xc1, 0xe2,
            0x97, 0x4a, 0x88, 0x0e, 0x46, 0xcf, 0xbc, 0x87, 0x5b, 0x5a, 0xc2, 0x2d, 0xe6, 0x78, 0x64, 0xde,
            0x12, 0x01, 0x16, 0x4f, 0x57, 0xda, 0xbf, 0x8c, 0x40, 0x22, 0x96, 0xec, 0x95, 0xd6, 0x24, 0xff,
            0x05, 0x9c, 0x51, 0xa5, 0xc4, 0x72, 0x65, 0x48, 0x37, 0xa2, 0xa1, 0x9b, 0x14, 0x9f, 0xdb, 0xba,
            0xd4, 0x49, 0x45, 0x6d, 0x39, 0x76, 0x8f, 0xb6, 0x80, 0xfd, 0xc3, 0x1d, 0x32, 0xce, 0xef, 0x79,
            0x2c, 0xbd, 0x28, 0x4c, 0x1b, 0xb5, 0x11, 0xa0, 0x92, 0xc0, 0x10, 0xaf, 0x36, 0x26, 0x74, 0xa4,
            0x3f, 0xd3, 0x13, 0x47, 0x8d, 0xb4, 0xb8, 0x86, 0x08, 0x94, 0x23, 0xd2, 0xa8, 0x43, 0x0c, 0x68,
            0xb2, 0x25, 0x67, 0x58, 0x75, 0x8e, 0xa3, 0x19, 0x3a, 0xb1, 0xdd, 0x7a, 0x61, 0xe8, 0x7e, 0x5e,
            0x89, 0x21, 0xe9, 0x6b, 0xc8, 0xb3, 0xf1, 0x77, 0x09, 0xa9, 0x44, 0x85, 0x9e, 0x3b, 0xfc, 0x4e,
            0xca, 0xb7, 0x04, 0x17, 0xd5, 0x29, 0x2f, 0xbb, 0x30, 0xfb, 0x0b, 0xe3, 0xe1, 0x4d, 0x2e, 0x1a,
            0x18, 0xd7, 0x60, 0x83, 0x6e, 0xae, 0xb9, 0x07, 0x59, 0xea, 0x5d, 0xd9, 0x62, 0x0d, 0x91, 0xf2,
            0xac, 0x7f, 0xd0, 0xcd, 0xe0, 0x63, 0x7c, 0x4b, 0xf9, 0x2a, 0x34, 0x99, 0x8b, 0x0a, 0xdf, 0x73
        };

        public static DecodedRecord Decode(NfcRecord record)
        {
            if (record == null)
                return null;
            DecodedRecord result = null;

            // VERSION_UNKNOWN and any other value match no case, so result stays null.
            switch (record.Version)
            {
            case Version.VERSION_V1:
                result = DecodeV1(record);
                break;
            case Version.VERSION_V2:
            case Version.VERSION_V3:
                result = DecodeV2(record);
                break;
            }

            return result;
        }

        internal static class Base32
        {
            /// <summary>
            /// Each character's position in this string is its 5-bit value.
            /// </summary>
            private const string BASE32_VALID_CHARS = "QAZ2WSX3EDC4RFV5TGB6YHN7UJM8K9LP";

            public static string GetStringFromBase32(byte[] bytes)
            {
                // Sets capacity to ceil(bits / 5), for example 7 for four bytes; this is only a
                // hint.
                StringBuilder sb = new StringBuilder((int)(Math.Ceiling(bytes.Length * 8.0 / 5.0)));

                byte b;
                // index is the bit position just past the next 5-bit group in the current byte,
                // and groups are taken from bit 0 upward.
                int i = 0, index = 5;
                while (i < bytes.Length)
                {
                    // The group crosses into the next byte: take the top bits of this byte and
                    // fill the rest from the low bits of the next. For example, at index 10 this
                    // takes the top 3 bits of byte 0 and the low 2 bits of byte 1, and index
                    // becomes 7.
                    if (index > 8)
                    {
                        //take 5 so we can have rest
                        b = (byte)(bytes[i++] >> (index - 5));
                        // When no next byte exists, the partial group is not emitted, so four
                        // bytes give six characters covering the low 30 bits.
                        if (i == bytes.Length)
                            break;
                        b = (byte)(((byte)(bytes[i] << (16 - index)) >> 3) | b);
                        index -= 3;
                    }
                    else if (index == 8)
                    {
                        // At index 8 the group is exactly the top 5 bits, so the reader moves to
                        // the next byte.
                        b = (byte)(bytes[i++] >> 3);
                        index -= 3;
                    }
                    else
                    {
                        // The left shift drops the bits at and above index and the right shift
                        // drops the bits below the group; at index 7 this yields bits 2 to 6.
                        b = (byte)((byte)(bytes[i] << (8 - index)) >> 3);
                        index += 5;
                    }
                    sb.Append(BASE32_VALID_CHARS[b]);
                }

                return sb.ToString();
            }

            public static bool IsValidBase32(string str)
            {
                // An empty string returns true.
                foreach (char c in str)
                    if (BASE32_VALID_CHARS.IndexOf(c) == -1)
                        return false;
                return true;
            }

            public static byte[] GetBytesFromBase32(string str)
            {
                // Rounds down, so trailing bits that do not fill a byte are dropped; six
                // characters give 3 bytes.
                int outputBytes = (str.Length * 5) / 8;
                byte[] buffer = new byte[outputBytes];

                //test if only 1 byte output (dual char input)
                if (str.Length < 3)
                {
                    // The first character fills the low 5 bits, the second is shifted up by 5, and
                    // the byte cast keeps only its low 3 bits.
                    buffer[0] = (byte)(BASE32_VALID_CHARS.IndexOf(str[0]) | (BASE32_VALID_CHARS.IndexOf(str[1]) << 5));
                    return buffer;
                }

                //build buffer using bit ops:
                int buff = (BASE32_VALID_CHARS.IndexOf(str[0])) | (BASE32_VALID_CHARS.IndexOf(str[1]) << 5);
                int bitsLeft = 10;
                int j = 2;
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = (byte)buff;
                    buff >>= 8;
                    bitsLeft -= 8;
                    // Refills while fewer than 8 bits are buffered. For six characters, bitsLeft
                    // goes 10, 2, 12, 4, 9, 1, 6 across the three bytes written.
                    while (bitsLeft < 8 && j < str.Length)
                    {
                        buff |= BASE32_VALID_CHARS.IndexOf(str[j++]) << bitsLeft;
                        bitsLeft += 5;
                    }
                }

                return buffer;
            }
        }

        private static DecodedV1 DecodeV1(NfcRecord record)
        {
            byte[] data = record.Data;
            // Any length other than exactly 4 returns null.
            bool valid = (data.Length == 4);
            if (!valid)
                return null;
            int len = Math.Min(4, data.Length);
            byte[] modifiedData = new byte[len];
            // The copy means the result's Data does not share the record's array.
            Buffer.BlockCopy(data, 0, modifiedData, 0, len);

            // BitConverter reads the bytes in the machine's byte order.
            uint productValue = BitConverter.ToUInt32(modifiedData, 0);

            string productCode = Base32.GetStringFromBase32(modifiedData);

            DecodedV1 result = null;
            if (valid)
                result = new DecodedV1(productValue, productCode, valid, modifiedData);
            return result;
        }

        private static DecodedV2 DecodeV2(NfcRecord record)
        {
            // Accepts 12 or 24 bytes, but only bytes 0 to 11 are read.
            bool valid = (record.Data != null && (record.Data.Length == 12 || record.Data.Length == 24) &&
                (record.Version == Version.VERSION_V2 || record.Version == Version.VERSION_V3));
            if (valid)
            {
                byte[] data = record.Data;
                // Fields are little-endian. Bytes 4 to 10 holding 01 02 03 04 05 06 07 give
                // toyCode 0x0007060504030201.
                ushort encoding = (ushort)((data[1] << 8) | (data[0]));
                ushort toyType = (ushort)((data[3] << 8) | (data[2]));
                ulong toyCode = ((ulong)((data[10] << 16) | (data[9] << 8) | data[8]) << 32) |
                    (uint)((data[7] << 24) | (data[6] << 16) | (data[5] << 8) | data[4]);
                DecodedV2 result = null;

                byte a = (byte)(toyType & 0xFF);
                byte b = (byte)((toyType >> 8) & 0xFF);
                // key1 XORs both bytes of toyType together with a fixed constant.
                byte key1 = (byte)((a ^ b ^ 0x6D) & 0xFF);
                // XORs the inverted low byte of toyCode with the bytes starting at bit offsets 5,
                // 12, 20, 27, 32, 40 and 48 and with a fixed constant, masking each to one byte.
                byte key2a = (byte)(((~(byte)(toyCode & 0xFF) & 0xFF) ^
                        (byte)((toyCode >> 5) & 0xFF) ^
                        (byte)((toyCode >> 12) & 0xFF) ^
                        (byte)((toyCode >> 20) & 0xFF) ^ 0x92 ^
                        (byte)((toyCode >> 27) & 0xFF) ^
                        (byte)((toyCode >> 32) & 0xFF) ^
                        (byte)((toyCode >> 40) & 0xFF) ^
                        (byte)((toyCode >> 48) & 0xFF)) & 0xFF);
                byte key2b = ValidatorTable[key2a];
                // All operands are bytes, so the index stays within 0 to 255. The constant in key1
                // is applied again here, so the index equals key2b ^ a ^ b.
                byte validate = ValidatorTable[key2b ^ key1 ^ 0x6D];
                // Byte 11 is the stored check byte; a mismatch only sets Valid false.
                bool computedValid = data[11] == validate;

                // Passes record.Data itself, so the result and the record share one array.
                result = new DecodedV2(encoding, toyType, toyCode, computedValid, data, record.Version);
                return result;
            }
            else
                return null;
        }

        /// <summary>
        /// Common fields for both result kinds; V1 fixes its version, while V2 takes the version
        /// from the record.
        /// </summary>
        public class DecodedRecord
        {
            private Version version;
            private bool valid;
            private byte[] data;

            internal DecodedRecord(bool valid, byte[] data, Version version)
            {
                this.valid = valid;
                this.data = data;
                this.version = version;
            }

            public Version Version
            {
                get { return version; }
            }

            public bool Valid
            {
                get { return valid; }
            }

            public byte[] Data
            {
                get { return data; }
            }
        }

        public class DecodedV1 : DecodedRecord
        {
            private uint productValue;
            private string productCode = "";

            internal DecodedV1(uint productValue, string productCode, bool valid, byte[] data)
                : base(valid, data, global::Nfc.Version.VERSION_V1)
            {
                this.productValue = productValue;
                this.productCode = productCode;
            }

            public string ProductCode
            {
                get { return productCode; }
            }

            public uint ProductValue
            {
                get { return productValue; }
            }
        }

        public class DecodedV2 : DecodedRecord
        {
            /// <summary>
            /// Holds bytes 0 and 1 of the data, exposed through Encoding.
            /// </summary>
            private ushort encodingVersion;
            private ushort toyType;
            private ulong toyCode;

            internal DecodedV2(ushort encoding, ushort toyType, ulong toyCode, bool valid, byte[] data, Version version) :
                base(valid, data, version)
            {
                this.encodingVersion = encoding;
                this.toyType = toyType;
                this.toyCode = toyCode;
            }

            public ushort Encoding
            {
                get { return encodingVersion; }
            }

            public ushort ToyType
            {
                get { return toyType; }
            }

            public ulong ToyCode
            {
                get { return toyCode; }
            }
        }
    }
}
