/*
 * Defines the records SetApi keeps in its settings store, the codes its Excel import and export
 * report, and SetData, which holds the whole store in one object. Each record is a class with
 * private fields, public get/set properties and a parameterless constructor, the shape
 * XmlSerializer needs to write and read it; all but VatGroup and SetData also have a constructor
 * that sets every field. SetApi reads one SetData from the XML file, hands out new lists of the
 * same record objects, and on each change replaces one list or value and writes the whole SetData
 * again. Records refer to each other only by number: a Section names its VAT group by VatId, and a
 * Product names its section by SectionId. Nothing here checks that such a number exists.
 */
using System.Collections.Generic;

namespace Settings
{
    /// <summary>
    /// A department ("kısım"). The sale panel has 8 buttons and puts a section on button
    /// SectionId, so stored ids are expected to be 1..8.
    /// </summary>
    public class Section
    {
        /// <summary>
        /// These initial values stay in place for any element the XML file lacks. XmlSerializer
        /// builds the object with the parameterless constructor and then sets only the properties
        /// it finds, so a record from an older or hand-edited file keeps 0 or "" for a missing
        /// value.
        /// </summary>
        private int sectionId = 0;
        private int vatId = 0;
        private string name = "";
        private decimal price = 0;

        public Section()
        {
        }

        /// <summary>
        /// The order is id, VAT group number, name, price. The two ints can be swapped without a
        /// compiler error, which would put the section on the wrong button and the wrong VAT group.
        /// </summary>
        public Section(int sectionId, int vatId, string name, decimal price)
        {
            this.sectionId = sectionId;
            this.vatId = vatId;
            this.name = name;
            this.price = price;
        }

        public int SectionId
        {
            get
            {
                return sectionId;
            }
            set
            {
                sectionId = value;
            }
        }

        /// <summary>
        /// The VAT group number (VatGroup.VatGrpNo) the section sells under.
        /// </summary>
        public int VatId
        {
            get
            {
                return vatId;
            }
            set
            {
                vatId = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }
    }

    /// <summary>
    /// A VAT group: its number and its rate in whole percent.
    /// </summary>
    public class VatGroup
    {
        private int vatGrpNo = 0;
        private int vatRate = 0;

        /// <summary>
        /// VatGroup has no constructor that takes values, so a group is filled through its two
        /// properties.
        /// </summary>
        public VatGroup()
        {
        }

        public int VatGrpNo
        {
            get
            {
                return vatGrpNo;
            }
            set
            {
                vatGrpNo = value;
            }
        }

        /// <summary>
        /// A whole number, so 18 means 18 percent, not 0.18. A fractional rate such as 1.5 cannot
        /// be stored here.
        /// </summary>
        public int VatRate
        {
            get
            {
                return vatRate;
            }
            set
            {
                vatRate = value;
            }
        }
    }

    /// <summary>
    /// One numbered line of text, used for receipt header and footer lines.
    /// </summary>
    public class LineInfo
    {
        /// <summary>
        /// GetAllHeadLines and GetAllFootLines return lines in stored order. Unlike exchanges and
        /// other payments, they are not sorted, so LineNo does not set the order of the returned
        /// list.
        /// </summary>
        private int lineNo = 0;
        private string lineText = "";

        public LineInfo()
        {
        }

        public LineInfo(int lineNo, string lineText)
        {
            this.lineNo = lineNo;
            this.lineText = lineText;
        }

        public int LineNo
        {
            get
            {
                return lineNo;
            }
            set
            {
                lineNo = value;
            }
        }

        public string LineText
        {
            get
            {
                return lineText;
            }
            set
            {
                lineText = value;
            }
        }
    }

    /// <summary>
    /// A product (PLU). Note the constructor order: name comes before the section id.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// GetAllProducts returns a new list holding these same Product objects. Changing a
        /// returned product's properties therefore changes the store in memory, but the change
        /// reaches the file only at the next save of any kind.
        /// </summary>
        private int pluNo = 0;
        private string name = "";
        private int sectionId = 0;
        /// <summary>
        /// SearchProductByBarcode compares with ==, an exact ordinal match, so "0869" and "869" are
        /// different barcodes, and so are values that differ in case. An Excel import reads a text
        /// cell trimmed, but a number-typed cell as its numeric text, so a numeric barcode such as
        /// 0869 arrives as "869".
        /// </summary>
        private string barcode = "";
        /// <summary>
        /// Export writes price and stock as double cells. Import reads them back through text into
        /// decimal, first in invariant form and then under the current culture, so a text cell
        /// "12,50" on a Turkish system gives 12.50.
        /// </summary>
        private decimal price = 0;
        private decimal stock = 0;

