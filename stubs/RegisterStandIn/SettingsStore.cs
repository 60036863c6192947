// Stand-in for the fiscal cash register: the settings it holds (kept from settings download and
// the bulk product file, returned by settings upload, cleared by remove settings).
using System;
using System.Collections.Generic;

namespace RegisterStandIn
{
    internal class Product
    {
        internal long Barcode; internal int Plu, Section, SubCategory; internal decimal Stock, Price; internal string Name = "";
    }
    internal class Section { internal int Id, VatGroup; internal string Name = ""; internal decimal Price; }
    internal class VatGroup { internal int No, RateX100; }
    internal class Header { internal int No; internal string Text = ""; }
    internal class Cashier { internal int Id; internal string Name = "", Password = ""; }
    internal class Exchange { internal int Id; internal string Name = ""; internal decimal Rate; }
    internal class OtherPayType { internal int Id; internal string Name = ""; }

    /// <summary>
    /// Record layouts are those of the library's settings upload parser (FCRResponse.OnSettingUpload),
    /// which the settings download and the bulk file use too:
    /// product 7 barcode + 3 PLU + 1 section + 2 sub-category + 4 stock (3 dec) + 1 name length
    /// (BCD, below 2 means 11) + name + 6 price; section 1 (id*10+VAT group) + 17 name area + 6 price;
    /// VAT 1 no + 2 rate*100; header 1 no + 24 text; cashier 2 id + 16 name + 10 password (count 2
    /// bytes); exchange 1 id + 6 name + 6 rate (4 dec); other payment type 1 id + 15 name.
    /// </summary>
    internal class SettingsStore
    {
        private const int TagProductVersion = 0xDFE004, TagSectionVersion = 0xDFE005, TagVatVersion = 0xDFE006;
        private const int TagBlockCount = 0xDFE019, TagBlockNr = 0xDFE01A;
        private const int TagProducts = 0xDFE01B, TagSections = 0xDFE01D, TagVat = 0xDFE01F;
        private const int TagHeaders = 0xDFE04A, TagCashiers = 0xDFE04B, TagExchanges = 0xDFE04C;
        private const int TagOtherSettings = 0xDFE04D, TagOtherPay = 0xDFE05E;
        /// <summary>Upper bound for the list part of one upload reply, so a reply stays under 2048 bytes.</summary>
        private const int UploadBudget = 1800;

        internal int ProductVersion, SectionVersion, VatVersion;
        internal List<Product> Products = new List<Product>();
        internal List<Section> Sections = new List<Section>();
        internal List<VatGroup> VatGroups = new List<VatGroup>();
        internal List<Header> Headers = new List<Header>();
        internal List<Cashier> Cashiers = new List<Cashier>();
        internal List<Exchange> Exchanges = new List<Exchange>();
        internal List<OtherPayType> OtherPayTypes = new List<OtherPayType>();
        /// <summary>Other settings block as received (13 bytes: limit 6, discount 2, surcharge 2, stock 1, quality 2).</summary>
        private byte[] OtherSettings;
        /// <summary>Upload blocks built from the settings above; null after any change.</summary>
        private List<List<byte>> uploadBlocks;

