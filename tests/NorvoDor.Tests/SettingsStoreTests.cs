/*
 * Tests the settings store's defaults and its Excel product export and import, including each
 * error code the import and export can return. Each test gets its own instance, so every test
 * snapshots the bytes of Settings.xml before it runs. Dispose deletes the temp paths the test
 * handed out, writes the snapshot back and reloads the store, so a test that rewrites the file
 * through StartWith does not affect the next one. The store is reached through SetApi.Instance().
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Settings;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// The program's local store (Settings.xml) and its Excel product files, including their
    /// error paths. Each test leaves Settings.xml as found and the store reloaded from it.
    /// </summary>
    public class SettingsStoreTests : IDisposable
    {
        /// <summary>
        /// A field initializer, so the snapshot is taken before any test body can change the file.
        /// </summary>
        private readonly byte[] settingsFile = ProgramJobTests.Snapshot("Settings.xml");
        private readonly List<string> created = new List<string>();

        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so paths that were only named and
            // never written are fine.
            foreach (string path in created) File.Delete(path);
            // The file must be restored before the reload, or the store would reread the test's
            // contents.
            ProgramJobTests.Restore("Settings.xml", settingsFile);
            ProgramJobTests.ReloadStore();
        }

        private string TempFile(string extension)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call yields a new,
            // unique name.
            string path = Path.Combine(Path.GetTempPath(), "norvodor-" + Guid.NewGuid().ToString("N") + extension);
            // Registered before anything is written, so Dispose also removes files that a failing
            // test leaves behind.
            created.Add(path);
            return path;
        }

        /// <summary>The store as the program finds it at start, after Settings.xml got these bytes (null: no file).</summary>
        private static SetApi StartWith(byte[] file)
        {
            // The file is written before the reload, so Instance() reflects these bytes.
            ProgramJobTests.Restore("Settings.xml", file);
            ProgramJobTests.ReloadStore();
            return SetApi.Instance();
        }

        private static void AssertDefaults(SetApi store)
        {
            Assert.Equal(new[] { 1, 1, 1 }, new[] { store.GetSectionVersion(), store.GetVatGroupVersion(), store.GetProductVersion() });
            Assert.Equal(850m, store.GetReceiptLimit());
            Assert.Equal(new[] { 5, 5, 5 }, new[] { store.GetDefaultDiscount(), store.GetDefaultSurcharge(), store.GetPrinterQuality() });
            Assert.False(store.GetStockControl());
            Assert.Empty(store.GetAllSections());
            Assert.Empty(store.GetAllProducts());
            Assert.Empty(store.GetAllExchanges());
        }

        [Fact]
        public void NothingStoredGivesTheDesignerDefaultsAndTheProgrammingPanelBuilds()
        {
            SetApi store = StartWith(null);

            AssertDefaults(store);
            // Every default fits its control's range, or the panel's constructor throws at start.
            new DetCntrlProgram().Dispose();
        }

        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ProductsExportedToExcelImportAgain(string extension)
        {
            string path = TempFile(extension);
            // The file already exists, so a NoError result and a matching read-back show that the
            // save overwrites it.
            File.WriteAllText(path, "an older file, replaced");
            // The second product has a large PLU, non-ASCII letters, an empty barcode and
            // fractional stock, so each of these must survive the round trip.
            List<Product> products = new List<Product> { new Product(1, "ELMA", 2, "0012345", 2.25m, 100m), new Product(70000, "ÇAY 1KG", 4, "", 12.5m, 0.5m) };

            Assert.Equal(XlsDbError.NoError, SetApi.Instance().SaveProductsToXls(path, products));
            // Set to a failure value, so the assertion only passes if the load sets NoError.
            XlsDbError err = XlsDbError.WriteError;
            List<Product> read = SetApi.Instance().LoadProductsFromXls(path, ref err);

            Assert.Equal(XlsDbError.NoError, err);
            // Both products are compared field by field, in order.
            Assert.Equal(products.Select(p => new object[] { p.PluNo, p.SectionId, p.Name, p.Barcode, p.Price, p.Stock }),
                         read.Select(p => new object[] { p.PluNo, p.SectionId, p.Name, p.Barcode, p.Price, p.Stock }));
        }

        [Fact]
        public void MissingExcelFileIsFileNotFound()
        {
            XlsDbError err = XlsDbError.NoError;
            // TempFile only names a path and creates nothing, so the file is missing.
            List<Product> read = SetApi.Instance().LoadProductsFromXls(TempFile(".xls"), ref err);

            Assert.Equal(XlsDbError.FileNotFound, err);
            Assert.Empty(read);
        }

        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ExcelFileThatIsNoWorkbookIsFileOpenError(string extension)
        {
            string path = TempFile(extension);
            // The file exists and has the right extension but holds plain text, so it fails at the
            // open step, not at the file lookup.
            File.WriteAllText(path, "No,Kısım,Name\n1,1,ELMA\n");
            XlsDbError err = XlsDbError.NoError;

            SetApi.Instance().LoadProductsFromXls(path, ref err);

            Assert.Equal(XlsDbError.FileOpenError, err);
        }

        [Fact]
        public void BadCellIsInvalidDataAndNoProducts()
        {
            string path = TempFile(".xls");
            IWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("PLU");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("No");
            IRow good = sheet.CreateRow(1), bad = sheet.CreateRow(2);
            good.CreateCell(0).SetCellValue(1); good.CreateCell(1).SetCellValue(1); good.CreateCell(4).SetCellValue(2.5);
            // Column 4 holds a number in the good row but text in this row.
            bad.CreateCell(0).SetCellValue(2); bad.CreateCell(1).SetCellValue(1); bad.CreateCell(4).SetCellValue("iki lira");
            using (FileStream stream = File.Create(path)) book.Write(stream);
            XlsDbError err = XlsDbError.NoError;

            List<Product> read = SetApi.Instance().LoadProductsFromXls(path, ref err);

            Assert.Equal(XlsDbError.InvalidData, err);
            // One bad row empties the whole result, including the valid row 1.
            Assert.Empty(read);
        }

        [Fact]
        public void ExportToAnUnwritablePlaceIsWriteError()
        {
            // TempFile("") names a path that is never created, so the file's parent folder is
            // missing.
            string path = Path.Combine(TempFile(""), "plu_dosyasi.xls");   // its folder does not exist

            Assert.Equal(XlsDbError.WriteError, SetApi.Instance().SaveProductsToXls(path, new List<Product> { new Product(1, "ELMA", 1, "1", 1m, 1m) }));
        }
    }
}