        public Product()
        {
        }

        public Product(int pluNo, string name, int sectionId, string barcode, decimal price, decimal stock)
        {
            this.pluNo = pluNo;
            this.name = name;
            this.sectionId = sectionId;
            this.barcode = barcode;
            this.price = price;
            this.stock = stock;
        }

        /// <summary>
        /// Import fills PluNo and SectionId with int.Parse. A cell such as "7a", or a numeric cell
        /// holding 7.5, throws, and the whole import then returns an empty list with InvalidData
        /// rather than skipping that row.
        /// </summary>
        public int PluNo
        {
            get
            {
                return pluNo;
            }
            set
            {
                pluNo = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public int SectionId
        {
            get
            {
                return sectionId;
            }
            set
            {
                sectionId = value;
            }
        }

        public string Barcode
        {
            get
            {
                return barcode;
            }
            set
            {
                barcode = value;
            }
        }

        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }

        public decimal Stock
        {
            get
            {
                return stock;
            }
            set
            {
                stock = value;
            }
        }
    }

    /// <summary>
    /// A foreign currency and its rate in TL for one unit.
    /// </summary>
    public class Exchange
    {
        /// <summary>
        /// Id sets the order of GetAllExchanges, and the sale panel takes id = index + 1. For
        /// example, stored ids 3, 1, 2 come back as 1, 2, 3 and stay in step. Stored ids 1 and 3
        /// come back with id 3 at index 1, where the panel expects id 2.
        /// </summary>
        private int id = 0;
        private string name = "";
        private decimal rate = 0;

        public Exchange()
        {
        }

        public Exchange(int id, string name, decimal rate)
        {
            this.id = id;
            this.name = name;
            this.rate = rate;
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// A decimal, so a rate with several decimal places is kept exactly through the XML file,
        /// with no double rounding.
        /// </summary>
        public decimal Rate
        {
            get
            {
                return rate;
            }
            set
            {
                rate = value;
            }
        }
    }

    /// <summary>
    /// A cashier and the password used to log in on the register. The password is stored as
    /// plain text, like every other value in the store.
    /// </summary>
    public class Cashier
    {
        /// <summary>
        /// GetAllCashiers returns cashiers in stored order, not by Id. Nothing here keeps ids
        /// unique, so two cashiers can share one.
        /// </summary>
        private int id = 0;
        private string name = "";
        private string pwd = "";

        public Cashier()
        {
        }

        public Cashier(int id, string name, string pwd)
        {
            this.id = id;
            this.name = name;
            this.pwd = pwd;
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Pwd
        {
            get
            {
                return pwd;
            }
            set
            {
                pwd = value;
            }
        }
    }

    /// <summary>
    /// A payment type other than cash, card or currency, for example a meal voucher.
    /// </summary>
    public class OtherPayType
    {
        /// <summary>
        /// Id sets the order of GetAllOtherPayments in the same way as exchange ids. Ids numbered
        /// from 1 without gaps keep list position and id in step.
        /// </summary>
        private int id = 0;
        private string name = "";

        public OtherPayType()
        {
        }

        public OtherPayType(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }

    /// <summary>
    /// Result of an Excel import or export. The panel shows any value other than NoError by its
    /// name, so the names are user-visible.
    /// </summary>
    public enum XlsDbError
    {
        /// <summary>
        /// Implicit numbering makes FileNotFound 1, FileOpenError 2, InvalidData 3 and WriteError
        /// 4, so inserting a member shifts every later number. LoadProductsFromXls can report the
        /// first three. SaveProductsToXls returns only NoError or WriteError.
        /// </summary>
        NoError = 0,
        FileNotFound,
        FileOpenError,
        InvalidData,
        WriteError
    }

