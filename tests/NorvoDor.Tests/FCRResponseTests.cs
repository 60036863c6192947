/*
 * Builds register replies byte by byte and checks what FCRResponse's parsers make of them. Bcd and
 * Tlv encode values the way the replies carry them. Reply wraps the four common fields and any
 * extra tags in one message tag. Buffer copies the result into a larger zero-filled array, so each
 * parser must stop at the length it is given and not at the end of the array. Each test feeds one
 * reply to one Parse method and compares the decoded fields, or the FcrError it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IntegrationCore;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// The reply rules every command rests on, with replies built here byte by byte.
    /// </summary>
    public class FCRResponseTests
    {
        /// <summary>
        /// Packs value into len bytes of BCD, two decimal digits to a byte, most significant byte
        /// first, dividing value by 100 after each byte. Digits beyond len*2 are dropped. For
        /// example, Bcd(241231, 3) fills b[2]=0x31, then b[1]=0x12, then b[0]=0x24.
        /// </summary>
        static byte[] Bcd(long value, int len)
        {
            byte[] b = new byte[len];
            for (int i = len - 1; i >= 0; i--, value /= 100)
                b[i] = (byte)(((value / 10) % 10) << 4 | (value % 10));
            return b;
        }

        /// <summary>
        /// Writes a three-byte big-endian tag, then the length of the joined parts, then the parts.
        /// A length up to 0x7F takes one byte, a length up to 0xFF takes 0x81 and one byte, and a
        /// larger one takes 0x82 and two bytes, so 300 bytes of data get the length bytes 82 01 2C.
        /// </summary>
        static byte[] Tlv(int tag, params byte[][] parts)
        {
            byte[] data = parts.SelectMany(p => p).ToArray();
            List<byte> t = new List<byte> { (byte)(tag >> 16), (byte)(tag >> 8), (byte)tag };
            if (data.Length > 0xFF) t.AddRange(new byte[] { 0x82, (byte)(data.Length >> 8), (byte)data.Length });
            else if (data.Length > 0x7F) t.AddRange(new byte[] { 0x81, (byte)data.Length });
            else t.Add((byte)data.Length);
            t.AddRange(data);
            return t.ToArray();
        }

        static byte[] Ascii(string s) { return System.Text.Encoding.ASCII.GetBytes(s); }

        /// <summary>
        /// Every reply opens with sequence 7, the date 241231 as YYMMDD BCD, the time 235958 as
        /// HHMMSS BCD and the response code in ASCII, in that order, followed by the tags passed
        /// in.
        /// </summary>
        internal static byte[] Reply(int msgId, string code, params byte[][] tags)
        {
            return Tlv(msgId, new[] { Tlv(0xDF8208, Bcd(7, 3)), Tlv(0xDF8209, Bcd(241231, 3)), Tlv(0xDF820A, Bcd(235958, 3)),
                Tlv(0xDF820D, Ascii(code)) }.Concat(tags).ToArray());
        }

        static byte[] Buffer(byte[] reply)
        {
            byte[] buf = new byte[2048];
            Array.Copy(reply, buf, reply.Length);
            return buf;
        }

        /// <summary>
        /// The common fields are read from any reply. Code "06" maps to ReferenceNumberUsedBefore
        /// while the sale reference 41 is still read. A Z report whose DFE03A tag holds only three
        /// bytes fails, with a null ZBlock.
        /// </summary>
        [Fact]
        public void CommonFieldsAndResponseCode()
        {
            byte[] ok = Reply(0xFF8E02, "00");
            FCRResponse response = new FCRResponse();
            Assert.Equal(FcrError.None, response.ParseSettingDownload(Buffer(ok), ok.Length));
            Assert.Equal(7, response.Sequence);
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 58), response.TerminalDate);

            byte[] used = Reply(0xFF8E06, "06", Tlv(0xDFE008, Bcd(41, 3)));
            ResultDetails result = new FCRResponse().ParseSaleRequest(Buffer(used), used.Length);
            Assert.Equal(FcrError.ReferenceNumberUsedBefore, result.ResponseError);
            Assert.Equal(41, result.SaleRefNr);

            // Passed without Buffer, so this array ends exactly where the reply does.
            byte[] brokenZ = Reply(0xFF8E08, "00", Tlv(0xDFE03A, Bcd(241231, 3)));
            ZResponse z = new FCRResponse().ParseXZReport(brokenZ, brokenZ.Length);
            Assert.Equal(FcrError.ZCouldNotBeParsed, z.ResponseError);
            Assert.Null(z.ZBlock);
        }

        /// <summary>
        /// Each reply breaks one rule: a message id the key-lock parser does not take, a declared
        /// length shorter than the message, an inner block longer than its bytes, and a buffer with
        /// no message.
        /// </summary>
        [Fact]
        public void WrongIdAndBadLengthsAreErrors()
        {
            byte[] drawer = Reply(0xFF8E0C, "00");
            Assert.Equal(FcrError.UnexpectedMessageId, new FCRResponse().ParseKeyLock(Buffer(drawer), drawer.Length));

            byte[] cut = Reply(0xFF8E0E, "00");
            // Declaring six bytes fewer than the reply holds makes the parser see a message cut
            // short.
            Assert.Equal(FcrError.InvalidMessageLen, new FCRResponse().ParseRemoveSettings(Buffer(cut), cut.Length - 6));

            // The raw bytes open block DFE05C claiming 0x40 bytes, but only two bytes follow.
            byte[] overrun = Reply(0xFF8E0D, "00", new byte[] { 0xDF, 0xE0, 0x5C, 0x40, 1, 2 });
            // Sets the outer one-byte length to the bytes actually present, so only the inner
            // block overruns.
            overrun[3] = (byte)(overrun.Length - 4);
            Assert.Equal(FcrError.InvalidBlockLen, new FCRResponse().ParseSlipMsg(Buffer(overrun), overrun.Length));

            // A zero-filled buffer declared four bytes long holds no message to read.
            Assert.Equal(FcrError.InvalidMessagePacket, new FCRResponse().ParseCashier(new byte[2048], 4));
        }

        [Fact]
        public void SaleResultBlockReadsBcdAmountsDateAndBanks()
        {
            // The block's numbers are BCD, and its amounts carry two implied decimals. Bcd(123456,
            // 6) reads back as 1234.56, Bcd(1852, 6) as 18.52, and the bank amount 100000 as
            // 1000.00.
            byte[] block = new[] {
                Ascii("ST 10000001"), Bcd(3, 2), Bcd(12, 3), Bcd(250102, 3), Bcd(93005, 3),
                Bcd(12, 3), Bcd(3, 2), Bcd(1, 2),
                Bcd(123456, 6), Bcd(1852, 6), Bcd(23456, 6), Bcd(100000, 6), Bcd(0, 6), Bcd(0, 6),
                Bcd(1, 2), Bcd(500, 6), Bcd(250, 6), Bcd(0, 6), Bcd(0, 6),
                Bcd(1, 1), Bcd(62, 2), Bcd(1, 1), Bcd(3, 1), Bcd(0, 6), Bcd(949, 2), Bcd(100000, 6), Bcd(0, 6),
                new byte[] { 0x45, 0x12, 0, 0, 0x98, 0x07 } }.SelectMany(p => p).ToArray();
            // DFE05E's Bcd(700, 6) is the only source of the 7.00 other payment checked below.
            byte[] reply = Reply(0xFF8E06, "00", Tlv(0xDFE02A, block),
                Tlv(0xDFE04C, Bcd(1, 1), Bcd(2, 1), Bcd(500, 6)), Tlv(0xDFE05E, Bcd(1, 1), Bcd(3, 1), Bcd(700, 6)));

            ResultDetails result = new FCRResponse().ParseSaleResult(Buffer(reply), reply.Length);

            Assert.Equal(FcrError.None, result.ResponseError);
            Assert.Equal("ST 10000001", result.FiscalId);
            // 250102 and 93005 give 2025-01-02 09:30:05; three-byte BCD keeps the hour's leading
            // zero as 0x09.
            Assert.Equal(new DateTime(2025, 1, 2, 9, 30, 5), result.ReceiptDate);
            Assert.Equal(1234.56m, result.SaleAmount);
            Assert.Equal(18.52m, result.VatAmount);
            Assert.Equal(234.56m, result.CashPayment);
            Assert.Equal(2.50m, result.SubtotalDiscount);
            Assert.Equal(5.00m, result.ExchangeTotalPayInTL.Amount);
            BankPayment bank = Assert.Single(result.BankPayments);
            Assert.Equal(62, bank.AcquirerId);
            Assert.Equal(1000.00m, bank.Amount);
            // The six card bytes keep the first two and last two as digits and mask the middle: 45
            // 12 .. 98 07 show as 4512** **** ** **** 9807.
            Assert.Equal("4512** **** ** **** 9807", bank.CardNo);
            Assert.Equal(5.00m, Assert.Single(result.ExchangePayments).Amount);
            Assert.Equal(7.00m, Assert.Single(result.OtherPayments).Amount);

        }

        [Fact]
        public void SettingUploadUnpacksRecordsInLongForm()
        {
            // The section name fills 17 bytes, zero-padded after "EKMEK", and reads back without
            // the padding.
            byte[] name = new byte[17];
            Ascii("EKMEK").CopyTo(name, 0);
            List<byte[]> products = new List<byte[]> { Bcd(6, 1) };
            // Each product's barcode 869000000000+i is packed into 14 BCD digits. It reads back
            // with its two leading zeros gone.
            for (int i = 1; i <= 6; i++)
                products.AddRange(new[] { Bcd(869000000000 + i, 7), Bcd(i, 3), Bcd(2, 1), Bcd(0, 2), Bcd(12500, 4), Bcd(11, 1),
                    Ascii("URUN " + i.ToString("D6")), Bcd(225 * i, 6) });
            // The single byte 0x23 in DFE01D holds section 2 in its high nibble and VAT group 3 in
            // its low nibble. DFE01F's Bcd(1800, 2) reads as VAT rate 18.
            byte[] reply = Reply(0xFF8E09, "00", Tlv(0xDFE01A, Bcd(1, 2)), Tlv(0xDFE019, Bcd(2, 2)), Tlv(0xDFE004, Bcd(12, 3)),
                Tlv(0xDFE01D, Bcd(1, 1), Bcd(23, 1), name, Bcd(125, 6)), Tlv(0xDFE01F, Bcd(1, 1), Bcd(4, 1), Bcd(1800, 2)),
                Tlv(0xDFE01B, products.ToArray()));
            Assert.True(reply.Length > 255);

            SettingData settings = new SettingData();
            Assert.Equal(FcrError.None, new FCRResponse().ParseSettingUpload(Buffer(reply), reply.Length, settings));

            Assert.Equal(2, settings.BlockCount);
            Assert.Equal(12, settings.HeadItems.ProductVersion);
            CrSection section = Assert.Single(settings.Sections);
            Assert.Equal(2, section.SectionId);
            Assert.Equal(3, section.VatGroup);
            Assert.Equal("EKMEK", section.Name);
            Assert.Equal(18, Assert.Single(settings.VatGroups).VatRate);
            Assert.Equal(6, settings.Products.Count);
            Assert.Equal("869000000004", settings.Products[3].Barcode);
            Assert.Equal("URUN 000004", settings.Products[3].ProductName);
            // Product 4's price is 225*4 = 900, read with two decimals as 9.00. Its stock of 12500
            // reads as 12.5, with three decimals.
            Assert.Equal(9.00m, settings.Products[3].Price);
            Assert.Equal(12.5m, settings.Products[3].Stock);
        }
    }
}
