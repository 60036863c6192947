using System;
using System.Collections.Generic;
using System.Text;

namespace IntegrationCore
{
    /// <summary>
    /// Byte helpers shared by the request builder and the reply parser. Tags are BER-TLV: a first
    /// byte with its low 5 bits set is followed by more tag bytes while bit 8 is set, so DF8208 is
    /// three bytes and DF02 two. Lengths are BER definite lengths: one byte up to 0x7F, or 0x81 nn,
    /// or 0x82 nn nn. Numbers are packed BCD, high nibble first, big-endian.
    /// </summary>
    internal static class UtilGMP
    {
        private static Encoding defaultEncoding = Encoding.GetEncoding(1254);

        /// <summary>
        /// Windows-1254 (Turkish); it keeps "€" (0x80), the e-archive invoice marker, apart from the
        /// other markers.
        /// </summary>
        internal static Encoding DefaultEncoding
        {
            get { return defaultEncoding; }
        }

        /// <summary>
        /// Tag, then the length len, then value as len bytes of packed BCD.
        /// </summary>
        internal static List<byte> GetNumberInTLV(int tag, int len, long value)
        {
            return GetDataInTLV(tag, ConvertIntToBCD(value, len));
        }

        /// <summary>
        /// Tag, then the BER length of data, then data. Used for containers and data tags alike.
        /// </summary>
        internal static List<byte> GetDataInTLV(int tag, List<byte> data)
        {
            List<byte> tlv = HexToByteArray(tag);
            int len = data.Count;
            if (len > 0xFF)
            {
                tlv.Add(0x82);
                tlv.Add((byte)(len >> 8));
            }
            else if (len > 0x7F)
            {
                tlv.Add(0x81);
            }
            tlv.Add((byte)len);
            tlv.AddRange(data);
            return tlv;
        }

        /// <summary>
        /// Hex dump of the first hexCharCount / 2 bytes, 16 bytes a line.
        /// </summary>
        internal static List<string> DebugMessage(List<byte> msg, int hexCharCount)
        {
            List<string> lines = new List<string>();
            int count = Math.Min(msg.Count, hexCharCount / 2);
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                line.AppendFormat("{0:X2} ", msg[i]);
                if (i % 16 == 15 || i == count - 1)
                {
                    lines.Add(line.ToString());
                    line.Clear();
                }
            }
            return lines;
        }

        /// <summary>
        /// value as byteLen bytes of packed BCD, zero-padded on the left; digits beyond the width
        /// are dropped.
        /// </summary>
        internal static List<byte> ConvertIntToBCD(long value, int byteLen)
        {
            byte[] bcd = new byte[byteLen];
            for (int i = byteLen - 1; i >= 0; i--)
            {
                int low = (int)(value % 10);
                value /= 10;
                int high = (int)(value % 10);
                value /= 10;
                bcd[i] = (byte)((high << 4) | low);
            }
            return new List<byte>(bcd);
        }

        /// <summary>
        /// value written big-endian without leading zero bytes: 0xFF8A0A gives FF 8A 0A.
        /// </summary>
        internal static List<byte> HexToByteArray(int value)
        {
            List<byte> bytes = new List<byte>();
            uint rest = (uint)value;
            do
            {
                bytes.Insert(0, (byte)(rest & 0xFF));
                rest >>= 8;
            } while (rest != 0);
            return bytes;
        }

        /// <summary>
        /// len bytes read big-endian into an int: FF 8E 06 gives 0xFF8E06.
        /// </summary>
        internal static int ByteArrayToHex(byte[] data, int index, int len)
        {
            int value = 0;
            for (int i = 0; i < len; i++)
            {
                value = (value << 8) | data[index + i];
            }
            return value;
        }

        /// <summary>
        /// Reads a BER-TLV tag; nextIndex points past it.
        /// </summary>
        internal static int GetTag(byte[] data, int index, out int nextIndex)
        {
            int tag = data[index++];
            if ((tag & 0x1F) == 0x1F)
            {
                byte next;
                do
                {
                    next = data[index++];
                    tag = (tag << 8) | next;
                } while ((next & 0x80) != 0 && index < data.Length);
            }
            nextIndex = index;
            return tag;
        }

        /// <summary>
        /// Reads a BER length; returns -1 for a form it can't read (0x80, or more than two length
        /// bytes).
        /// </summary>
        internal static int GetLength(byte[] data, int index, out int nextIndex)
        {
            int first = data[index++];
            int len = first;
            if (first > 0x82 || first == 0x80)
            {
                len = -1;
            }
            else if (first == 0x81)
            {
                len = data[index++];
            }
            else if (first == 0x82)
            {
                len = (data[index] << 8) | data[index + 1];
                index += 2;
            }
            nextIndex = index;
            return len;
        }

        internal static int ConvertBcdToInt(byte[] data, int index, int len)
        {
            return (int)ConvertBcdToLong(data, index, len);
        }

        internal static long ConvertBcdToLong(byte[] data, int index, int len)
        {
            long value = 0;
            for (int i = 0; i < len; i++)
            {
                value = value * 100 + (data[index + i] >> 4) * 10 + (data[index + i] & 0x0F);
            }
            return value;
        }

        /// <summary>
        /// The BCD integer divided by 10^decimals: 6 bytes with 2 decimals for amounts, 4 with 3 for
        /// stock, 6 with 4 for exchange rates.
        /// </summary>
        internal static decimal ConvertBcdToDecimal(byte[] data, int index, int len, int decimals)
        {
            decimal value = ConvertBcdToLong(data, index, len);
            for (int i = 0; i < decimals; i++)
            {
                value /= 10;
            }
            return value;
        }

        /// <summary>
        /// Three BCD bytes YYMMDD (year 2000 on); nextIndex points past them. An impossible date
        /// gives DateTime.MinValue.
        /// </summary>
        internal static DateTime GetDateFromBcd(byte[] data, int index, out int nextIndex)
        {
            nextIndex = index + GMPConstants.LEN_DATE;
            try
            {
                return new DateTime(2000 + ConvertBcdToInt(data, index, 1), ConvertBcdToInt(data, index + 1, 1), ConvertBcdToInt(data, index + 2, 1));
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Three BCD bytes HHMMSS added to the date part of date; nextIndex points past them.
        /// </summary>
        internal static DateTime AddTimeFromBcd(byte[] data, int index, out int nextIndex, DateTime date)
        {
            nextIndex = index + GMPConstants.LEN_TIME;
            return date.Date.AddHours(ConvertBcdToInt(data, index, 1)).AddMinutes(ConvertBcdToInt(data, index + 1, 1)).AddSeconds(ConvertBcdToInt(data, index + 2, 1));
        }

        internal static byte[] GetBytesFromOffset(byte[] data, int offset, int len)
        {
            byte[] bytes = new byte[len];
            Array.Copy(data, offset, bytes, 0, len);
            return bytes;
        }
    }
}
