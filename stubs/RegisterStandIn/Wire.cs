// Stand-in for the fiscal cash register: byte-level helpers (BCD, BER-TLV, fixed text).
// It does not use the IntegrationCore library; these helpers are its own copy of the format.
using System;
using System.Collections.Generic;
using System.Text;

namespace RegisterStandIn
{
    /// <summary>
    /// Packed BCD (high nibble first), BER-TLV tags (multi-byte when the low 5 bits of the first
    /// byte are set) and BER lengths (short form, 81 nn, 82 nn nn), cp1254 text padded with 0x00.
    /// </summary>
    internal static class Wire
    {
        internal static readonly Encoding Text = Encoding.GetEncoding(1254);

        /// <summary>value as len bytes of BCD; negative gives 0, too large gives all nines.</summary>
        internal static byte[] Bcd(long value, int len)
        {
            byte[] b = new byte[len];
            if (value < 0) value = 0;
            long max = 1;
            for (int i = 0; i < len * 2 && max < 1000000000000000000L; i++) max *= 10;
            if (value >= max) value = max - 1;
            for (int i = len - 1; i >= 0; i--)
            {
                int lo = (int)(value % 10); value /= 10;
                int hi = (int)(value % 10); value /= 10;
                b[i] = (byte)((hi << 4) | lo);
            }
            return b;
        }

        internal static byte[] Amount(decimal value, int len = 6, int decimals = 2)
        {
            decimal scaled = Math.Round(value * Pow10(decimals), 0, MidpointRounding.AwayFromZero);
            return Bcd((long)scaled, len);
        }

        internal static long ReadBcd(byte[] d, int off, int len)
        {
            long v = 0;
            for (int i = 0; i < len; i++)
            {
                int hi = (d[off + i] >> 4) & 0x0F, lo = d[off + i] & 0x0F;
                v = v * 100 + (hi > 9 ? 0 : hi) * 10 + (lo > 9 ? 0 : lo);
            }
            return v;
        }

        internal static int ReadInt(byte[] d, int off, int len) { return (int)ReadBcd(d, off, len); }

        internal static decimal ReadAmount(byte[] d, int off, int len, int decimals = 2)
        {
            return ReadBcd(d, off, len) / Pow10(decimals);
        }

        private static decimal Pow10(int n)
        {
            decimal p = 1;
            for (int i = 0; i < n; i++) p *= 10;
            return p;
        }

        /// <summary>s in cp1254, cut to width bytes and padded with pad (0x00; spaces for the printed names of
        /// the bank list and Z detail, which the library reads untrimmed).</summary>
        internal static byte[] Fixed(string s, int width, byte pad = 0)
        {
            byte[] b = new byte[width];
            for (int i = 0; i < width; i++) b[i] = pad;
            byte[] t = Text.GetBytes(s ?? "");
            Array.Copy(t, b, Math.Min(t.Length, width));
            return b;
        }

        internal static string ReadText(byte[] d, int off, int len)
        {
            return Text.GetString(d, off, len).Trim('\0');
        }

        private static void PutTag(List<byte> o, int tag)
        {
            if ((tag & 0xFF0000) != 0) o.Add((byte)(tag >> 16));
            if ((tag & 0xFFFF00) != 0) o.Add((byte)(tag >> 8));
            o.Add((byte)tag);
        }

        private static void PutLen(List<byte> o, int len)
        {
            if (len < 0x80) o.Add((byte)len);
            else if (len < 0x100) { o.Add(0x81); o.Add((byte)len); }
            else { o.Add(0x82); o.Add((byte)(len >> 8)); o.Add((byte)len); }
        }

        internal static void Tlv(List<byte> o, int tag, IList<byte> data)
        {
            PutTag(o, tag);
            PutLen(o, data.Count);
            foreach (byte b in data) o.Add(b);
        }

        internal static void TlvBcd(List<byte> o, int tag, int len, long value) { Tlv(o, tag, Bcd(value, len)); }

        internal static void TlvText(List<byte> o, int tag, string s) { Tlv(o, tag, Text.GetBytes(s)); }

        /// <summary>Reads a BER-TLV tag at i and moves i past it.</summary>
        internal static int ReadTag(byte[] d, ref int i)
        {
            int tag = d[i++];
            if ((tag & 0x1F) == 0x1F)
            {
                byte b;
                do
                {
                    b = d[i++];
                    tag = (tag << 8) | b;
                } while ((b & 0x80) != 0);
            }
            return tag;
        }

        /// <summary>Reads a BER length at i and moves i past it; -1 when the form is not supported.</summary>
        internal static int ReadLen(byte[] d, ref int i)
        {
            int b = d[i++];
            if (b < 0x80) return b;
            int n = b & 0x7F;
            if (n == 0 || n > 3) return -1;
            int len = 0;
            for (int k = 0; k < n; k++) len = (len << 8) | d[i++];
            return len;
        }
    }

    /// <summary>
    /// A request: a 3-byte message id, a BER length, then a flat list of data TLVs.
    /// </summary>
    internal class Message
    {
        internal int Id;
        internal readonly List<KeyValuePair<int, byte[]>> Fields = new List<KeyValuePair<int, byte[]>>();

        /// <summary>Parses a whole request; throws FormatException when it is malformed.</summary>
        internal static Message Parse(byte[] d, int count)
        {
            if (count < 4) throw new FormatException("short message");
            Message m = new Message();
            m.Id = (d[0] << 16) | (d[1] << 8) | d[2];
            int i = 3;
            int len = Wire.ReadLen(d, ref i);
            if (len < 0 || i + len > count) throw new FormatException("bad message length");
            int end = i + len;
            while (i < end)
            {
                int tag = Wire.ReadTag(d, ref i);
                int tl = Wire.ReadLen(d, ref i);
                if (tl < 0 || i + tl > end) throw new FormatException("bad field length");
                byte[] v = new byte[tl];
                Array.Copy(d, i, v, 0, tl);
                i += tl;
                m.Fields.Add(new KeyValuePair<int, byte[]>(tag, v));
            }
            return m;
        }

        internal byte[] Get(int tag)
        {
            foreach (var f in Fields) if (f.Key == tag) return f.Value;
            return null;
        }

        internal List<byte[]> All(int tag)
        {
            List<byte[]> l = new List<byte[]>();
            foreach (var f in Fields) if (f.Key == tag) l.Add(f.Value);
            return l;
        }

        internal bool Has(int tag) { return Get(tag) != null; }

        /// <summary>BCD value of a field, or fallback when the field is missing.</summary>
        internal long Number(int tag, long fallback)
        {
            byte[] v = Get(tag);
            return v == null ? fallback : Wire.ReadBcd(v, 0, v.Length);
        }
    }
}
