// Stand-in for the fiscal cash register: reads a sale request and computes its totals, VAT and
// payments, and writes the sale result block the library's ParseSaleResult reads.
using System;
using System.Collections.Generic;

namespace RegisterStandIn
{
    /// <summary>
    /// Reads a sale block in order, from the item count after the 16-byte header through the items,
    /// the subtotal and payment fields, the bank entries and the exchange and other lists, into
    /// SaleItem, BankPay and IdAmount values, and builds a SaleRecord from them. Each line is
    /// priced from the held sections or products when its own price is zero, then gets its item
    /// adjustment, with percentage types rounded to two decimals. Subtotal adjustments scale every
    /// line before VAT is taken out per VAT group. Cash covers whatever the other payments leave
    /// open, and a refused sale throws SaleException with a two-digit code. ResultBlock and
    /// IdAmountBlock write a record back out as BCD blocks of at most 20 entries each.
    /// </summary>
    internal class SaleItem
    {
        internal int Type, Plu, Section; internal string Name = ""; internal decimal Quantity, Price;
        internal int AdjType = -1; internal decimal AdjValue;
    }

    internal class BankPay
    {
        internal int AcquirerId, OperationType, Installment, CurrencyCode; internal decimal Points, Amount;
    }

    internal class IdAmount { internal int Id; internal decimal Amount; }

    /// <summary>One computed receipt, kept for the sale result, the Z detail and the transaction file.</summary>
    internal class SaleRecord
    {
        internal int ZNo, DocNo, EkuNo;
        internal DateTime When;
        internal bool Invoice, Service;
        internal decimal Total, Vat, Cash, Card, Other, Wallet, ExchangeTl, SubtotalDiscount;
        internal decimal DiscountTotal, SurchargeTotal;
        /// <summary>For a cancelled receipt: the amount it would have had (its totals stay zero).</summary>
        internal decimal Voided;
        internal int DiscountEntries, SurchargeEntries, ExchangeCode;
        internal List<BankPay> Banks = new List<BankPay>();
        internal List<IdAmount> Exchanges = new List<IdAmount>();
        internal List<IdAmount> Others = new List<IdAmount>();
        /// <summary>Per section 1..8: amount and quantity; per VAT group 1..8: gross and VAT.</summary>
        internal decimal[] SectionTotals = new decimal[8], SectionQuantities = new decimal[8];
        internal decimal[] VatTotals = new decimal[8], VatAmounts = new decimal[8];
        internal List<string> Lines = new List<string>();
    }

    /// <summary>
    /// Sale block layout (tag DFE02A of FF8A06), as FCRRequest writes it:
    /// fiscal id 11, Z 2, doc 3, item count 1, items, subtotal discount 6, subtotal surcharge 6,
    /// cash 6, card total 6, other total 6, wallet 6, exchange total code 2 + amount 6,
    /// bank count 1 + 18 each (acquirer 2, op 1, installment 1, points 6, currency 2, amount 6),
    /// exchange count 1 + 7 each (id 1, amount 6), other count 1 + 7 each (id 1, amount 6).
    /// Item: type 1, PLU 3, section 1, name 20, quantity 3 (3 dec), unit price 6,
    /// adjustment count 1 and per adjustment type 1 + value 6. Amounts are BCD with 2 decimals.
    /// </summary>
    internal static class SaleCalculator
    {
        internal class SaleException : Exception
        {
            internal string Code;
            internal SaleException(string code) : base(code) { Code = code; }
        }

