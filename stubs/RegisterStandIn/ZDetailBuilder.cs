// Stand-in for the fiscal cash register: the day between two Z reports (its counters, totals and
// transaction lines) and the 712-byte Z detail block the library's ZDetail class reads.
using System;
using System.Collections.Generic;

namespace RegisterStandIn
{
    /// <summary>One fiscal day. The open day has ZNo = last closed Z + 1.</summary>
    internal class Day
    {
        internal int ZNo, DocNo, EkuNo = 1, LastRef;
        internal DateTime? Closed;
        internal Dictionary<int, SaleRecord> Sales = new Dictionary<int, SaleRecord>();
        internal Dictionary<int, SaleRecord> Cancels = new Dictionary<int, SaleRecord>();
        internal int Slips, DrawerOpens;
        internal decimal[] CashierTotals = new decimal[4];
        internal List<string> Lines = new List<string>();
        /// <summary>Z detail block frozen when the day is closed.</summary>
        internal byte[] ClosedDetail;

        internal void Line(string text)
        {
            Lines.Add(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + text);
        }
    }

    internal static class ZDetailBuilder
    {
        internal const int Size = 712;

        /// <summary>
        /// Layout (all BCD, amounts 6 bytes with 2 decimals): date 3 + hour 1 + minute 1; receipt no 3,
        /// Z no 2, EKU no 2; 12 counters x 3; 8 section totals, 8 names x 24, 8 quantities (3 dec);
        /// surcharge, discount, all sales, cash, credit, credit card, cash in drawer; 6 exchange
        /// payments (TL), 6 names x 12, 6 exchange amounts; void item, void sale, correction, invoice;
        /// service counter 6; 4 cashier totals; 8 VAT totals, 8 rates x 2 (rate*100), 8 VAT amounts;
        /// daily total, daily VAT, gross total, gross VAT.
        /// </summary>
        internal static byte[] Build(Day day, SettingsStore store, DateTime at, decimal grossTotal, decimal grossVat)
        {
            int surchargeEntries = 0, discountEntries = 0, invoices = 0, services = 0;
            decimal surcharge = 0, discount = 0, all = 0, cash = 0, drawer = 0, other = 0, card = 0, voidSale = 0, invoiceTotal = 0, vat = 0;
            decimal[] secTot = new decimal[8], secQty = new decimal[8], vatTot = new decimal[8], vatAmt = new decimal[8];
            decimal[] exTl = new decimal[6], exAmt = new decimal[6];
            foreach (SaleRecord r in day.Sales.Values)
            {
                surchargeEntries += r.SurchargeEntries; discountEntries += r.DiscountEntries;
                surcharge += r.SurchargeTotal; discount += r.DiscountTotal;
                all += r.Total; vat += r.Vat; cash += r.Cash;
                drawer += r.Total - r.Card - r.Other - r.Wallet - r.ExchangeTl; other += r.Other + r.Wallet; card += r.Card;
                if (r.Invoice) { invoices++; invoiceTotal += r.Total; }
                if (r.Service) services++;
                for (int i = 0; i < 8; i++)
                {
                    secTot[i] += r.SectionTotals[i]; secQty[i] += r.SectionQuantities[i];
                    vatTot[i] += r.VatTotals[i]; vatAmt[i] += r.VatAmounts[i];
                }
                decimal exSum = 0;
                foreach (IdAmount e in r.Exchanges) exSum += e.Amount;
                foreach (IdAmount e in r.Exchanges)
                {
                    if (e.Id < 1 || e.Id > 6) continue;
                    exAmt[e.Id - 1] += e.Amount;
                    // The TL total is split over the currencies by their share of the given amounts.
                    exTl[e.Id - 1] += exSum == 0 ? 0 : SaleCalculator.Round(r.ExchangeTl * e.Amount / exSum);
                }
            }
            foreach (SaleRecord r in day.Cancels.Values) voidSale += r.Voided;

            List<byte> o = new List<byte>(Size);
            o.AddRange(Wire.Bcd((at.Year % 100) * 10000 + at.Month * 100 + at.Day, 3));
            o.AddRange(Wire.Bcd(at.Hour, 1)); o.AddRange(Wire.Bcd(at.Minute, 1));
            o.AddRange(Wire.Bcd(day.DocNo, 3)); o.AddRange(Wire.Bcd(day.ZNo, 2)); o.AddRange(Wire.Bcd(day.EkuNo, 2));
            int[] counters =
            {
                surchargeEntries, discountEntries, 0 /*void item*/, 0 /*correction*/, day.Sales.Count /*fiscal*/,
                day.Slips /*non-fiscal*/, day.Sales.Count /*valid sale*/, 0 /*void all*/, day.Cancels.Count /*void sale*/,
                0 /*void report*/, invoices, day.DrawerOpens
            };
            foreach (int c in counters) o.AddRange(Wire.Bcd(c, 3));
            foreach (decimal d in secTot) o.AddRange(Wire.Amount(d));
            for (int i = 0; i < 8; i++)
            {
                Section s = store.FindSection(i + 1);
                o.AddRange(Wire.Fixed(s != null ? s.Name : "", 24, 0x20));
            }
            foreach (decimal d in secQty) o.AddRange(Wire.Amount(d, 6, 3));
            foreach (decimal d in new[] { surcharge, discount, all, cash, other, card, drawer }) o.AddRange(Wire.Amount(d));
            foreach (decimal d in exTl) o.AddRange(Wire.Amount(d));
            for (int i = 0; i < 6; i++)
            {
                Exchange x = store.FindExchange(i + 1);
                o.AddRange(Wire.Fixed(x != null ? x.Name : "", 12, 0x20));
            }
            foreach (decimal d in exAmt) o.AddRange(Wire.Amount(d));
            foreach (decimal d in new[] { 0m, voidSale, 0m, invoiceTotal }) o.AddRange(Wire.Amount(d));
            o.AddRange(Wire.Bcd(services, 6));
            foreach (decimal d in day.CashierTotals) o.AddRange(Wire.Amount(d));
            foreach (decimal d in vatTot) o.AddRange(Wire.Amount(d));
            for (int i = 0; i < 8; i++)
            {
                VatGroup g = store.FindVat(i + 1);
                o.AddRange(Wire.Bcd(g != null ? g.RateX100 : 0, 2));
            }
            foreach (decimal d in vatAmt) o.AddRange(Wire.Amount(d));
            foreach (decimal d in new[] { all, vat, grossTotal, grossVat }) o.AddRange(Wire.Amount(d));
            return o.ToArray();
        }
    }
}
