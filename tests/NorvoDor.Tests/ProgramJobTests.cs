/*
 * Runs whole jobs through the program's panels against the register that RegisterFixture serves,
 * then checks the register's journal, its Server counters or the settings store. Tests share the
 * register through the "Register" collection. xUnit builds a new instance for each test, so the
 * constructor snapshots Settings.xml and VendorInfo.xml, and Dispose writes them back and drops
 * the store singleton. Where earlier tests may have left the same journal text, entries are
 * counted before and after the job. Tests that open MainForm or press "Başlangıç" replace the
 * core, and they end by calling register.Pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IntegrationCore;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// One job a test, driven through the program's own panels as MainForm joins them
    /// (built under Xvfb, buttons pressed with PerformClick), against the register stand-in. Only
    /// handlers that open no modal dialog are here; the others are covered through CoreApi.
    /// Sale references 5001-5099 belong to this class.
    /// </summary>
    [Collection("Register")]
    public class ProgramJobTests : IDisposable
    {
        /// <summary>
        /// Shared by every test in the collection; its Server gives the port, serial, Z number,
        /// product count, key lock and logged cashier that the tests assert on.
        /// </summary>
        private readonly RegisterFixture register;
        /// <summary>
        /// Byte copies taken when this test's instance is built, or null for a file that was absent
        /// then.
        /// </summary>
        private readonly byte[] settingsFile, vendorFile;

        public ProgramJobTests(RegisterFixture register)
        {
            this.register = register;
            settingsFile = Snapshot("Settings.xml");
            vendorFile = Snapshot("VendorInfo.xml");
        }

        /// <summary>Leaves Settings.xml and VendorInfo.xml as found, and the store reloaded from them.</summary>
        public void Dispose()
        {
            // Restores the files before ReloadStore, so the next Instance() reads them as found
            // and not what the test left in memory.
            Restore("Settings.xml", settingsFile);
            Restore("VendorInfo.xml", vendorFile);
            ReloadStore();
        }

        internal static byte[] Snapshot(string path)
        {
            // Null marks a missing file, so Restore deletes the file instead of writing it.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        internal static void Restore(string path, byte[] bytes)
        {
            // Deleting a file that does not exist does not throw, so restoring an absent file is
            // harmless.
            if (bytes == null) File.Delete(path);
            else File.WriteAllBytes(path, bytes);
        }

        /// <summary>Drops the store's singleton, so the next SetApi.Instance() loads Settings.xml again.</summary>
        internal static void ReloadStore()
        {
            // Sets SetApi's private static thisInstance to null through reflection.
            typeof(Settings.SetApi).GetField("thisInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        internal static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static Form Host(Control panel)
        {
            Form form = new Form { Width = 1200, Height = 800 };
            form.Controls.Add(panel);
            form.Show();
            return form;
        }

        /// <summary>Presses a panel's button, bringing its tab page to the front first as a user would.</summary>
        private static void Press(Control panel, string button)
        {
            Button btn = Get<Button>(panel, button);
            // Only a button placed directly on a TabPage switches tabs; any other button is
            // clicked as it stands.
            TabPage page = btn.Parent as TabPage;
            if (page != null) ((TabControl)page.Parent).SelectedTab = page;
            // PerformClick raises Click only for a button that can be selected. A button on a page
            // that is not in front is not visible and cannot be selected, which is why the tab is
            // switched first.
            btn.PerformClick();
        }

        /// <summary>The open day's transaction file on the register.</summary>
        private string Journal()
        {
            // The open day is numbered one past the last Z report, so after a Z the transaction
            // file read here moves to the new day.
            return CoreApi.GetInstance().GetTranFile(register.Server.LastZNo + 1);
        }

        private static int Count(string text, string what)
        {
            // Escaped so the text is matched literally; Regex.Matches counts occurrences that do
            // not overlap.
            return Regex.Matches(text, Regex.Escape(what)).Count;
        }

        private static List<string> Lines(DetCntrlSales panel)
        {
            // Returns each detail line's item text as the panel wrote it, with the trailing "\n"
            // the assertions expect.
            return Get<ListView>(panel, "listViewDetail").Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
        }

        /// <summary>A sales panel built on a store holding section 1 at the given price.</summary>
        private static DetCntrlSales SalesPanel(decimal price)
        {
            // Saved with section version 1 before the panel is built, so the panel is created over
            // a store holding section 1 at this price.
            Settings.SetApi.Instance().SaveAllSections(new List<Settings.Section> { new Settings.Section(1, 1, "KISIM 1", price) }, 1);
            return new DetCntrlSales();
        }

        /// <summary>Unticks every setting group on the Programlama panel except those named.</summary>
        private static void TickOnly(DetCntrlProgram panel, params string[] boxes)
        {
            // Sets all eight boxes every time, so only the named groups go out when settings are
            // sent or removed.
            foreach (string box in new[] { "chkVatGroups", "chkSection", "chkRcptHeader", "chkProducts", "chkCashiers",
                                           "chkExchanges", "chkOtherPayTypes", "chkOtherSettings" })
                Get<CheckBox>(panel, box).Checked = boxes.Contains(box);
        }

        /// <summary>
        /// Types a row into a grid's new row as a user would: its tab page brought to the front, the
        /// new row entered, each cell edited in turn, then the new row below entered.
        /// </summary>
        private static void Type(DataGridView grid, params string[] typed)
        {
            ((TabControl)grid.Parent.Parent).SelectedTab = (TabPage)grid.Parent;
            // Entering the grid's new row first makes it the row that the values are typed into.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
            for (int i = 0; i < typed.Length; i++)
            {
                // The row comes from CurrentCell and not from NewRowIndex, because once editing
                // starts in the new row, the grid adds another new row below and NewRowIndex moves
                // to it.
                grid.CurrentCell = grid.Rows[grid.CurrentCell.RowIndex].Cells[i];
                // BeginEdit(true) creates the editing control with its text selected. Moving
                // CurrentCell to the next cell commits the edit.
                grid.BeginEdit(true);
                grid.EditingControl.Text = typed[i];
            }
            // Moving to the new row below commits the last cell and the whole typed row.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
        }

        /// <summary>
        /// MainForm must show its five menu buttons in order with the shared sales panel as the
        /// only detail control. The core must be rebuilt, and LogOut's debug text must reach
        /// rtbDebug.
        /// </summary>
        [Fact]
        public void StartOpensTheMainWindowWithFivePanelsAndSalesShowing()
        {
            CoreApi before = CoreApi.GetInstance();
            MainForm form = new MainForm();
            try
            {
                form.Show();
                // DoEvents handles the messages queued while the form was shown, before the checks
                // run.
                Application.DoEvents();

                Assert.Equal(new[] { "Satış", "İade İşlemleri", "Programlama", "Eşleme ve Başlangıç", "Diğer İşlemler" },
                             Get<Panel>(form, "pnlMenu").Controls.OfType<Button>().Select(b => b.Text));
                Assert.Same(DetCntrlSales.Intance(), Get<Panel>(form, "pnlDetail").Controls.Cast<Control>().Single());
                // The core is created anew from VendorInfo.xml and its debug text reaches the log.
                Assert.NotSame(before, CoreApi.GetInstance());
                Assert.Equal(FcrError.None, CoreApi.GetInstance().LogOut());
                Assert.Contains("İşlem Başarılı", Get<RichTextBox>(form, "rtbDebug").Text);
            }
            finally
            {
                // Keep the shared panel and the pairing dialog's subscribers alive for later tests.
                MethodInfo handler = typeof(MainForm).GetMethod("vendorCntrl_OnVendorInfoSelected", BindingFlags.NonPublic | BindingFlags.Instance);
                // A delegate built from the same form and method compares equal to the one
                // MainForm subscribed, so -= removes it from the InputService singleton's event.
                InputService.Intance().OnVendorInfoChanged -= (VendorEventHandler)Delegate.CreateDelegate(typeof(VendorEventHandler), form, handler);
                // Form.Dispose disposes its child controls, so pnlDetail is cleared first to keep
                // the shared sales panel out of that.
                Get<Panel>(form, "pnlDetail").Controls.Clear();
                form.Dispose();
                // MainForm created a new core, so Pair runs here even when an assertion has
                // failed.
                register.Pair();
            }
        }

        /// <summary>
        /// The dialog fills in the last pairing: the loopback address and the port that
        /// register.Server listens on.
        /// </summary>
        [Fact]
        public void PairingDialogOpensWithTheLastPairing()
        {
            using (InputService dialog = new InputService())
            {
                dialog.Show();
                Assert.Equal("127.0.0.1", Get<TextBox>(dialog, "txtDeviceIp").Text);
                Assert.Equal(register.Server.Port, (int)Get<NumericUpDown>(dialog, "numerDevicePort").Value);
            }
        }

        /// <summary>
        /// With chkGetResult ticked, the result comes back with the sale and fills the detail list.
        /// The expected lines use the current culture's decimal separator, through string.Format.
        /// </summary>
        [Fact]
        public void SaleWithWaitForResultShowsTheRegistersResult()
        {
            DetCntrlSales panel = SalesPanel(12.50m);
            using (Host(panel))
            {
                Press(panel, "btnSection1");
                Press(panel, "btnCash");
                Get<CheckBox>(panel, "chkGetResult").Checked = true;
                Get<NumericUpDown>(panel, "numerSaleRefNum").Value = 5001;
                Press(panel, "btnSubmitSale");

                List<string> lines = Lines(panel);
                Assert.Contains(string.Format("TOPLAM      : {0:0.00}\n", 12.50m), lines);
                Assert.Contains(string.Format("NAKİT       : {0:0.00}\n", 12.50m), lines);
            }
        }

        /// <summary>Pairing goes no further when the core can't be created from the vendor identity.</summary>
        [Fact]
        public void PairingStopsWhenTheCoreCannotBeCreated()
        {
            using (InputService dialog = new InputService())
            {
                // A subscriber that throws makes the vendor change fail when the dialog is
                // submitted.
                dialog.OnVendorInfoChanged += vendor => { throw new InvalidOperationException(); };
                dialog.Show();
                // Any InputConfirm is submitted so a failing run ends instead of hanging; the
                // check is that none appeared.
                List<Form> seen = PanelSlipTests.Answering(Get<Button>(dialog, "btnSubmit").PerformClick, dlg =>
                {
                    if (dlg is InputConfirm) Get<Button>(dlg, "btnSubmit").PerformClick();
                });
                Assert.DoesNotContain(seen, dlg => dlg is InputConfirm);
            }
        }

        /// <summary>
        /// After a subtotal, typing 5 and pressing surcharge must leave txtInput empty.
        /// </summary>
        [Fact]
        public void SubtotalSurchargeClearsTheTypedNumber()
        {
            DetCntrlSales panel = SalesPanel(10m);
            using (Host(panel))
            {
                Press(panel, "btnSection1");
                Press(panel, "btnSubTotal");
                Press(panel, "btnNum5");
                Press(panel, "btnSurcharge");

                Assert.Equal("", Get<TextBox>(panel, "txtInput").Text);
            }
        }

        /// <summary>Discount and surcharge on an empty basket do nothing.</summary>
        [Fact]
        public void AdjustmentOnAnEmptyBasketIsIgnored()
        {
            DetCntrlSales panel = SalesPanel(10m);
            using (Host(panel))
            {
                // No section has been pressed, so the basket is still empty when 5 is typed and
                // both adjustments are pressed.
                Press(panel, "btnNum5");
                Press(panel, "btnDiscount");
                Press(panel, "btnSurcharge");

                Assert.Empty(Lines(panel));
            }
        }

        /// <summary>
        /// Without chkGetResult, the submit only shows "İŞLEM BAŞARILI" and lists nothing.
        /// btnGetSaleResult then fetches the result for reference 5002.
        /// </summary>
        [Fact]
        public void SaleResultByReferenceFillsTheList()
        {
            DetCntrlSales panel = SalesPanel(7.25m);
            using (Host(panel))
            {
                Press(panel, "btnSection1");
                Press(panel, "btnCash");
                Get<NumericUpDown>(panel, "numerSaleRefNum").Value = 5002;
                Press(panel, "btnSubmitSale");
                Assert.Equal("İŞLEM BAŞARILI", Get<Label>(panel, "lblInformation").Text);
                Assert.Empty(Lines(panel));

                Press(panel, "btnGetSaleResult");

                Assert.Contains(string.Format("TOPLAM      : {0:0.00}\n", 7.25m), Lines(panel));
            }
        }

        /// <summary>
        /// A section is sold with no payment, then the basket is emptied with reference 5003. The
        /// journal must show the cancel, with the reference written in six digits as 005003.
        /// </summary>
        [Fact]
        public void EmptyBasketCancelsTheReceiptOnTheRegister()
        {
            DetCntrlSales panel = SalesPanel(3m);
            using (Host(panel))
            {
                Press(panel, "btnSection1");
                Get<NumericUpDown>(panel, "numerSaleRefNum").Value = 5003;
                Press(panel, "btnClearBasket");

                Assert.Empty(Lines(panel));
                Assert.Contains("FIS IPTAL REF 005003", Journal());
            }
        }

        /// <summary>Emptying a basket in payment before pairing frees it for the next sale.</summary>
        [Fact]
        public void EmptyBasketWithNoPairingFreesTheBasket()
        {
            // last_serial.dat in the base directory is overwritten with "NOTPAIRED" for the clear,
            // and is restored in finally even if the clear throws.
            string serialFile = AppDomain.CurrentDomain.BaseDirectory + "last_serial.dat";
            byte[] serial = Snapshot(serialFile);
            DetCntrlSales panel = SalesPanel(3m);
            using (Host(panel))
            {
                Press(panel, "btnSection1");
                Press(panel, "btnCash");
                File.WriteAllText(serialFile, "NOTPAIRED");
                try
                {
                    // Every dialog the clear opens is answered by submitting it.
                    PanelSlipTests.Answering(Get<Button>(panel, "btnClearBasket").PerformClick, dlg => Get<Button>(dlg, "btnSubmit").PerformClick());
                }
                finally
                {
                    Restore(serialFile, serial);
                }
                Press(panel, "btnSection1");

                // A single line after pressing a section again shows the basket took a new sale.
                Assert.Single(Lines(panel));
            }
        }

        /// <summary>
        /// The return receipt's serial, amount and VAT must reach the journal, first for 25 with
        /// VAT 2.5, then for 1000 with VAT 150.
        /// </summary>
        [Fact]
        public void ReturnReceiptReachesTheRegister()
        {
            DetCntrlReturn panel = new DetCntrlReturn();
            using (Host(panel))
            {
                Get<TextBox>(panel, "txtFcrSerialNumber").Text = "TS 00005004";
                Get<NumericUpDown>(panel, "numerAmount").Value = 25m;
                Get<NumericUpDown>(panel, "numerKDV").Value = 2.5m;
                Press(panel, "btnReturn");

                Assert.Contains("IADE FISI TS 00005004 Z 1 FIS 1 EKU 1 TUTAR", Journal());

                // A VAT above 100 for a larger receipt.
                Get<NumericUpDown>(panel, "numerAmount").Value = 1000m;
                Get<NumericUpDown>(panel, "numerKDV").Value = 150m;
                Press(panel, "btnReturn");

                // The amounts are journaled with two decimals, so 1000 and 150 appear as 1000.00
                // and 150.00.
                Assert.Contains("TUTAR 1000.00 KDV 150.00", Journal());
            }
        }

        [Fact]
        public void BankVoidAndRefundFromTheReturnPanelReachTheRegister()
        {
            DetCntrlReturn panel = new DetCntrlReturn();
            using (Host(panel))
            {
                // Counted first, because the open day's journal can already hold the same lines
                // from earlier tests.
                int voids = Count(Journal(), "BANKA ISLEM 2 BANKA 1 "), refunds = Count(Journal(), "BANKA ISLEM 4 BANKA 2 ");
                Press(panel, "btnBankVoid");                              // bank 1, batch 1, STAN 1
                // The refund uses bank 2, reference 123456 and amount 10, and is journaled as
                // "BANKA ISLEM 4 BANKA 2".
                Get<NumericUpDown>(panel, "numerReturnBankId").Value = 2;
                Get<TextBox>(panel, "txtBankReferenceNo").Text = "123456";
                Get<NumericUpDown>(panel, "numerBankRetrunAmount").Value = 10m;
                Press(panel, "btnBankReturn");

                string journal = Journal();
                Assert.Equal(voids + 1, Count(journal, "BANKA ISLEM 2 BANKA 1 "));
                Assert.Equal(refunds + 1, Count(journal, "BANKA ISLEM 4 BANKA 2 "));
            }
        }

        /// <summary>
        /// Sends three generated products, one header line and a receipt limit with only those
        /// groups ticked. The checks then read the store back from Settings.xml: header in upper
        /// case, product version up by one.
        /// </summary>
        [Fact]
        public void KasayaGonderKeepsGeneratedProductsHeadersAndOtherSettingsInTheStore()
        {
            int version = Settings.SetApi.Instance().GetProductVersion();
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                Get<NumericUpDown>(panel, "numerToProduce").Value = 3;
                Press(panel, "btnCreateDummy");
                Get<DataTable>(panel, "dtHeaders").Rows.Add(9, "hoş gelen");
                Get<NumericUpDown>(panel, "numerRcptLimit").Value = 120.50m;
                TickOnly(panel, "chkProducts", "chkRcptHeader", "chkOtherSettings");
                Press(panel, "btnSendSettings");
            }

            // Dropping the singleton makes the checks below read Settings.xml and not the panel's
            // store in memory.
            ReloadStore();
            Settings.SetApi store = Settings.SetApi.Instance();
            Assert.Equal(new[] { "PLU 1", "PLU 2", "PLU 3" }, store.GetAllProducts().Select(p => p.Name));
            Assert.Equal(version + 1, store.GetProductVersion());
            Assert.Contains("HOŞ GELEN", store.GetAllHeadLines().Select(l => l.LineText));
            Assert.Equal(120.50m, store.GetReceiptLimit());
        }

        /// <summary>A section typed into the grid's new row, Tab by Tab and Enter, as a user would.</summary>
        [Fact]
        public void ASectionTypedIntoTheNewRowIsStoredAndSent()
        {
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                // 2.5m.ToString() uses the current culture's decimal separator, matching what is
                // typed into the price cell.
                Type(Get<DataGridView>(panel, "dgSections"), "8", "manav", "1", 2.5m.ToString());
                TickOnly(panel, "chkSection");
                Press(panel, "btnSendSettings");

                FcrError err;
                SettingData onRegister = CoreApi.GetInstance().TrySettingUpload(out err, new HeadBlock());
                // The name comes back from the register padded, hence Trim; it was typed in lower
                // case and is checked in upper case.
                Assert.Equal("MANAV", onRegister.Sections.Single(s => s.SectionId == 8).Name.Trim());
                // The register is shared: with no sections defined it takes a sale on any section.
                CoreApi.GetInstance().RemoveSettings((int)SettingItem.Section);
            }

            ReloadStore();
            Settings.Section stored = Settings.SetApi.Instance().GetAllSections().Single(s => s.SectionId == 8);
            // The price is read after a reload, so the typed 2.5 must have reached Settings.xml.
            Assert.Equal(2.5m, stored.Price);
        }

        /// <summary>A cashier typed into the new row of a grid that already holds cashiers.</summary>
        [Fact]
        public void ACashierTypedBelowStoredCashiersIsStoredAndSent()
        {
            // Two cashiers are stored first, so the typed row goes below rows already in the grid.
            Settings.SetApi.Instance().SaveAllCashiers(new List<Settings.Cashier> {
                new Settings.Cashier(1, "AYSE", "1234"), new Settings.Cashier(2, "MEHMET", "5678") });
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                Type(Get<DataGridView>(panel, "dgCashiers"), "3", "zeynep", "4321");
                TickOnly(panel, "chkCashiers");
                Press(panel, "btnSendSettings");

                // Logging in with the typed id and password shows the new cashier reached the
                // register.
                Assert.Equal(FcrError.None, CoreApi.GetInstance().LogIn(3, "4321"));
            }

            ReloadStore();
            // The stored list keeps its order, and the typed name is stored in upper case.
            Assert.Equal(new[] { "AYSE", "MEHMET", "ZEYNEP" }, Settings.SetApi.Instance().GetAllCashiers().Select(c => c.Name));
        }

        /// <summary>A product typed into the empty product grid's new row goes out as the product file.</summary>
        [Fact]
        public void AProductTypedIntoTheNewRowIsSentAsTheProductFile()
        {
            // An empty product list is saved with version 1, so the grid starts with only its new
            // row.
            Settings.SetApi.Instance().SaveAllProducts(new List<Settings.Product>(), 1);
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                // The values follow the grid's column order. btnSendBulk sends the product file
                // with no group ticked.
                Type(Get<DataGridView>(panel, "dgProducts"), "7", "1", "elma", "869", 3m.ToString(), "10");
                Press(panel, "btnSendBulk");

                Assert.Equal(1, register.Server.ProductCount);
            }
        }

        /// <summary>Every generated product shows, and entering the grid's new row adds none.</summary>
        [Fact]
        public void GeneratedProductsAllShowAndAreSentAfterTheNewRowIsEntered()
        {
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                // Products are removed from the register first, so its count holds only what this
                // test sends.
                TickOnly(panel, "chkProducts");
                Press(panel, "btnRemoveSettings");
                Get<NumericUpDown>(panel, "numerToProduce").Value = 30;
                Press(panel, "btnCreateDummy");
                DataGridView grid = Get<DataGridView>(panel, "dgProducts");
                Assert.Equal(30, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));

                // The new row is entered after generating. Both counts staying at 30 show that
                // entering it adds no product.
                grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                Press(panel, "btnSendSettings");
                Assert.Equal(30, register.Server.ProductCount);
            }

            ReloadStore();
            Assert.Equal(30, Settings.SetApi.Instance().GetAllProducts().Count);
        }

        [Fact]
        public void SettingsAndTheBulkProductFileReachTheRegister()
        {
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                Get<NumericUpDown>(panel, "numerToProduce").Value = 30;   // two blocks of at most 25
                Press(panel, "btnCreateDummy");
                TickOnly(panel, "chkProducts");
                Press(panel, "btnSendSettings");

                FcrError err;
                SettingData onRegister = CoreApi.GetInstance().TrySettingUpload(out err, new HeadBlock());
                Assert.Equal(FcrError.None, err);
                // The name comes back padded, hence Trim. The register's product version must
                // match the store's.
                Assert.Equal("PLU 30", onRegister.Products.Single(p => p.PluNo == 30).ProductName.Trim());
                Assert.Equal(Settings.SetApi.Instance().GetProductVersion(), onRegister.HeadItems.ProductVersion);

                // The bulk file replaces every product on the register.
                Get<NumericUpDown>(panel, "numerToProduce").Value = 4;
                Press(panel, "btnCreateDummy");
                Press(panel, "btnSendBulk");
                // The count is 4 after 30 were sent.
                Assert.Equal(4, register.Server.ProductCount);
            }
        }

        [Fact]
        public void KasadanSilDeletesTheTickedGroupsOnTheRegister()
        {
            // Two products are sent as the bulk file, then removed with only products ticked,
            // which must leave the register with none.
            DetCntrlProgram panel = new DetCntrlProgram();
            using (Host(panel))
            {
                Get<NumericUpDown>(panel, "numerToProduce").Value = 2;
                Press(panel, "btnCreateDummy");
                Press(panel, "btnSendBulk");
                Assert.Equal(2, register.Server.ProductCount);

                TickOnly(panel, "chkProducts");
                Press(panel, "btnRemoveSettings");

                Assert.Equal(0, register.Server.ProductCount);
            }
        }

        [Fact]
        public void XReportZReportAndFiscalReferenceFromOtherOperations()
        {
            DetCntrlOther panel = new DetCntrlOther();
            using (Host(panel))
            {
                // Counted first; an X report must add one "X RAPORU" to the journal, and a Z
                // report must raise LastZNo by one.
                int xReports = Count(Journal(), "X RAPORU"), lastZ = register.Server.LastZNo;
                Press(panel, "btnXReport");
                Assert.Equal(xReports + 1, Count(Journal(), "X RAPORU"));

                // After the Z, Journal() reads the next day's file.
                Press(panel, "btnZReport");
                Assert.Equal(lastZ + 1, register.Server.LastZNo);

                // The fiscal reference must show the register's serial, the Z just taken as lastZ
                // + 1, and the bank name.
                Press(panel, "btnFiscalRef");
                string shown = Get<RichTextBox>(panel, "rtbResult").Text;
                Assert.Contains("Seri No: " + register.Server.FiscalId, shown);
                Assert.Contains("Z No   : " + (lastZ + 1), shown);
                Assert.Contains("Banka Adı: BANKA 1", shown);
            }
        }

        [Fact]
        public void CashierLogOutEndsTheSession()
        {
            // Cashier 7 is sent and logged in through the core directly, so only the logout goes
            // through the panel.
            SettingData cashiers = new SettingData();
            cashiers.Cashiers.Add(new CrCashier { Id = 7, Name = "KASIYER 7", Password = "1234" });
            Assert.Equal(FcrError.None, CoreApi.GetInstance().TrySettingDownload(cashiers));
            Assert.Equal(FcrError.None, CoreApi.GetInstance().LogIn(7, "1234"));
            Assert.Equal(7, register.Server.LoggedCashier);

            DetCntrlOther panel = new DetCntrlOther();
            using (Host(panel))
                Press(panel, "btnLogout");

            // After btnLogout, the register must report no logged-in cashier, as 0.
            Assert.Equal(0, register.Server.LoggedCashier);
        }

        [Fact]
        public void KeyLockDrawerAndOldRegisterModeFromOtherOperations()
        {
            DetCntrlOther panel = new DetCntrlOther();
            using (Host(panel))
            {
                // chkOldCr sets the static FCRRequest.OldCrSaleMode, which every later request
                // sees, so the finally block unticks it before the test ends.
                CheckBox chkOldCr = Get<CheckBox>(panel, "chkOldCr");
                try
                {
                    Press(panel, "btnLockKeys");
                    Assert.True(register.Server.KeyLocked);
                    Press(panel, "btnOpenKeyLock");
                    Assert.False(register.Server.KeyLocked);

                    // Counted first, because earlier drawer openings on the same day are already
                    // in the journal.
                    int opens = Count(Journal(), "CEKMECE ACILDI");
                    Press(panel, "btnOpenDrawer");
                    Assert.Equal(opens + 1, Count(Journal(), "CEKMECE ACILDI"));

                    chkOldCr.Checked = true;
                    Assert.True(FCRRequest.OldCrSaleMode);
                }
                finally
                {
                    chkOldCr.Checked = false;
                }
                Assert.False(FCRRequest.OldCrSaleMode);
            }
        }

        [Fact]
        public void QuickStartEmptyBasketCancelsTheReceipt()
        {
            DetCntrlPair panel = new DetCntrlPair();
            try
            {
                using (Host(panel))
                {
                    Press(panel, "btnInstance");
                    // Each step asks for the reference number, then shows the core's result message.
                    Action<string, int> step = (button, refNo) => PanelSlipTests.Answering(Get<Button>(panel, button).PerformClick, dlg =>
                    {
                        // Only the numeric input gets the reference; every dialog, the result
                        // message included, is submitted to close it.
                        if (dlg is InputNumeric) Get<NumericUpDown>(dlg, "numerInput").Value = refNo;
                        Get<Button>(dlg, "btnSubmit").PerformClick();
                    });
                    step("btnClearBasket", 5005);

                    // Sonuç Al lists that receipt; for a reference the register doesn't know, it lists none.
                    ListView result = Get<ListView>(panel, "listViewResult");
                    step("btnGetSaleResult", 5005);
                    // The result list is shown for 5005 and hidden for 5098, which no sale in this
                    // class uses.
                    Assert.True(result.Visible);
                    step("btnGetSaleResult", 5098);
                    Assert.False(result.Visible);
                }
            }
            finally
            {
                // The QuickStart core replaced the shared one, so Pair runs even when a step
                // fails.
                register.Pair();
            }
            // Checked after the finally block, so Journal reads the journal through the core that
            // Pair leaves in place.
            Assert.Contains("FIS IPTAL REF 005005", Journal());
        }

        /// <summary>
        /// Only "Başlangıç" opens no popup: every later step either asks for input or, once the
        /// QuickStart exists, shows the core's debug text in a modal InputConfirm.
        /// </summary>
        [Fact]
        public void QuickStartBeginCreatesItsCoreAndHighlightsItsSample()
        {
            // Pressing "Başlangıç" must create a new core and highlight, in rtbQuickStart, the
            // sample that names CreateInstance.
            CoreApi before = CoreApi.GetInstance();
            DetCntrlPair panel = new DetCntrlPair();
            try
            {
                using (Host(panel))
                {
                    Press(panel, "btnInstance");

                    Assert.NotSame(before, CoreApi.GetInstance());
                    // SelectedText is the highlighted part of rtbQuickStart.
                    Assert.Contains("CreateInstance", Get<RichTextBox>(panel, "rtbQuickStart").SelectedText);
                }
            }
            finally
            {
                register.Pair();
            }
        }
    }
}