    /// <summary>
    /// Everything the store keeps, as written to its XML file by SetApi. XmlSerializer needs this
    /// type to be public, with a parameterless constructor and public setters. Only SetApi uses it.
    /// </summary>
    public class SetData
    {
        /// <summary>
        /// The versions start at 1 for a new store. SetApi stores whatever version the caller
        /// passes along with each list and never changes it on its own.
        /// </summary>
        private int sectionVersion = 1;
        private int vatGroupVersion = 1;
        private int productVersion = 1;
        /// <summary>
        /// These defaults are used for a new store and for any value the file lacks: a receipt
        /// limit of 850, a discount and a surcharge of 5, printer quality 5, and stock control off.
        /// </summary>
        private decimal receiptLimit = 850m;
        private int defaultDiscount = 5;
        private int defaultSurcharge = 5;
        private bool stockControl = false;
        private int printerQuality = 5;
        /// <summary>
        /// Each list starts empty, so a fresh store, or a file without that element, gives an empty
        /// list, and SetApi's copies and searches can run without a null check.
        /// </summary>
        private List<Section> sections = new List<Section>();
        private List<VatGroup> vatGroups = new List<VatGroup>();
        private List<Product> products = new List<Product>();
        private List<LineInfo> headLines = new List<LineInfo>();
        private List<LineInfo> footLines = new List<LineInfo>();
        private List<Cashier> cashiers = new List<Cashier>();
        private List<Exchange> exchanges = new List<Exchange>();
        private List<OtherPayType> otherPayments = new List<OtherPayType>();

        /// <summary>
        /// XmlSerializer calls this constructor before it reads, which is why the field
        /// initializers above act as the store's defaults.
        /// </summary>
        public SetData()
        {
        }

        public int SectionVersion
        {
            get
            {
                return sectionVersion;
            }
            set
            {
                sectionVersion = value;
            }
        }

        public int VatGroupVersion
        {
            get
            {
                return vatGroupVersion;
            }
            set
            {
                vatGroupVersion = value;
            }
        }

        public int ProductVersion
        {
            get
            {
                return productVersion;
            }
            set
            {
                productVersion = value;
            }
        }

        public decimal ReceiptLimit
        {
            get
            {
                return receiptLimit;
            }
            set
            {
                receiptLimit = value;
            }
        }

        public int DefaultDiscount
        {
            get
            {
                return defaultDiscount;
            }
            set
            {
                defaultDiscount = value;
            }
        }

        public int DefaultSurcharge
        {
            get
            {
                return defaultSurcharge;
            }
            set
            {
                defaultSurcharge = value;
            }
        }

        public bool StockControl
        {
            get
            {
                return stockControl;
            }
            set
            {
                stockControl = value;
            }
        }

        public int PrinterQuality
        {
            get
            {
                return printerQuality;
            }
            set
            {
                printerQuality = value;
            }
        }

        // The list setters turn null into an empty list, so the lists are never null whatever
        // the file holds.

        public List<Section> Sections
        {
            get
            {
                return sections;
            }
            set
            {
                // A list replaced through SaveAllSections is a new list, so lists that
                // GetAllSections handed out earlier keep their old contents.
                sections = value ?? new List<Section>();
            }
        }

        public List<VatGroup> VatGroups
        {
            get
            {
                return vatGroups;
            }
            set
            {
                vatGroups = value ?? new List<VatGroup>();
            }
        }

        public List<Product> Products
        {
            get
            {
                return products;
            }
            set
            {
                products = value ?? new List<Product>();
            }
        }

        public List<LineInfo> HeadLines
        {
            get
            {
                return headLines;
            }
            set
            {
                headLines = value ?? new List<LineInfo>();
            }
        }

        /// <summary>
        /// Nothing in the program saves footer lines; they are only read, so they come from the
        /// file as it stands (empty unless edited by hand).
        /// </summary>
        public List<LineInfo> FootLines
        {
            get
            {
                return footLines;
            }
            set
            {
                footLines = value ?? new List<LineInfo>();
            }
        }

        public List<Cashier> Cashiers
        {
            get
            {
                return cashiers;
            }
            set
            {
                cashiers = value ?? new List<Cashier>();
            }
        }

        public List<Exchange> Exchanges
        {
            get
            {
                return exchanges;
            }
            set
            {
                exchanges = value ?? new List<Exchange>();
            }
        }

        public List<OtherPayType> OtherPayments
        {
            get
            {
                return otherPayments;
            }
            set
            {
                otherPayments = value ?? new List<OtherPayType>();
            }
        }
    }
}