        internal Section FindSection(int id) { return Sections.Find(s => s.Id == id); }
        internal Product FindProduct(int plu) { return Products.Find(p => p.Plu == plu); }
        internal Product FindProductByName(string name)
        {
            return Products.Find(p => string.Equals(p.Name.Trim(), (name ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }
        internal VatGroup FindVat(int no) { return VatGroups.Find(v => v.No == no); }
        internal Exchange FindExchange(int id) { return Exchanges.Find(e => e.Id == id); }

        /// <summary>
        /// One settings download block. Products are merged by PLU (the program sends only the rows
        /// it flagged); every other list that is present replaces the held list. Returns the error code.
        /// </summary>
        internal string Download(Message m)
        {
            uploadBlocks = null;
            if (!m.Has(TagBlockCount)) return "10";
            if (!m.Has(TagBlockNr)) return "11";
            long count = m.Number(TagBlockCount, 0), nr = m.Number(TagBlockNr, 0);
            if (count == 0) return "21";
            if (nr < 1 || nr > count) return "43";
            if (!m.Has(TagSectionVersion)) return "12";
            if (!m.Has(TagVatVersion)) return "13";
            if (!m.Has(TagProductVersion)) return "14";
            ProductVersion = (int)m.Number(TagProductVersion, 0);
            SectionVersion = (int)m.Number(TagSectionVersion, 0);
            VatVersion = (int)m.Number(TagVatVersion, 0);
            foreach (byte[] v in m.All(TagProducts))
            {
                int cur = 1;
                foreach (Product p in ReadProducts(v, ref cur, Wire.ReadInt(v, 0, 1)))
                {
                    int at = Products.FindIndex(x => x.Plu == p.Plu);
                    if (at >= 0) Products[at] = p;
                    else Products.Add(p);
                }
            }
            byte[] b;
            if ((b = m.Get(TagSections)) != null) Sections = ReadList(b, 1, 24, (d, cur) => new Section
            {
                Id = Wire.ReadInt(d, cur, 1) / 10, VatGroup = Wire.ReadInt(d, cur, 1) % 10,
                Name = Wire.ReadText(d, cur + 1, 11), Price = Wire.ReadAmount(d, cur + 18, 6)
            });
            if ((b = m.Get(TagVat)) != null) VatGroups = ReadList(b, 1, 3, (d, cur) => new VatGroup { No = Wire.ReadInt(d, cur, 1), RateX100 = Wire.ReadInt(d, cur + 1, 2) });
            if ((b = m.Get(TagHeaders)) != null) Headers = ReadList(b, 1, 25, (d, cur) => new Header { No = Wire.ReadInt(d, cur, 1), Text = Wire.ReadText(d, cur + 1, 24) });
            if ((b = m.Get(TagCashiers)) != null) Cashiers = ReadList(b, 2, 28, (d, cur) =>
                new Cashier { Id = Wire.ReadInt(d, cur, 2), Name = Wire.ReadText(d, cur + 2, 16), Password = Wire.ReadText(d, cur + 18, 10) });
            if ((b = m.Get(TagExchanges)) != null) Exchanges = ReadList(b, 1, 13, (d, cur) =>
                new Exchange { Id = Wire.ReadInt(d, cur, 1), Name = Wire.ReadText(d, cur + 1, 6), Rate = Wire.ReadAmount(d, cur + 7, 6, 4) });
            if ((b = m.Get(TagOtherPay)) != null) OtherPayTypes = ReadList(b, 1, 16, (d, cur) => new OtherPayType { Id = Wire.ReadInt(d, cur, 1), Name = Wire.ReadText(d, cur + 1, 15) });
            if ((b = m.Get(TagOtherSettings)) != null) OtherSettings = b;
            return "00";
        }

        /// <summary>
        /// Bulk product file body (after FF8A0A): 3 BCD version, 3 BCD count, product records.
        /// Replaces all products. Records cut short at the end are dropped.
        /// </summary>
        internal string Bulk(byte[] d, int count)
        {
            uploadBlocks = null;
            if (count < 9) return "09";
            int version = Wire.ReadInt(d, 3, 3);
            int n = Wire.ReadInt(d, 6, 3);
            int cur = 9;
            List<Product> list = new List<Product>();
            try
            {
                for (int i = 0; i < n && cur < count; i++)
                {
                    int at = cur;
                    List<Product> one = ReadProducts(d, ref at, 1);
                    if (at > count) break;
                    list.AddRange(one);
                    cur = at;
                }
            }
            catch (IndexOutOfRangeException) { }
            Products = list;
            ProductVersion = version;
            return "00";
        }

        /// <summary>SettingItem bits: 1/2/4 versions, 8 products, 0x10 sections, 0x20 VAT, 0x40 headers,
        /// 0x80 cashiers, 0x100 exchanges, 0x200 other payment types, 0x400 other settings.</summary>
        internal void Remove(long mask)
        {
            uploadBlocks = null;
            if ((mask & 0x01) != 0) ProductVersion = 0;
            if ((mask & 0x02) != 0) SectionVersion = 0;
            if ((mask & 0x04) != 0) VatVersion = 0;
            if ((mask & 0x08) != 0) Products.Clear();
            if ((mask & 0x10) != 0) Sections.Clear();
            if ((mask & 0x20) != 0) VatGroups.Clear();
            if ((mask & 0x40) != 0) Headers.Clear();
            if ((mask & 0x80) != 0) Cashiers.Clear();
            if ((mask & 0x100) != 0) Exchanges.Clear();
            if ((mask & 0x200) != 0) OtherPayTypes.Clear();
            if ((mask & 0x400) != 0) OtherSettings = null;
        }

        /// <summary>
        /// The settings as upload blocks: products in groups of 25, then the other lists, packed
        /// in order into blocks whose list part stays under UploadBudget bytes. Always at least one block.
        /// </summary>
        internal List<List<byte>> UploadBlocks()
        {
            if (uploadBlocks == null) uploadBlocks = BuildUploadBlocks();
            return uploadBlocks;
        }

        private List<List<byte>> BuildUploadBlocks()
        {
            List<List<byte>> pieces = new List<List<byte>>();
            AddList(pieces, TagProducts, Products, 1, 25, WriteProduct);
            AddList(pieces, TagSections, Sections, 1, 99, (c, s) =>
            {
                c.AddRange(Wire.Bcd((s.Id % 10) * 10 + s.VatGroup % 10, 1));
                c.AddRange(Wire.Fixed(s.Name, 11)); c.AddRange(new byte[6]);
                c.AddRange(Wire.Amount(s.Price));
            });
            AddList(pieces, TagVat, VatGroups, 1, 99, (c, v) => { c.AddRange(Wire.Bcd(v.No, 1)); c.AddRange(Wire.Bcd(v.RateX100, 2)); });
            AddList(pieces, TagHeaders, Headers, 1, 40, (c, h) => { c.AddRange(Wire.Bcd(h.No, 1)); c.AddRange(Wire.Fixed(h.Text, 24)); });
            AddList(pieces, TagCashiers, Cashiers, 2, 40, (c, k) =>
            {
                c.AddRange(Wire.Bcd(k.Id, 2)); c.AddRange(Wire.Fixed(k.Name, 16)); c.AddRange(Wire.Fixed(k.Password, 10));
            });
            AddList(pieces, TagExchanges, Exchanges, 1, 99, (c, e) =>
            {
                c.AddRange(Wire.Bcd(e.Id, 1)); c.AddRange(Wire.Fixed(e.Name, 6)); c.AddRange(Wire.Amount(e.Rate, 6, 4));
            });
            AddList(pieces, TagOtherPay, OtherPayTypes, 1, 99, (c, o) => { c.AddRange(Wire.Bcd(o.Id, 1)); c.AddRange(Wire.Fixed(o.Name, 15)); });
            if (OtherSettings != null) pieces.Add(Piece(TagOtherSettings, new List<byte>(OtherSettings)));

            List<List<byte>> blocks = new List<List<byte>>();
            List<byte> block = new List<byte>();
            foreach (List<byte> p in pieces)
            {
                if (block.Count > 0 && block.Count + p.Count > UploadBudget)
                {
                    blocks.Add(block);
                    block = new List<byte>();
                }
                block.AddRange(p);
            }
            blocks.Add(block);
            return blocks;
        }

        private static List<byte> Piece(int tag, List<byte> content)
        {
            List<byte> o = new List<byte>();
            Wire.Tlv(o, tag, content);
            return o;
        }

        /// <summary>Adds a list as one or more TLVs of at most perPiece records, each with its own count.</summary>
        private static void AddList<T>(List<List<byte>> pieces, int tag, List<T> items, int countLen, int perPiece, Action<List<byte>, T> write)
        {
            for (int i = 0; i < items.Count; i += perPiece)
            {
                int n = Math.Min(perPiece, items.Count - i);
                List<byte> c = new List<byte>(Wire.Bcd(n, countLen));
                for (int k = i; k < i + n; k++) write(c, items[k]);
                pieces.Add(Piece(tag, c));
            }
        }

        /// <summary>Product record with a 20-byte name (length byte 0x20).</summary>
        private static void WriteProduct(List<byte> c, Product p)
        {
            c.AddRange(Wire.Bcd(p.Barcode, 7)); c.AddRange(Wire.Bcd(p.Plu, 3)); c.AddRange(Wire.Bcd(p.Section, 1));
            c.AddRange(Wire.Bcd(p.SubCategory, 2)); c.AddRange(Wire.Amount(p.Stock, 4, 3));
            c.Add(0x20); c.AddRange(Wire.Fixed(p.Name, 20));
            c.AddRange(Wire.Amount(p.Price));
        }

        private static List<Product> ReadProducts(byte[] d, ref int cur, int n)
        {
            List<Product> l = new List<Product>();
            for (int i = 0; i < n; i++)
            {
                Product p = new Product();
                p.Barcode = Wire.ReadBcd(d, cur, 7); cur += 7;
                p.Plu = Wire.ReadInt(d, cur, 3); cur += 3;
                p.Section = Wire.ReadInt(d, cur, 1); cur += 1;
                p.SubCategory = Wire.ReadInt(d, cur, 2); cur += 2;
                p.Stock = Wire.ReadAmount(d, cur, 4, 3); cur += 4;
                int nameLen = Wire.ReadInt(d, cur, 1); cur += 1;
                if (nameLen < 2) nameLen = 11;
                p.Name = Wire.ReadText(d, cur, nameLen); cur += nameLen;
                p.Price = Wire.ReadAmount(d, cur, 6); cur += 6;
                l.Add(p);
            }
            return l;
        }

        /// <summary>A list TLV's records: a count of countLen bytes, then records of recLen bytes, each
        /// read by read(data, offset); a record cut short at the end is dropped.</summary>
        private static List<T> ReadList<T>(byte[] d, int countLen, int recLen, Func<byte[], int, T> read)
        {
            List<T> l = new List<T>();
            int n = Wire.ReadInt(d, 0, countLen), cur = countLen;
            for (int i = 0; i < n && cur + recLen <= d.Length; i++, cur += recLen) l.Add(read(d, cur));
            return l;
        }
    }
}
