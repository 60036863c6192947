/*
 * Drives single panels and input dialogs by reflection on their private controls, then checks the
 * effects. Host puts a panel on a shown form so its handlers run. Get reads private fields by
 * name. Answering lets a test click a button that opens modal dialogs by answering each dialog
 * from a timer. Tests that change shared state, such as the core singleton or Settings.xml, save
 * that state first and put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IntegrationCore;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// The panels' own rules: the quick start's bank operation code, slip line styles, what a sale
    /// type change leaves on the sales panel, and the other panel's bank dialog; each driven
    /// through its panel, shown on a form under Xvfb.
    /// </summary>
    public class PanelSlipTests
    {
        /// <summary>
        /// Reads a private instance field by name. If no field has that name, GetField returns null
        /// and the call throws, so the test fails at once.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Shows the form so the panel's controls are visible and have handles. PerformClick raises
        /// Click only for a button that can be selected, and a button on a hidden form cannot be.
        /// </summary>
        static Form Host(Control panel)
        {
            Form form = new Form { Width = 1200, Height = 800 };
            form.Controls.Add(panel);
            form.Show();
            return form;
        }

        /// <summary>
        /// Runs click while a timer hands each modal dialog it opens to answer, which must close it.
        /// Returns the dialogs seen.
        /// </summary>
        internal static List<Form> Answering(Action click, Action<Form> answer)
        {
            List<Form> seen = new List<Form>();
            // A Windows Forms timer ticks on the UI thread, so its ticks run inside the modal loop
            // that click is blocked in. A dialog that answer leaves open keeps that loop running,
            // and click never returns.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only dialogs derived from InputAbsParent are picked up. The seen list keeps a
                // dialog from being answered twice while it is still closing.
                foreach (Form dlg in Application.OpenForms.OfType<InputAbsParent>().Except(seen).ToList())
                {
                    seen.Add(dlg);
                    answer(dlg);
                }
            };
            timer.Start();
            // Disposing the timer in finally stops the ticks once click returns or throws, so
            // dialogs opened afterwards are not answered.
            try { click(); }
            finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>
        /// Pressing btnInstance replaces the shared core, so CoreApi's static field is read first
        /// and written back in the finally block.
        /// </summary>
        [Fact]
        public void QuickStartBankOptsSendsTheChosenOperationCode()
        {
            FieldInfo shared = typeof(CoreApi).GetField("thisInstance", BindingFlags.NonPublic | BindingFlags.Static);
            object before = shared.GetValue(null);
            DetCntrlPair panel = new DetCntrlPair();
            try
            {
                using (Form form = Host(panel))
                {
                    Get<Button>(panel, "btnInstance").PerformClick();
                    List<string> tlv = new List<string>();
                    // Subscribes after btnInstance so the handler is attached to the core that
                    // btnInstance created.
                    CoreApi.GetInstance().OnDebugTlv += lines => tlv.AddRange(lines);
                    // The operation list, then the result message.
                    List<Form> seen = Answering(Get<Button>(panel, "btnBankOpts").PerformClick, dlg =>
                    {
                        if (dlg is InputList)
                            Get<ComboBox>(dlg, "cmbItems").SelectedIndex = 2;   // "6-Ön Provizyon"
                        Get<Button>(dlg, "btnSubmit").PerformClick();
                    });
                    // The operation list is the first dialog opened; the same handler submits the
                    // result message that follows it.
                    Assert.IsType<InputList>(seen[0]);
                    // DFE021, the operation type, one byte.
                    Assert.Contains("DF E0 21 01 06 ", string.Concat(tlv));
                }
            }
            finally
            {
                shared.SetValue(null, before);
            }
        }

        [Fact]
        public void SlipLinesKeepTheirOwnRowStyle()
        {
            InputLines slipInput = new InputLines();
            slipInput.SetMessages(new List<string>(), 10, true);
            ((TextBox)slipInput.Controls["txtLine2"]).Text = "KALIN";
            ((CheckBox)slipInput.Controls["chkLine2"]).Checked = true;
            ((TextBox)slipInput.Controls["txtLine3"]).Text = "NORMAL";

            Assert.Equal(new List<string> { "KALIN", "NORMAL" }, slipInput.GetMessages());
            Assert.Equal(new List<LineStyle> { LineStyle.Bold, LineStyle.Normal }, slipInput.GetFormats());
        }

        /// <summary>
        /// With e-invoice ticked under the invoice sale type, switching to service sale must leave
        /// the service-sale options as the only control in pnlSaleOptions.
        /// </summary>
        [Fact]
        public void SaleTypeChangeAfterEInvoiceLeavesOnlyTheNewPanel()
        {
            DetCntrlSales panel = new DetCntrlSales();
            using (Form form = Host(panel))
            {
                ComboBox cmbSaleType = Get<ComboBox>(panel, "cmbSaleType");
                cmbSaleType.SelectedItem = "Faturalı İşlem";
                Get<CheckBox>(panel, "chkElektronicInvoice").Checked = true;
                cmbSaleType.SelectedItem = "Hizmet Satışı";

                Panel options = Get<Panel>(panel, "pnlSaleOptions");
                Assert.IsType<OptPanelServiceSale>(Assert.Single(options.Controls.Cast<Control>()));
            }
        }

        /// <summary>
        /// Ticking e-invoice must untick e-archive while e-invoice itself stays ticked.
        /// </summary>
        [Fact]
        public void TickingEInvoiceUnticksOnlyEArchive()
        {
            DetCntrlSales panel = new DetCntrlSales();
            using (Form form = Host(panel))
            {
                Get<ComboBox>(panel, "cmbSaleType").SelectedItem = "Faturalı İşlem";
                CheckBox chkInvoice = Get<CheckBox>(panel, "chkElektronicInvoice");
                CheckBox chkArchive = Get<CheckBox>(panel, "chkElektronicArchive");
                chkArchive.Checked = true;
                chkInvoice.Checked = true;

                Assert.True(chkInvoice.Checked);
                Assert.False(chkArchive.Checked);
            }
        }

        /// <summary>
        /// With section 1 as the only stored section, a change of sale type enables btnSection1 and
        /// keeps btnSection2 and btnSection4 disabled.
        /// </summary>
        [Fact]
        public void SaleTypeChangeKeepsUndefinedSectionsDisabled()
        {
            Settings.SetApi store = Settings.SetApi.Instance();
            List<Settings.Section> sections = store.GetAllSections();
            int version = store.GetSectionVersion();
            // Keeps Settings.xml as bytes, or null if it is missing, so the finally block can
            // restore it exactly or delete it.
            byte[] file = File.Exists("Settings.xml") ? File.ReadAllBytes("Settings.xml") : null;
            try
            {
                store.SaveAllSections(new List<Settings.Section> { new Settings.Section(1, 1, "KISIM 1", 1m) }, version);
                DetCntrlSales panel = new DetCntrlSales();
                using (Form form = Host(panel))
                {
                    Get<ComboBox>(panel, "cmbSaleType").SelectedItem = "Hizmet Satışı";

                    Assert.True(Get<Button>(panel, "btnSection1").Enabled);
                    Assert.False(Get<Button>(panel, "btnSection2").Enabled);
                    Assert.False(Get<Button>(panel, "btnSection4").Enabled);
                }
            }
            finally
            {
                // Restores the store's contents first, then overwrites the file with the saved
                // bytes, so Settings.xml ends as found whatever SaveAllSections wrote.
                store.SaveAllSections(sections, version);
                if (file == null) File.Delete("Settings.xml");
                else File.WriteAllBytes("Settings.xml", file);
            }
        }

        /// <summary>
        /// The Controls indexer finds btnBankOpts only as a direct child of the panel. Cancelling
        /// closes the bank operation dialog, and the test requires that no other dialog follows.
        /// </summary>
        [Fact]
        public void OtherPanelOpensTheBankOperationDialog()
        {
            DetCntrlOther panel = new DetCntrlOther();
            using (Form form = Host(panel))
            {
                Button btn = (Button)panel.Controls["btnBankOpts"];
                Assert.NotNull(btn);
                List<Form> seen = Answering(btn.PerformClick, dlg => Get<Button>(dlg, "btnCancel").PerformClick());
                Assert.IsType<InputBankOperation>(Assert.Single(seen));
            }
        }
    }
}