        /// <summary>Computes a receipt from the sale block and the held settings; throws SaleException with an FcrError code.</summary>
        internal static SaleRecord Compute(byte[] b, decimal serviceAmount, SettingsStore store)
        {
            SaleRecord r = new SaleRecord();
            int cur = 11 + 2 + 3;
            int n = Wire.ReadInt(b, cur, 1); cur += 1;
            List<SaleItem> items = new List<SaleItem>();
            for (int i = 0; i < n; i++)
            {
                SaleItem it = new SaleItem();
                it.Type = Wire.ReadInt(b, cur, 1); it.Plu = Wire.ReadInt(b, cur + 1, 3); it.Section = Wire.ReadInt(b, cur + 4, 1);
                it.Name = Wire.ReadText(b, cur + 5, 20); it.Quantity = Wire.ReadAmount(b, cur + 25, 3, 3);
                it.Price = Wire.ReadAmount(b, cur + 28, 6);
                cur += 34;
                int adj = Wire.ReadInt(b, cur, 1); cur += 1;
                for (int k = 0; k < adj; k++, cur += 7)
                {
                    it.AdjType = Wire.ReadInt(b, cur, 1);
                    it.AdjValue = Wire.ReadAmount(b, cur + 1, 6);
                }
                items.Add(it);
            }
            decimal subDisc = Wire.ReadAmount(b, cur, 6), subSur = Wire.ReadAmount(b, cur + 6, 6);
            decimal cash = Wire.ReadAmount(b, cur + 12, 6), card = Wire.ReadAmount(b, cur + 18, 6);
            decimal other = Wire.ReadAmount(b, cur + 24, 6), wallet = Wire.ReadAmount(b, cur + 30, 6);
            r.ExchangeCode = Wire.ReadInt(b, cur + 36, 2);
            decimal exTotal = Wire.ReadAmount(b, cur + 38, 6);
            cur += 44;
            int nb = Wire.ReadInt(b, cur, 1); cur += 1;
            for (int i = 0; i < nb; i++, cur += 18)
            {
                BankPay p = new BankPay
                {
                    AcquirerId = Wire.ReadInt(b, cur, 2), OperationType = Wire.ReadInt(b, cur + 2, 1), Installment = Wire.ReadInt(b, cur + 3, 1),
                    Points = Wire.ReadAmount(b, cur + 4, 6), CurrencyCode = Wire.ReadInt(b, cur + 10, 2), Amount = Wire.ReadAmount(b, cur + 12, 6)
                };
                if (p.Amount > 0) r.Banks.Add(p);
            }
            r.Exchanges = ReadIdAmounts(b, ref cur);
            r.Others = ReadIdAmounts(b, ref cur);

            if (items.Count == 0) throw new SaleException("03");

            // Lines: quantity x price, then the item adjustment.
            decimal sum = 0;
            List<decimal> amounts = new List<decimal>();
            List<int> vatGroups = new List<int>();
            foreach (SaleItem it in items)
            {
                int section = it.Section;
                decimal price = it.Price;
                string name = it.Name;
                Product prod = null;
                if (it.Type == 0)
                {
                    Section s = store.FindSection(it.Section);
                    if (s == null && store.Sections.Count > 0) throw new SaleException("26");
                    if (price == 0 && s != null) price = s.Price;
                    if (s != null) name = s.Name;
                }
                else if (it.Type == 1 || it.Type == 3)
                {
                    prod = it.Type == 1 ? store.FindProduct(it.Plu) : store.FindProductByName(it.Name);
                    if (prod == null && it.Type == 1 && store.Products.Count > 0) throw new SaleException("25");
                    if (prod != null)
                    {
                        section = prod.Section;
                        if (price == 0) price = prod.Price;
                        name = prod.Name;
                    }
                }
                else if (it.Type != 2) throw new SaleException("03");
                if (price <= 0) throw new SaleException("28");
                decimal qty = it.Quantity == 0 ? 1 : it.Quantity;
                decimal line = Round(qty * price);
                r.Lines.Add(string.Format("  {0,-20} {1} x {2} = {3}", name.Length > 0 ? name : "KISIM " + section, Fmt(qty, 3), Fmt(price), Fmt(line)));
                if (it.AdjType >= 0 && it.AdjValue > 0)
                {
                    decimal adj = it.AdjType >= 2 ? Round(line * it.AdjValue / 100) : it.AdjValue;
                    if (it.AdjType >= 2 && it.AdjValue > 100) throw new SaleException("31");
                    bool discount = it.AdjType == 0 || it.AdjType == 2;
                    if (discount)
                    {
                        if (adj > line) throw new SaleException("31");
                        line -= adj; r.DiscountEntries++; r.DiscountTotal += adj;
                    }
                    else
                    {
                        line += adj; r.SurchargeEntries++; r.SurchargeTotal += adj;
                    }
                    r.Lines.Add(string.Format("  {0} {1}", discount ? "INDIRIM" : "ARTIRIM", Fmt(adj)));
                }
                Section sec = store.FindSection(section);
                int group = sec != null ? sec.VatGroup : 0;
                if (section >= 1 && section <= 8)
                {
                    r.SectionTotals[section - 1] += line;
                    r.SectionQuantities[section - 1] += qty;
                }
                amounts.Add(line);
                vatGroups.Add(group);
                sum += line;
            }

            // Subtotal adjustments, then VAT (prices include VAT) spread over the lines.
            if (subDisc > sum) throw new SaleException("34");
            r.SubtotalDiscount = subDisc;
            if (subDisc > 0) { r.DiscountEntries++; r.DiscountTotal += subDisc; r.Lines.Add("  ARA TOPLAM INDIRIM " + Fmt(subDisc)); }
            if (subSur > 0) { r.SurchargeEntries++; r.SurchargeTotal += subSur; r.Lines.Add("  ARA TOPLAM ARTIRIM " + Fmt(subSur)); }
            decimal goods = sum - subDisc + subSur;
            decimal factor = sum == 0 ? 0 : goods / sum;
            for (int i = 0; i < amounts.Count; i++)
            {
                int g = vatGroups[i];
                VatGroup vg = store.FindVat(g);
                decimal rate = vg != null ? vg.RateX100 / 100m : 0;
                decimal gross = amounts[i] * factor;
                if (g >= 1 && g <= 8)
                {
                    r.VatTotals[g - 1] += gross;
                    r.VatAmounts[g - 1] += gross * rate / (100 + rate);
                }
            }
            for (int g = 0; g < 8; g++)
            {
                r.VatTotals[g] = Round(r.VatTotals[g]);
                r.VatAmounts[g] = Round(r.VatAmounts[g]);
                r.Vat += r.VatAmounts[g];
            }
            r.Total = goods + serviceAmount;
            if (serviceAmount > 0) r.Lines.Add("  HIZMET BEDELI " + Fmt(serviceAmount));

            // Payments: card is the larger of the card total and the bank entries (they are the
            // same money), exchange in TL is the given total or the amounts at the held rates.
            decimal bankSum = 0, otherSum = 0, exSum = 0;
            foreach (BankPay p in r.Banks) bankSum += p.Amount;
            foreach (IdAmount o in r.Others) otherSum += o.Amount;
            foreach (IdAmount e in r.Exchanges)
            {
                Exchange x = store.FindExchange(e.Id);
                if (x == null && exTotal == 0) throw new SaleException("38");
                if (x != null) exSum += Round(e.Amount * x.Rate);
            }
            r.Card = Math.Max(card, bankSum);
            r.Other = Math.Max(other, otherSum);
            r.Wallet = wallet;
            r.ExchangeTl = exTotal > 0 ? exTotal : exSum;
            decimal nonCash = r.Card + r.Other + r.Wallet + r.ExchangeTl;
            if (nonCash > r.Total) throw new SaleException("27");
            // Whatever the given payments leave open is taken in cash at the register.
            r.Cash = Math.Max(cash, r.Total - nonCash);
            r.Lines.Add(string.Format("  TOPLAM {0}  KDV {1}", Fmt(r.Total), Fmt(r.Vat)));
            r.Lines.Add(string.Format("  NAKIT {0}  KART {1}  DIGER {2}  CUZDAN {3}  DOVIZ {4}",
                Fmt(r.Cash), Fmt(r.Card), Fmt(r.Other), Fmt(r.Wallet), Fmt(r.ExchangeTl)));
            return r;
        }

