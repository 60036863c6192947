using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Settings
{
    /// <summary>
    /// The program's local store of register settings: sections, VAT groups, products, header and
    /// footer lines, cashiers, exchanges, other payment types, other settings and the versions.
    /// Kept in one XML file and written again on every save.
    /// </summary>
    public class SetApi
    {
        /// <summary>
        /// A relative path, like VendorInfo.xml, so the file is resolved against the process's
        /// current directory, not the executable's folder.
        /// </summary>
        private const string XML_PATH = "Settings.xml";

        /// <summary>
        /// Header row of an exported sheet, in the column order of the products grid.
        /// </summary>
        private static readonly string[] XLS_HEADERS = { "No", "Kısım", "Name", "Barkod", "Fiyat", "Stok" };

        private static SetApi thisInstance = null;

        private SetData data = new SetData();

        private SetApi()
        {
        }

        /// <summary>
        /// The first call loads the store. If the file is missing or unreadable, the store starts
        /// empty with the default values and the file is written at the first save.
        /// </summary>
        public static SetApi Instance()
        {
            if( thisInstance == null )
            {
                thisInstance = new SetApi();
                thisInstance.Load();
            }
            return thisInstance;
        }

        public List<Section> GetAllSections()
        {
            return new List<Section>(data.Sections);
        }

        public void SaveAllSections(List<Section> sections, int sectionVersion)
        {
            data.Sections = new List<Section>(sections);
            data.SectionVersion = sectionVersion;
            Save();
        }

        public int GetSectionVersion()
        {
            return data.SectionVersion;
        }

        public List<VatGroup> GetAllVatgroups()
        {
            return new List<VatGroup>(data.VatGroups);
        }

        public void SaveAllVatgroups(List<VatGroup> vatGroups, int vatVersion)
        {
            data.VatGroups = new List<VatGroup>(vatGroups);
            data.VatGroupVersion = vatVersion;
            Save();
        }

        public int GetVatGroupVersion()
        {
            return data.VatGroupVersion;
        }

        public List<Product> GetAllProducts()
        {
            return new List<Product>(data.Products);
        }

        public void SaveAllProducts(List<Product> products, int productVersion)
        {
            data.Products = new List<Product>(products);
            data.ProductVersion = productVersion;
            Save();
        }

        public int GetProductVersion()
        {
            return data.ProductVersion;
        }

        /// <summary>
        /// The first stored product with this barcode, or null if there is none.
        /// </summary>
        public Product SearchProductByBarcode(string barcode)
        {
            return data.Products.FirstOrDefault(p => p.Barcode == barcode);
        }

        public List<LineInfo> GetAllHeadLines()
        {
            return new List<LineInfo>(data.HeadLines);
        }

        public void SaveAllHeadLines(List<LineInfo> lines)
        {
            data.HeadLines = new List<LineInfo>(lines);
            Save();
        }

        /// <summary>
        /// Footer lines are only read; nothing in the program saves them.
        /// </summary>
        public List<LineInfo> GetAllFootLines()
        {
            return new List<LineInfo>(data.FootLines);
        }

        public List<Cashier> GetAllCashiers()
        {
            return new List<Cashier>(data.Cashiers);
        }

        public void SaveAllCashiers(List<Cashier> cashiers)
        {
            data.Cashiers = new List<Cashier>(cashiers);
            Save();
        }

        /// <summary>
        /// Ordered by Id. The sale panel addresses exchanges by list position (id = index + 1),
        /// so the order must not change between calls.
        /// </summary>
        public List<Exchange> GetAllExchanges()
        {
            return data.Exchanges.OrderBy(x => x.Id).ToList();
        }

        public void SaveAllExchanges(List<Exchange> exchanges)
        {
            data.Exchanges = new List<Exchange>(exchanges);
            Save();
        }

        /// <summary>
        /// Ordered by Id, for the same reason as GetAllExchanges.
        /// </summary>
        public List<OtherPayType> GetAllOtherPayments()
        {
            return data.OtherPayments.OrderBy(x => x.Id).ToList();
        }

        public void SaveAllOtherPayments(List<OtherPayType> payTypes)
        {
            data.OtherPayments = new List<OtherPayType>(payTypes);
            Save();
        }

        /// <summary>
        /// Stores the five other settings, in the order CROtherSettings takes them.
        /// </summary>
        public void SetOtherSettings(decimal receiptLimit, int defaultDiscount, int defaultSurcharge,
                                     bool stockControl, int printerQuality)
        {
            data.ReceiptLimit = receiptLimit;
            data.DefaultDiscount = defaultDiscount;
            data.DefaultSurcharge = defaultSurcharge;
            data.StockControl = stockControl;
            data.PrinterQuality = printerQuality;
            Save();
        }

        public decimal GetReceiptLimit()
        {
            return data.ReceiptLimit;
        }

        public int GetDefaultDiscount()
        {
            return data.DefaultDiscount;
        }

        public int GetDefaultSurcharge()
        {
            return data.DefaultSurcharge;
        }

        public bool GetStockControl()
        {
            return data.StockControl;
        }

        public int GetPrinterQuality()
        {
            return data.PrinterQuality;
        }

        /// <summary>
        /// Reads products from the first sheet of an .xls or .xlsx file (the format follows the
        /// extension). Row 1 is a header; each later row holds PLU no, section, name, barcode,
        /// price and stock in columns A-F. Rows with an empty column A are skipped. On error the
        /// returned list is empty and err says why.
        /// </summary>
        public List<Product> LoadProductsFromXls(string path, ref XlsDbError err)
        {
            List<Product> products = new List<Product>();
            IWorkbook workbook = null;

            err = XlsDbError.NoError;

            if( !File.Exists(path) )
            {
                err = XlsDbError.FileNotFound;
                return products;
            }

            try
            {
                using( FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
                {
                    if( IsXlsx(path) )
                    {
                        workbook = new XSSFWorkbook(stream);
                    }
                    else
                    {
                        workbook = new HSSFWorkbook(stream);
                    }
                }
            }
            catch
            {
                err = XlsDbError.FileOpenError;
                return products;
            }

            try
            {
                ISheet sheet = workbook.GetSheetAt(0);

                for( int i = 1; i <= sheet.LastRowNum; i++ )
                {
                    IRow row = sheet.GetRow(i);
                    if( row == null || CellText(row.GetCell(0)) == "" )
                    {
                        continue;
                    }

                    Product prod = new Product();
                    prod.PluNo = ParseInt(CellText(row.GetCell(0)));
                    prod.SectionId = ParseInt(CellText(row.GetCell(1)));
                    prod.Name = CellText(row.GetCell(2));
                    prod.Barcode = CellText(row.GetCell(3));
                    prod.Price = ParseDecimal(CellText(row.GetCell(4)));
                    prod.Stock = ParseDecimal(CellText(row.GetCell(5)));
                    products.Add(prod);
                }
            }
            catch
            {
                err = XlsDbError.InvalidData;
                products.Clear();
            }

            return products;
        }

        /// <summary>
        /// Writes a header row and then one product a row, in the layout LoadProductsFromXls
        /// reads, replacing whatever the file held. The format follows the extension: .xlsx, or
        /// else .xls (which holds at most 65535 products).
        /// </summary>
        public XlsDbError SaveProductsToXls(string path, List<Product> products)
        {
            try
            {
                IWorkbook workbook;
                if( IsXlsx(path) )
                {
                    workbook = new XSSFWorkbook();
                }
                else
                {
                    workbook = new HSSFWorkbook();
                }

                ISheet sheet = workbook.CreateSheet("PLU");
                IRow header = sheet.CreateRow(0);
                for( int i = 0; i < XLS_HEADERS.Length; i++ )
                {
                    header.CreateCell(i).SetCellValue(XLS_HEADERS[i]);
                }

                for( int i = 0; i < products.Count; i++ )
                {
                    Product prod = products[i];
                    IRow row = sheet.CreateRow(i + 1);
                    row.CreateCell(0).SetCellValue(prod.PluNo);
                    row.CreateCell(1).SetCellValue(prod.SectionId);
                    row.CreateCell(2).SetCellValue(prod.Name ?? "");
                    // Text, so a barcode keeps its leading zeros.
                    row.CreateCell(3).SetCellValue(prod.Barcode ?? "");
                    row.CreateCell(4).SetCellValue((double)prod.Price);
                    row.CreateCell(5).SetCellValue((double)prod.Stock);
                }

                // Built in memory first, so a failure leaves the chosen file as it was.
                byte[] bytes;
                using( MemoryStream stream = new MemoryStream() )
                {
                    workbook.Write(stream);
                    bytes = stream.ToArray();
                }
                File.WriteAllBytes(path, bytes);
            }
            catch
            {
                return XlsDbError.WriteError;
            }

            return XlsDbError.NoError;
        }

        private static bool IsXlsx(string path)
        {
            return string.Equals(Path.GetExtension(path), ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A cell's value as text: numbers in invariant form ("12.5"), strings trimmed, and ""
        /// for a missing, blank or other cell. A formula gives its cached result.
        /// </summary>
        private static string CellText(ICell cell)
        {
            if( cell == null )
            {
                return "";
            }

            CellType type = cell.CellType;
            if( type == CellType.Formula )
            {
                type = cell.CachedFormulaResultType;
            }

            if( type == CellType.Numeric )
            {
                return ((decimal)cell.NumericCellValue).ToString(CultureInfo.InvariantCulture);
            }
            if( type == CellType.String )
            {
                return cell.StringCellValue.Trim();
            }
            return "";
        }

        private static int ParseInt(string text)
        {
            return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts "12.50" and, as text typed under the current culture, "12,50" on a Turkish
        /// system. Thousands separators are not accepted, so neither form is misread.
        /// </summary>
        private static decimal ParseDecimal(string text)
        {
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                  NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            decimal value;

            if( decimal.TryParse(text, styles, CultureInfo.InvariantCulture, out value) )
            {
                return value;
            }
            return decimal.Parse(text, styles, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Replaces the store with the file's contents. On any error, such as a missing or
        /// unreadable file, the store keeps its current (default) values.
        /// </summary>
        private void Load()
        {
            StreamReader reader = null;

            try
            {
                // XmlSerializer goes through SetData's public properties. Renaming one changes the
                // XML element, and an older file will no longer fill that value.
                XmlSerializer serializer = new XmlSerializer(typeof(SetData));
                reader = new StreamReader(XML_PATH);
                SetData loaded = (SetData)serializer.Deserialize(reader);
                if( loaded != null )
                {
                    data = loaded;
                }
            }
            catch
            {
            }
            finally
            {
                if( reader != null )
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Overwrites the file with the whole store; an error is ignored, and the values in memory
        /// are kept either way. A failure partway through can leave the file truncated.
        /// </summary>
        private void Save()
        {
            StreamWriter writer = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SetData));
                writer = new StreamWriter(XML_PATH);
                serializer.Serialize(writer, data);
            }
            catch
            {
            }
            finally
            {
                if( writer != null )
                {
                    writer.Close();
                }
            }
        }
    }
}
