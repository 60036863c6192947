/*
 * Parses a fixed-layout report block from a byte buffer into a plain data object; the
 * parameterless constructor instead gives an empty object for callers to fill through its
 * properties. The parsing constructor reads fields strictly in sequence. Each private helper calls
 * a UtilGMP converter and returns the offset just past the bytes it consumed, and that offset
 * becomes the start of the next read. No field carries its own length or tag, so the order and
 * widths of the reads alone define the layout, and moving or resizing one read shifts every field
 * after it.
 */
using System;
using System.Collections.Generic;

namespace IntegrationCore
{
    public class ZDetail
    {
        DateTime zDate;
        int receiptNo;
        int zNo;
        int eruNo;
        int surchargeEntry;
        int discountEntry;
        int voidItemEntry;
        int correctEntry;
        int fiscalRcptEntry;
        int nonFiscalRcptEntry;
        int validSaleRcptEntry;
        int voidAllRcptEntry;
        int voidSaleRcptEntry;
        int voidReportEntry;
        int invoiceEntry;
        int drawerOpenEntry;
        /// <summary>
        /// Field initializers run before either constructor body, so the parsing constructor can
        /// call Add on these lists directly. An object built with the parameterless constructor
        /// starts with every list empty rather than null.
        /// </summary>
        List<decimal> sectionTotals = new List<decimal>();
        List<string> sectionNames = new List<string>();
        List<decimal> sectionQuantities = new List<decimal>();
        decimal surchargeTotal;
        decimal discountTotal;
        decimal allSaleAmount;
        decimal cashPayment;
        decimal creditPayment;
        decimal creditCardPayment;
        decimal cashInDrawer;
        List<decimal> exchangePayments = new List<decimal>();
        List<string> exchangeNames = new List<string>();
        List<decimal> exchangeInCash = new List<decimal>();
        decimal voidItemTotal;
        decimal voidSaleRcptTotal;
        decimal correctTotal;
        decimal invoiceTotal;
        int serviceIntCnt;
        List<decimal> cashierTotals = new List<decimal>();
        List<decimal> vatTotals = new List<decimal>();
        List<int> vatRates = new List<int>();
        List<decimal> vats = new List<decimal>();
        decimal dailyTotal;
        decimal dailyVat;
        decimal grossTotal;
        decimal grossVat;

        public ZDetail()
        {
        }

        public DateTime ZDate
        {
            get { return zDate; }
            set { zDate = value; }
        }

        public int ReceiptNo
        {
            get { return receiptNo; }
            set { receiptNo = value; }
        }

        public int ZNo
        {
            get { return zNo; }
            set { zNo = value; }
        }

        public int EruNo
        {
            get { return eruNo; }
            set { eruNo = value; }
        }

        public int SurchargeEntry
        {
            get { return surchargeEntry; }
            set { surchargeEntry = value; }
        }

        public int DiscountEntry
        {
            get { return discountEntry; }
            set { discountEntry = value; }
        }

        public int VoidItemEntry
        {
            get { return voidItemEntry; }
            set { voidItemEntry = value; }
        }

        public int CorrectEntry
        {
            get { return correctEntry; }
            set { correctEntry = value; }
        }

        public int FiscalReceiptEntry
        {
            get { return fiscalRcptEntry; }
            set { fiscalRcptEntry = value; }
        }

        public int NonFiscalReceiptEntry
        {
            get { return nonFiscalRcptEntry; }
            set { nonFiscalRcptEntry = value; }
        }

        public int ValidSaleReceiptEntry
        {
            get { return validSaleRcptEntry; }
            set { validSaleRcptEntry = value; }
        }

        public int VoidAllRcptEntry
        {
            get { return voidAllRcptEntry; }
            set { voidAllRcptEntry = value; }
        }

        public int VoidSaleRcptEntry
        {
            get { return voidSaleRcptEntry; }
            set { voidSaleRcptEntry = value; }
        }

        public int VoidReportEntry
        {
            get { return voidReportEntry; }
            set { voidReportEntry = value; }
        }

        public int InvoiceEntry
        {
            get { return invoiceEntry; }
            set { invoiceEntry = value; }
        }

