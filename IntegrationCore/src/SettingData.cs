/*
 * Plain data carriers for moving register settings. SettingData gathers lists of products,
 * sections, VAT groups, receipt header lines, cashiers, exchanges and other payment types, plus
 * one optional CROtherSettings and the block position of a product transfer. Every Cr type is a
 * bag of properties over private fields with no checks, so the widths and digit limits noted on
 * the properties are the caller's to keep. A caller fills a SettingData, or reads one back, and
 * the properties hand out the same list objects the instance holds. RemoveSelections is a separate
 * set of flag values for choosing what to clear.
 */
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Register settings for TrySettingDownload, and what TrySettingUpload reads back. Products go
    /// out 25 a block; BlockNumber and BlockCount say which block a request or reply carries. Every
    /// list starts empty, and an empty list is not sent.
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// Starts as a fresh HeadBlock, so HeadItems is non-null unless a caller assigns null.
        /// </summary>
        private HeadBlock headItems = new HeadBlock();
        /// <summary>
        /// Both block fields start at 0. With 25 products a block, 60 products take three blocks of
        /// 25, 25 and 10, so a transfer of 60 spans a BlockCount of 3.
        /// </summary>
        private int blockNumber;
        private int blockCount;
        private bool pluNameConstant;
        private bool sectionName11;
        /// <summary>
        /// The getters return these very lists, not copies, so adding to Products changes this
        /// SettingData; a setter swaps in the caller's list object.
        /// </summary>
        private List<CrProduct> products = new List<CrProduct>();
        private List<CrSection> sections = new List<CrSection>();
        private List<CrVatGroup> vatGroups = new List<CrVatGroup>();
        private List<CrReceiptHeader> receipHeaders = new List<CrReceiptHeader>();
        private List<CrCashier> cashiers = new List<CrCashier>();
        private List<CrExchange> exchanges = new List<CrExchange>();
        private List<CrOtherPayType> otherPayTypes = new List<CrOtherPayType>();
        /// <summary>
        /// No initializer, unlike the lists, so a new SettingData carries no other settings until
        /// one is assigned.
        /// </summary>
        private CROtherSettings otherSettings;

        public HeadBlock HeadItems
        {
            get { return headItems; }
            set { headItems = value; }
        }

        public int BlockNumber
        {
            get { return blockNumber; }
            set { blockNumber = value; }
        }

        public int BlockCount
        {
            get { return blockCount; }
            set { blockCount = value; }
        }

        /// <summary>
        /// Old register mode: product names go out in a fixed 11-byte field.
        /// </summary>
        public bool PluNameConstant
        {
            get { return pluNameConstant; }
            set { pluNameConstant = value; }
        }

        /// <summary>
        /// Set in old register mode.
        /// </summary>
        public bool SectionName11
        {
            get { return sectionName11; }
            set { sectionName11 = value; }
        }

        public List<CrProduct> Products
        {
            get { return products; }
            set { products = value; }
        }

        public List<CrSection> Sections
        {
            get { return sections; }
            set { sections = value; }
        }

        public List<CrVatGroup> VatGroups
        {
            get { return vatGroups; }
            set { vatGroups = value; }
        }

        public List<CrReceiptHeader> ReceipHeaders
        {
            get { return receipHeaders; }
            set { receipHeaders = value; }
        }

        public List<CrCashier> Cashiers
        {
            get { return cashiers; }
            set { cashiers = value; }
        }

        public List<CrExchange> Exchanges
        {
            get { return exchanges; }
            set { exchanges = value; }
        }

        public List<CrOtherPayType> OtherPayTypes
        {
            get { return otherPayTypes; }
            set { otherPayTypes = value; }
        }

        /// <summary>
        /// Null means the other settings are not sent.
        /// </summary>
        public CROtherSettings OtherSettings
        {
            get { return otherSettings; }
            set { otherSettings = value; }
        }
    }

    /// <summary>
    /// The parameterless constructor keeps name and barcode at "" and every number at zero.
    /// </summary>
    public class CrProduct
    {
        private int pluNo;
        private int section;
        private int subCategory;
        /// <summary>
        /// Start as "" rather than null; the five-argument constructor stores whatever it is given,
        /// null included.
        /// </summary>
        private string productName = "";
        private string barcode = "";
        private decimal price;
        private decimal stock;

        public CrProduct()
        { }

        /// <summary>
        /// Arguments come in the order PLU no, name, price, section, barcode, which is not the
        /// field order; SubCategory and Stock stay 0.
        /// </summary>
        public CrProduct(int pluNo, string productName, decimal price, int section, string barcode)
        {
            this.pluNo = pluNo;
            this.productName = productName;
            this.price = price;
            this.section = section;
            this.barcode = barcode;
        }

        public int PluNo
        {
            get { return pluNo; }
            set { pluNo = value; }
        }

        public int Section
        {
            get { return section; }
            set { section = value; }
        }

        public int SubCategory
        {
            get { return subCategory; }
            set { subCategory = value; }
        }

        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        /// <summary>
        /// Digits only; it travels as 7 BCD bytes, so at most 14 digits.
        /// </summary>
        public string Barcode
        {
            // A 13-digit barcode fits with one nibble to spare; a 15-digit one is too long for the
            // 7 bytes.
            get { return barcode; }
            set { barcode = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// Three decimals.
        /// </summary>
        public decimal Stock
        {
            get { return stock; }
            set { stock = value; }
        }
    }

    public class CrSection
    {
        private int sectionId;
        private int vatGroup;
        private string name = "";
        private decimal price;

        public CrSection()
        { }

        /// <summary>
        /// Arguments come as id, VAT group, name, price; a wrong order compiles silently for the
        /// two ints.
        /// </summary>
        public CrSection(int sectionId, int vatGroup, string name, decimal price)
        {
            this.sectionId = sectionId;
            this.vatGroup = vatGroup;
            this.name = name;
            this.price = price;
        }

        /// <summary>
        /// One digit: the register packs id and VAT group into one BCD byte.
        /// </summary>
        public int SectionId
        {
            // The one-digit limit holds for both halves: sharing one BCD byte, id and VAT group
            // must each be 0 to 9, so a section id of 12 cannot be sent.
            get { return sectionId; }
            set { sectionId = value; }
        }

        public int VatGroup
        {
            get { return vatGroup; }
            set { vatGroup = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }
    }

    public class CrVatGroup
    {
        private int no;
        private int vatRate;

        public CrVatGroup()
        { }

        public CrVatGroup(int no, int vatRate)
        {
            this.no = no;
            this.vatRate = vatRate;
        }

        public int No
        {
            get { return no; }
            set { no = value; }
        }

        /// <summary>
        /// Whole percent.
        /// </summary>
        public int VatRate
        {
            // A rate of 18 means 18 percent; a fractional rate such as 8.5 has no int form here.
            get { return vatRate; }
            set { vatRate = value; }
        }
    }

    public class CrReceiptHeader
    {
        private int lineNo;
        private string lineText = "";

        public CrReceiptHeader()
        { }

        public CrReceiptHeader(int lineNo, string lineText)
        {
            this.lineNo = lineNo;
            this.lineText = lineText;
        }

        public int LineNo
        {
            get { return lineNo; }
            set { lineNo = value; }
        }

        public string LineText
        {
            get { return lineText; }
            set { lineText = value; }
        }
    }

    /// <summary>
    /// Only a parameterless constructor; Id, Name and Password are set through properties, with the
    /// strings starting as "".
    /// </summary>
    public class CrCashier
    {
        private int id;
        private string name = "";
        private string password = "";

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }

    /// <summary>
    /// Like CrCashier, built through properties only; Name starts as "" and Rate as 0.
    /// </summary>
    public class CrExchange
    {
        private int id;
        private string name = "";
        private decimal rate;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Four decimals.
        /// </summary>
        public decimal Rate
        {
            // Read back as the BCD integer over 10^4 by ConvertBcdToDecimal, so the digits 12345
            // give 1.2345.
            get { return rate; }
            set { rate = value; }
        }
    }

    /// <summary>
    /// Like CrCashier, built through properties only, with Name starting as "".
    /// </summary>
    public class CrOtherPayType
    {
        private int id;
        private string name = "";

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    public class CROtherSettings
    {
        private decimal receiptLimit;
        private int discountRate;
        private int surchargeRate;
        private bool stockControl;
        private int printerQuality;

        public CROtherSettings()
        { }

        /// <summary>
        /// Same argument order as SetApi.SetOtherSettings, so its five values can be passed
        /// straight through; the ints and the bool default to 0 and false otherwise.
        /// </summary>
        public CROtherSettings(decimal receiptLimit, int discountRate, int surchargeRate, bool stockControl, int printerQuality)
        {
            this.receiptLimit = receiptLimit;
            this.discountRate = discountRate;
            this.surchargeRate = surchargeRate;
            this.stockControl = stockControl;
            this.printerQuality = printerQuality;
        }

        public decimal ReceiptLimit
        {
            get { return receiptLimit; }
            set { receiptLimit = value; }
        }

        public int DiscountRate
        {
            get { return discountRate; }
            set { discountRate = value; }
        }

        public int SurchargeRate
        {
            get { return surchargeRate; }
            set { surchargeRate = value; }
        }

        public bool StockControl
        {
            get { return stockControl; }
            set { stockControl = value; }
        }

        public int PrinterQuality
        {
            get { return printerQuality; }
            set { printerQuality = value; }
        }
    }

    /// <summary>
    /// What RemoveSettings clears; the flags are summed, so each is a distinct bit. Products and
    /// sections carry the SettingItem bits of the same meaning.
    /// </summary>
    public enum RemoveSelections
    {
        /// <summary>
        /// Products and sections take their values from SettingItem; the others are single bits
        /// from 0x800 to 0x40000, so RMV_SLC_CAT0 plus RMV_SLC_MACROS is 0x9000, and each bit can
        /// be tested with a bitwise and.
        /// </summary>
        RMV_SLC_PRODUCTS = (int)SettingItem.Product,
        RMV_SLC_SECTIONS = (int)SettingItem.Section,
        RMV_SLC_VARIATIONS = 0x800,
        RMV_SLC_CAT0 = 0x1000,
        RMV_SLC_CAT1 = 0x2000,
        RMV_SLC_CAT2 = 0x4000,
        RMV_SLC_MACROS = 0x8000,
        RMV_SLC_COUPONS = 0x10000,
        RMV_SLC_DEPARTMENTS = 0x20000,
        RMV_SLC_SERVICES = 0x40000
    }
}