        private static List<IdAmount> ReadIdAmounts(byte[] b, ref int cur)
        {
            List<IdAmount> l = new List<IdAmount>();
            int n = Wire.ReadInt(b, cur, 1); cur += 1;
            for (int i = 0; i < n; i++, cur += 7)
                l.Add(new IdAmount { Id = Wire.ReadInt(b, cur, 1), Amount = Wire.ReadAmount(b, cur + 1, 6) });
            return l;
        }

        /// <summary>Sale result block: 92 bytes plus 30 per bank payment (layout of FCRResponse.OnSaleResultTag).</summary>
        internal static List<byte> ResultBlock(SaleRecord r, string fiscalId)
        {
            List<byte> o = new List<byte>();
            o.AddRange(Wire.Fixed(fiscalId, 11));
            o.AddRange(Wire.Bcd(r.ZNo, 2)); o.AddRange(Wire.Bcd(r.DocNo, 3));
            o.AddRange(Wire.Bcd((r.When.Year % 100) * 10000 + r.When.Month * 100 + r.When.Day, 3));
            o.AddRange(Wire.Bcd(r.When.Hour * 10000 + r.When.Minute * 100 + r.When.Second, 3));
            o.AddRange(Wire.Bcd(r.DocNo, 3)); o.AddRange(Wire.Bcd(r.ZNo, 2)); o.AddRange(Wire.Bcd(r.EkuNo, 2));
            foreach (decimal a in new[] { r.Total, r.Vat, r.Cash, r.Card, r.Other, r.Wallet }) o.AddRange(Wire.Amount(a));
            o.AddRange(Wire.Bcd(r.ExchangeCode, 2)); o.AddRange(Wire.Amount(r.ExchangeTl));
            o.AddRange(Wire.Amount(r.SubtotalDiscount));
            o.AddRange(Wire.Amount(0)); o.AddRange(Wire.Amount(0)); // bank discount, bank commission
            int n = Math.Min(r.Banks.Count, 20);
            o.AddRange(Wire.Bcd(n, 1));
            for (int i = 0; i < n; i++)
            {
                BankPay p = r.Banks[i];
                o.AddRange(Wire.Bcd(p.AcquirerId, 2)); o.AddRange(Wire.Bcd(p.OperationType, 1)); o.AddRange(Wire.Bcd(p.Installment, 1));
                o.AddRange(Wire.Amount(p.Points)); o.AddRange(Wire.Bcd(p.CurrencyCode, 2)); o.AddRange(Wire.Amount(p.Amount));
                o.AddRange(Wire.Amount(0)); // issuer discount
                o.AddRange(new byte[6]);    // card number, fully masked
            }
            return o;
        }

        internal static List<byte> IdAmountBlock(List<IdAmount> l)
        {
            List<byte> o = new List<byte>();
            int n = Math.Min(l.Count, 20);
            o.AddRange(Wire.Bcd(n, 1));
            for (int i = 0; i < n; i++) { o.AddRange(Wire.Bcd(l[i].Id, 1)); o.AddRange(Wire.Amount(l[i].Amount)); }
            return o;
        }

        internal static decimal Round(decimal d) { return Math.Round(d, 2, MidpointRounding.AwayFromZero); }

        internal static string Fmt(decimal d, int decimals = 2)
        {
            return d.ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