        public int DrawerOpenEntry
        {
            get { return drawerOpenEntry; }
            set { drawerOpenEntry = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so changes a caller makes show up in this object.
        /// The setter replaces the reference without copying; the same holds for every list
        /// property below.
        /// </summary>
        public List<decimal> SectionTotals
        {
            get { return sectionTotals; }
            set { sectionTotals = value; }
        }

        public List<string> SectionNames
        {
            get { return sectionNames; }
            set { sectionNames = value; }
        }

        public List<decimal> SectionQuantities
        {
            get { return sectionQuantities; }
            set { sectionQuantities = value; }
        }

        public decimal SurchargeTotal
        {
            get { return surchargeTotal; }
            set { surchargeTotal = value; }
        }

        public decimal DiscountTotal
        {
            get { return discountTotal; }
            set { discountTotal = value; }
        }

        public decimal AllSaleAmount
        {
            get { return allSaleAmount; }
            set { allSaleAmount = value; }
        }

        public decimal CashPayment
        {
            get { return cashPayment; }
            set { cashPayment = value; }
        }

        public decimal CreditPayment
        {
            get { return creditPayment; }
            set { creditPayment = value; }
        }

        public decimal CreditCardPayment
        {
            get { return creditCardPayment; }
            set { creditCardPayment = value; }
        }

        public decimal CashInDrawer
        {
            get { return cashInDrawer; }
            set { cashInDrawer = value; }
        }

        public List<decimal> ExchangePayments
        {
            get { return exchangePayments; }
            set { exchangePayments = value; }
        }

        public List<string> ExchangeNames
        {
            get { return exchangeNames; }
            set { exchangeNames = value; }
        }

        public List<decimal> ExchangeInCash
        {
            get { return exchangeInCash; }
            set { exchangeInCash = value; }
        }

        public decimal VoidItemTotal
        {
            get { return voidItemTotal; }
            set { voidItemTotal = value; }
        }

        public decimal VoidSaleRcptTotal
        {
            get { return voidSaleRcptTotal; }
            set { voidSaleRcptTotal = value; }
        }

        public decimal CorrectTotal
        {
            get { return correctTotal; }
            set { correctTotal = value; }
        }

        public decimal InvoiceTotal
        {
            get { return invoiceTotal; }
            set { invoiceTotal = value; }
        }

        public int ServiceIntCnt
        {
            get { return serviceIntCnt; }
            set { serviceIntCnt = value; }
        }

        public List<decimal> CashierTotals
        {
            get { return cashierTotals; }
            set { cashierTotals = value; }
        }

        public List<decimal> VatTotals
        {
            get { return vatTotals; }
            set { vatTotals = value; }
        }

        /// <summary>
        /// Whole-number rates, already divided by 100 in the parsing constructor.
        /// </summary>
        public List<int> VatRates
        {
            get { return vatRates; }
            set { vatRates = value; }
        }

        public List<decimal> Vats
        {
            get { return vats; }
            set { vats = value; }
        }

        public decimal DailyTotal
        {
            get { return dailyTotal; }
            set { dailyTotal = value; }
        }

        public decimal DailyVat
        {
            get { return dailyVat; }
            set { dailyVat = value; }
        }

        public decimal GrossTotal
        {
            get { return grossTotal; }
            set { grossTotal = value; }
        }

        public decimal GrossVat
        {
            get { return grossVat; }
            set { grossVat = value; }
        }

        /// <summary>
        /// index is the offset of the block's first byte in detail, and the parameter is reused as
        /// the running cursor through the out arguments. The date is read first because every later
        /// offset depends on where GetDateFromBcd leaves the cursor. After the date field, the
        /// reads consume 709 bytes: 9 for hour, minute, receiptNo, zNo and eruNo, 36 for twelve
        /// 3-byte counters, then the section, payment, exchange, cashier and VAT groups and four
        /// closing totals. detail must hold all of them.
        /// </summary>
        public ZDetail(byte[] detail, int index)
        {
            zDate = UtilGMP.GetDateFromBcd(detail, index, out index);
            // Hour and minute follow the date as one byte each and are added as offsets, so a read
            // hour of 14 and minute of 30 give 14:30 on that date. AddHours and AddMinutes do not
            // limit values to a clock range, so an hour above 23 carries into the next day.
            zDate = zDate.AddHours(ConvertBcdToInt(detail, index, 1, out index));
            zDate = zDate.AddMinutes(ConvertBcdToInt(detail, index, 1, out index));
            receiptNo = ConvertBcdToInt(detail, index, CrLength.LEN_DOC_NO, out index);
            zNo = ConvertBcdToInt(detail, index, CrLength.LEN_ZNO, out index);
            eruNo = ConvertBcdToInt(detail, index, CrLength.LEN_ERUNO, out index);

            // Twelve counters of 3 bytes each, 36 bytes in all, read in this fixed order.
            surchargeEntry = ConvertBcdToInt(detail, index, 3, out index);
            discountEntry = ConvertBcdToInt(detail, index, 3, out index);
            voidItemEntry = ConvertBcdToInt(detail, index, 3, out index);
            correctEntry = ConvertBcdToInt(detail, index, 3, out index);
            fiscalRcptEntry = ConvertBcdToInt(detail, index, 3, out index);
            nonFiscalRcptEntry = ConvertBcdToInt(detail, index, 3, out index);
            validSaleRcptEntry = ConvertBcdToInt(detail, index, 3, out index);
            voidAllRcptEntry = ConvertBcdToInt(detail, index, 3, out index);
            voidSaleRcptEntry = ConvertBcdToInt(detail, index, 3, out index);
            voidReportEntry = ConvertBcdToInt(detail, index, 3, out index);
            invoiceEntry = ConvertBcdToInt(detail, index, 3, out index);
            drawerOpenEntry = ConvertBcdToInt(detail, index, 3, out index);

            // Section data comes in three separate passes rather than interleaved: all eight
            // totals, then all eight names, then all eight quantities. The same index i therefore
            // lines up across SectionTotals, SectionNames and SectionQuantities.
            for (int i = 0; i < 8; i++)
            {
                sectionTotals.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            for (int i = 0; i < 8; i++)
            {
                // Eight 24-byte names, 192 bytes in all.
                sectionNames.Add(GetString(detail, index, 24, out index));
            }

            for (int i = 0; i < 8; i++)
            {
                // Quantities take 6 bytes like the amounts but pass 3 as the decimal count instead
                // of 2.
                sectionQuantities.Add(ConvertBcdToDecimal(detail, index, 6, 3, out index));
            }

            surchargeTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            discountTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            allSaleAmount = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            cashPayment = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            creditPayment = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            creditCardPayment = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            cashInDrawer = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);

            // The six exchange slots follow the same three-pass pattern: 36 bytes of payments, 72
            // bytes of 12-byte names, then 36 bytes of cash values.
            for (int i = 0; i < 6; i++)
            {
                exchangePayments.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            for (int i = 0; i < 6; i++)
            {
                exchangeNames.Add(GetString(detail, index, 12, out index));
            }

            for (int i = 0; i < 6; i++)
            {
                exchangeInCash.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            voidItemTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            voidSaleRcptTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            correctTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            invoiceTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            // A 6-byte field read as an int, unlike the 3-byte counters above.
            serviceIntCnt = ConvertBcdToInt(detail, index, 6, out index);

            // Four cashier totals, 24 bytes.
            for (int i = 0; i < 4; i++)
            {
                cashierTotals.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            for (int i = 0; i < 8; i++)
            {
                vatTotals.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            // VAT data comes as eight totals, then eight rates, then eight amounts, parallel by
            // index like the section lists.
            for (int i = 0; i < 8; i++)
            {
                int temp = ConvertBcdToInt(detail, index, CrLength.LEN_VATRATE, out index);
                // Integer division drops the remainder, so a read value of 1800 becomes 18 and 850
                // becomes 8.
                temp = temp / 100;
                vatRates.Add(temp);
            }

            for (int i = 0; i < 8; i++)
            {
                vats.Add(ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index));
            }

            // Four closing totals, 24 bytes, end the block. Nothing after them is read, so any
            // trailing bytes in detail are ignored.
            dailyTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            dailyVat = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            grossTotal = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
            grossVat = ConvertBcdToDecimal(detail, index, CrLength.LEN_AMOUNT, 2, out index);
        }

        /// <summary>
        /// Decodes len bytes with UtilGMP.DefaultEncoding and returns index + len as the next
        /// offset. Nothing is trimmed, so fill bytes in a fixed-width name stay in the string. If
        /// index + len runs past the end of the array, Encoding.GetString throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetString(byte[] detail, int index, int len, out int outIndex)
        {
            string str = "";
            outIndex = index;
            str = UtilGMP.DefaultEncoding.GetString(detail, index, len);
            outIndex = index + len;

            return str;
        }

        /// <summary>
        /// Wraps UtilGMP.ConvertBcdToDecimal and advances by len whatever the bytes contain, so the
        /// caller's len alone sets the field width. decCount is passed through unchanged.
        /// </summary>
        private decimal ConvertBcdToDecimal(byte[] detail, int index, int len, int decCount, out int outIndex)
        {
            decimal d = 0;
            outIndex = index;

            d = UtilGMP.ConvertBcdToDecimal(detail, index, len, decCount);
            outIndex = index + len;

            return d;
        }

        /// <summary>
        /// Follows the same cursor pattern for integer fields: the result comes from
        /// UtilGMP.ConvertBcdToInt and the next offset is index + len.
        /// </summary>
        private int ConvertBcdToInt(byte[] detail, int index, int len, out int outIndex)
        {
            int number = 0;
            outIndex = index;

            number = UtilGMP.ConvertBcdToInt(detail, index, len);
            outIndex = index + len;

            return number;
        }
    }
}
