/*
 * Builds the register-programming screen: VAT groups, sections, receipt headers, products,
 * exchanges, cashiers, other payment types, foot lines and other settings are read from SetApi
 * into DataTables, and each table is bound to its own grid for editing. The same table objects are
 * the only source for the later steps: saving to the local store through SetApi, building a
 * SettingData for CoreApi to send, writing products to a spreadsheet, and sending flagged products
 * in bulk. In the product table, the IsSent column marks which rows the send paths include; cell
 * edits set it through a ColumnChanged handler. The constructor has to run the Load methods before
 * any layout step, because each Load method sets its grid's width and the layout reads those
 * widths. Checkboxes choose the groups for send, save and remove, and paired handlers keep the
 * data and version boxes consistent.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using IntegrationCore;
using Settings;
using System.Drawing.Drawing2D;

namespace NorvoDor
{
    /// <summary>
    /// Detail control for one screen. Building it reads every setting group from SetApi, so
    /// creating a second instance reads all of them again; Intance() returns one shared instance.
    /// </summary>
    public class DetCntrlProgram:DetailControl 
    {
        /// <summary>
        /// Four pages: VAT, sections and headers; products; exchanges and cashiers; other settings.
        /// Their headers are owner-drawn by tabCntrlProgram_DrawItem.
        /// </summary>
        private TabControl tabCntrlProgram;
        private TabPage pgVatSecionHeaders;
        private DataGridView dgVatRates;
        private TabPage pgProducts;

        private Label lblRcptHeader;
        private Label lblSections;
        private Label lblVatRates;

        private DataGridView dgHeaders;
        private DataGridView dgSections; 

        private Button btnSendSettings;
        private Label lblProducts;
        private DataGridView dgProducts; 
        private Button btnGetSettings; 
        private Label lblVatGroupVersion; 
        private Label lblSectionVersion;
        private Label lblProductVersion;
        private NumericUpDown numerPrdVersion;
        private NumericUpDown numerVatVersion;
        private NumericUpDown numerSectVersion;

        /// <summary>
        /// Backs dgProducts. Its seventh column, IsSent, is the per-row send flag read by
        /// btnSendSettings_Click and btnSendBulk_Click. The table is cleared and refilled by the
        /// dummy-product and spreadsheet-import buttons.
        /// </summary>
        private DataTable dtProducts = new DataTable("Products");
        /// <summary>
        /// Like the other tables here, filled once by its Load method and bound to one grid.
        /// SaveSettings and the send path read these same objects, so whatever is in the grid is
        /// what gets stored and sent.
        /// </summary>
        private DataTable dtSections = new DataTable("Sections");
        private DataTable dtVatGroups = new DataTable("VatGroups");
        private DataTable dtHeaders = new DataTable("Headers");
        private DataTable dtExchanges = new DataTable("Exchanges");
        private DataTable dtCashiers = new DataTable("Cashiers");
        private DataTable dtOtherPayments = new DataTable("OtherPayments");
        /// <summary>
        /// Backs dgFootLines, which InitializeComponent creates hidden along with its label.
        /// </summary>
        private DataTable dtFootLines = new DataTable("FootLines"); 
        private TabPage pgExchngCashier;
        private Label lblOtherPayments;
        private DataGridView dgOtherPayments;
        private Label lblCashiers;
        private Label lblExchanges;
        private DataGridView dgCashiers;
        private DataGridView dgExchanges;
        /// <summary>
        /// The group checkboxes are shared by three actions: the send button, the local save it
        /// triggers, and the remove button's bit mask. All of them start checked.
        /// </summary>
        private CheckBox chkVatGroups;
        private CheckBox chkSection;
        private CheckBox chkRcptHeader;
        private CheckBox chkProducts;
        private CheckBox chkCashiers;
        private CheckBox chkExchanges;
        /// <summary>
        /// Holds the instance that Intance() returns; null until the first call.
        /// </summary>
        private static DetCntrlProgram thisIntance;
        private Label lblFootLines;
        private DataGridView dgFootLines; 
        private CheckBox chkOtherPayTypes;
        private Button btnCreateDummy;
        private TabPage pgOtherSettings;
        private NumericUpDown numerRcptLimit; 
        private Label lblReceiptLimit;
        /// <summary>
        /// The No and Yes boxes are kept opposite by their CheckedChanged handlers. Only Yes is
        /// read when settings are saved or sent.
        /// </summary>
        private CheckBox chkStokcControlNo;
        private CheckBox chkStokcControlYes;
        private Label lblStockControl;  
        private NumericUpDown numerSurchargeRate;
        private Label lblSurchargeRate;
        private NumericUpDown numerDiscountRate;
        private Label lblDiscountRate;
        private CheckBox chkOtherSettings;
        private NumericUpDown numerPrinterQuality;
        private Label lblPrinterLevel;
        /// <summary>
        /// Row count used by btnSelect_Click; the designer value is 50 and the maximum is 100000.
        /// </summary>
        private NumericUpDown numerSelect;
        private Button btnSelect;
        private Button btnRemoveSettings;
        /// <summary>
        /// The three version boxes affect only the remove mask, and they are coupled to the VAT,
        /// section and product data boxes.
        /// </summary>
        private CheckBox chkProductVersion;
        private CheckBox chkSectionVersion;
        private CheckBox chkVatVersion;
        private Button btnSendBulk;
        /// <summary>
        /// Number of products btnCreateDummy_Click generates; the designer value is 200 and the
        /// maximum is 100000.
        /// </summary>
        private NumericUpDown numerToProduce;
        /// <summary>
        /// Re-entry guard for the stock-control pair. It is true only while one handler is setting
        /// the other box.
        /// </summary>
        private bool inStockControlChange = false;
        private Button btnFromExcel;
        private Button btnToExcel;

        /// <summary>
        /// Construction order matters: controls are created, the data is loaded, the grids are laid
        /// out from the widths the loads produced, and only then are the tab drawing options set.
        /// </summary>
        public DetCntrlProgram()
        {
            SetTitle("Programlama İşlemleri");
            // Creates every control this constructor touches afterwards, so nothing above this
            // line can refer to them.
            InitializeComponent();

            // Version fields accept up to 999999 so the stored versions can be shown. Assigning a
            // value outside a NumericUpDown's range throws ArgumentOutOfRangeException.
            this.numerPrdVersion.Maximum = 999999;
            this.numerVatVersion.Maximum = 999999;
            this.numerSectVersion.Maximum = 999999;  

            // Each Load method adds columns to a table that starts empty. They can therefore run
            // only once per instance; a second call would throw DuplicateNameException on the
            // repeated column name.
            LoadReceiptHeaders();
            LoadVatGroups();
            LoadSections();
            LoadProducts();
            LoadExchanges();
            LoadCashiers();
            LoadOtherPayments();
            LoadFootNotes();
            // Runs after InitializeComponent has wired the stock-control handlers, so setting Yes
            // here also updates No.
            LoadOtherSettings(); 
 
            // The width-dependent layout below relies on the Load methods having already set each
            // grid's width.
            lblVatRates.Size = new System.Drawing.Size(this.dgVatRates.Width, this.lblVatRates.Height); 

            // Worked layout: dgVatRates sits at X 6 and is 104 wide, so dgSections moves to 6 +
            // 104 + 5 = 115. With sections 358 wide, dgHeaders then lands at 115 + 358 + 5 = 478.
            AdjustControls(this.dgVatRates, this.dgSections, this.lblSections);
            AdjustControls(this.dgSections, this.dgHeaders, this.lblRcptHeader); 

            // The products label takes the grid's summed width: seven columns totalling 800 plus 7
            // × 2 = 814.
            lblProducts.Size = new System.Drawing.Size(this.dgProducts.Width, this.lblProducts.Height);

            // Cashier columns of 50, 100 and 100 plus 6 px of borders make both the grid and its
            // label 256 wide.
            lblCashiers.Size = new System.Drawing.Size(this.dgCashiers.Width, this.lblCashiers.Height);

            // Exchanges and other payments are both placed against the cashier grid, so they share
            // one column, stacked vertically.
            AdjustControls(this.dgCashiers, this.dgExchanges, this.lblExchanges);
            // With dgCashiers at X 9 and 256 wide, both this grid and dgExchanges land at 9 + 256
            // + 5 = 270. Only X changes, so each keeps its designer Y.
            AdjustControls(this.dgCashiers, this.dgOtherPayments, this.lblOtherPayments);
            // Foot lines follow exchanges: 270 + 256 + 5 = 531.
            AdjustControls(this.dgExchanges, this.dgFootLines, this.lblFootLines);

            // Styling runs after InitializeComponent so that each button already exists.
            SetButtonStyle(this.btnSendSettings);
            SetButtonStyle(this.btnGetSettings);
            SetButtonStyle(this.btnRemoveSettings);
            SetButtonStyle(this.btnCreateDummy);
            SetButtonStyle(this.btnSelect);
            SetButtonStyle(this.btnSendBulk);
            SetButtonStyle(this.btnFromExcel);
            SetButtonStyle(this.btnToExcel);

            // Fixed sizing gives every tab header the same 100 × 25 area, whatever its text
            // length.
            tabCntrlProgram.SizeMode = TabSizeMode.Fixed;
            tabCntrlProgram.ItemSize = new Size(100, 25);
            // DrawItem is raised only in an owner-draw mode; without this line the handler
            // attached below would never run.
            tabCntrlProgram.DrawMode = TabDrawMode.OwnerDrawFixed;

            tabCntrlProgram.DrawItem += new DrawItemEventHandler(tabCntrlProgram_DrawItem);
        }

        /// <summary>
        /// Owner-draws the tab headers with a gradient. Drawing errors are swallowed so a paint
        /// failure does not surface to the user.
        /// </summary>
        void tabCntrlProgram_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The try covers the whole paint, including the cast and the TabPages index.
            try
            {
                // The sender is the tab control itself, because this handler is attached only to
                // tabCntrlProgram.
                TabControl tabRef = (TabControl)sender;

                // For the first tab, also fills the strip behind the tab headers with the page
                // colour, offset by 4 px to cover the control's edge.
                if (e.Index == 0)
                {
                    // RosyBrown matches the BackColor the designer gives every page.
                    Rectangle tempRect = new Rectangle(tabRef.Bounds.X - 4, tabRef.Bounds.Y - 4, tabRef.Bounds.Width, tabRef.Bounds.Height - 2);
                    using (SolidBrush fillBrush = new SolidBrush(Color.RosyBrown))
                        e.Graphics.FillRectangle(fillBrush, tempRect);
                }

                // Unselected tabs blend from pure blue into pure red.
                Color color1 = Color.FromArgb(255, 0, 0, 255);
                Color colorselectd = Color.FromArgb(255, 255, 0, 0);

                // The selected tab gets its own colour pair so it stands out from the rest.
                if (e.Index == this.tabCntrlProgram.SelectedIndex)
                {
                    // Applies only to the tab whose index equals SelectedIndex at paint time;
                    // every other tab keeps the blue-to-red pair.
                    color1 = Color.FromArgb(255, 80, 20, 10);
                    colorselectd = Color.FromArgb(255, 10, 20, 100);
                }

                // The fill rectangle is 3 px wider and 2 px taller than the tab's bounds, so it
                // reaches past the tab's own edge.
                Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width + 3, e.Bounds.Height + 2);
                // A 60-degree gradient angle with angle scaling on, so the slant follows the
                // rectangle's shape. The brush is disposed at the end of the using block.
                using (LinearGradientBrush brushLGHeadText = new LinearGradientBrush(rect, color1, colorselectd, 60, true))
                {
                    e.Graphics.FillRectangle(brushLGHeadText, rect);
                    // SystemBrushes are shared system objects, so this brush is used directly
                    // without a using block.
                    e.Graphics.DrawString(tabRef.TabPages[e.Index].Text, this.Font, SystemBrushes.HighlightText, rect);
                };

            }
            catch
            { }
        }

        #region Common Functions

        /// <summary>
        /// Places a grid 5 px to the right of the previous grid and aligns its caption label to the
        /// grid's left edge and width. It must run after SetDataGridStyle has set the grid widths.
        /// </summary>
        private void AdjustControls(DataGridView dgViewPrev, DataGridView dgViewCurrent,
                                 Label lblCurrent)
        {
            // Only X is recomputed; Y stays where the designer put the current grid, which lets
            // two grids share one column at different heights.
            dgViewCurrent.Location = new System.Drawing.Point(dgViewPrev.Location.X + dgViewPrev.Width + 5, dgViewCurrent.Location.Y);
            // The label follows the grid's new X and keeps its own designer Y.
            lblCurrent.Location = new System.Drawing.Point(dgViewCurrent.Location.X, lblCurrent.Location.Y);
            // The label width tracks the grid width, so its centred caption sits over the grid.
            lblCurrent.Size = new System.Drawing.Size(dgViewCurrent.Width, lblCurrent.Height);
        }

        #endregion

        #region Load Functions

        void LoadSections()
        {
            //Sections Begin
            dtSections.Columns.Add("Id", typeof(Int32));
            // Column order here fixes the grid column indexes used below: 0 Id, 1 Name, 2 Vat, 3
            // Price.
            dtSections.Columns.Add("Name", typeof(string));
            dtSections.Columns.Add("Vat", typeof(Int32));
            dtSections.Columns.Add("Price", typeof(decimal));

            // Columns must be added before rows, and in the order the grid code addresses them by
            // index below.
            List<Section> listSecs = SetApi.Instance().GetAllSections();

            // One row per stored section, in list order. An empty list leaves only the column
            // headers and the grid's new row.
            for (int i = 0; i < listSecs.Count; i++)
                dtSections.Rows.Add(listSecs[i].SectionId, listSecs[i].Name, 
                                    listSecs[i].VatId, listSecs[i].Price);

            // Binding auto-generates grid columns from the table columns, which is why Columns[0]
            // to Columns[3] exist on the next lines.
            dgSections.DataSource = dtSections;

            // Widths must be set before SetDataGridStyle, because it sums them to size the grid.
            dgSections.Columns[0].HeaderText = "No";
            dgSections.Columns[0].Width = 50;
            dgSections.Columns[1].HeaderText = "Name";
            dgSections.Columns[1].Width = 100;
            dgSections.Columns[2].HeaderText = "Kdv Grubu";
            dgSections.Columns[2].Width = 100;
            dgSections.Columns[3].HeaderText = "Fiyatı";
            dgSections.Columns[3].Width = 100;

            // Loaded last so the version reflects the stored data just shown.
            this.numerSectVersion.Value = SetApi.Instance().GetSectionVersion(); 

            // 50 + 100 + 100 + 100 plus 4 × 2 gives a grid 358 wide.
            SetDataGridStyle(dgSections);

            //Sections End
        }

        void LoadVatGroups()
        {
            //Vat Groups Begin
            dtVatGroups.Columns.Add("Id", typeof(Int32));
            // Both columns are Int32, so a rate typed with a fraction is rejected by the table
            // column.
            dtVatGroups.Columns.Add("Rate", typeof(Int32));

            // Read once here; later changes in the local store show up only in a new instance.
            List<VatGroup> listVats = SetApi.Instance().GetAllVatgroups();

            // One row per stored group, in list order; an empty list gives an empty grid.
            for (int i = 0; i < listVats.Count; i++)

                dtVatGroups.Rows.Add(listVats[i].VatGrpNo, listVats[i].VatRate);

            // Binding creates grid columns 0 (Id) and 1 (Rate) from the table.
            dgVatRates.DataSource = dtVatGroups;

            dgVatRates.Columns[0].HeaderText = "No";
            dgVatRates.Columns[0].Width = 50;
            dgVatRates.Columns[1].HeaderText = "Oran"; 
            dgVatRates.Columns[1].Width = 50;

            this.numerVatVersion.Value = SetApi.Instance().GetVatGroupVersion(); 

            // Two columns of 50 plus 2 px each give the 104 that the constructor lays out against.
            SetDataGridStyle(dgVatRates);
            //Vat Groups End
        }

        void LoadReceiptHeaders()
        {
            //Receipt Headers Begin
            dtHeaders.Columns.Add("No", typeof(Int32));
            // Receipt headers have no version field on screen, unlike VAT groups, sections and
            // products.
            dtHeaders.Columns.Add("LineText", typeof(string));

            // Each LineInfo supplies a line number and its text.
            List<LineInfo> listHeader = SetApi.Instance().GetAllHeadLines();

            for (int i = 0; i < listHeader.Count; i++)

                dtHeaders.Rows.Add(listHeader[i].LineNo, listHeader[i].LineText);

            // Grid column 0 is the line number and column 1 the text.
            dgHeaders.DataSource = dtHeaders;

            dgHeaders.Columns[0].HeaderText = "No";
            dgHeaders.Columns[0].Width = 50;
            dgHeaders.Columns[1].HeaderText = "Satır";
            dgHeaders.Columns[1].Width = 200;

            // 50 + 200 plus 4 gives a width of 254.
            SetDataGridStyle(dgHeaders);
            //Receipt Headers End
        }

        void LoadProducts()
        {
            //Products Begin
            dtProducts.Columns.Add("No", typeof(Int32));
            // Column order matters: the send and save paths read by name, but the header setup
            // below relies on these indexes.
            dtProducts.Columns.Add("Section", typeof(Int32));
            dtProducts.Columns.Add("Name", typeof(string));
            dtProducts.Columns.Add("Barcode", typeof(string));
            dtProducts.Columns.Add("Price", typeof(decimal));
            dtProducts.Columns.Add("Stock", typeof(decimal));
            // Bool column holding the send flag; it is never filled from the store.
            dtProducts.Columns.Add("IsSent", typeof(bool));

            List<Product> listProducts = SetApi.Instance().GetAllProducts();

            // Every loaded row gets IsSent false, so freshly loaded products are not sent until
            // they are edited or selected.
            for (int i = 0; i < listProducts.Count; i++)
                dtProducts.Rows.Add(listProducts[i].PluNo,
                                    listProducts[i].SectionId,
                                    listProducts[i].Name,
                                    listProducts[i].Barcode,
                                    listProducts[i].Price, 
                                    listProducts[i].Stock, false);

            // The bool column becomes a checkbox column in the grid, so the flag can also be
            // toggled by hand.
            dgProducts.DataSource = dtProducts;

            dgProducts.Columns[0].HeaderText = "No";
            dgProducts.Columns[0].Width = 50;
            dgProducts.Columns[1].HeaderText = "Kısım";
            dgProducts.Columns[1].Width = 50;
            dgProducts.Columns[2].HeaderText = "Name";
            dgProducts.Columns[2].Width = 200;
            dgProducts.Columns[3].HeaderText = "Barkod";
            dgProducts.Columns[3].Width = 200;
            dgProducts.Columns[4].HeaderText = "Fiyat";
            dgProducts.Columns[4].Width = 100;
            dgProducts.Columns[5].HeaderText = "Stok";
            dgProducts.Columns[5].Width = 100;
            // Column 6 is IsSent; ticking it by hand marks the row for sending.
            dgProducts.Columns[6].HeaderText = "Gönderilsin";
            dgProducts.Columns[6].Width = 100;

            // Product version shown on screen. SaveSettings stores it and btnSendBulk_Click sends
            // it.
            this.numerPrdVersion.Value = SetApi.Instance().GetProductVersion(); 

            // 800 of column widths plus 14 of borders gives 814.
            SetDataGridStyle(dgProducts);
            //Products End

            dtProducts.ColumnChanged += new DataColumnChangeEventHandler(dtProducts_ColumnChanged);
        }

        void LoadExchanges()
        {
            //Exchanges Begin
            dtExchanges.Columns.Add("No", typeof(Int32));
            // Exchange rate is a decimal column, so fractional rates are kept.
            dtExchanges.Columns.Add("Name",typeof(string));
            dtExchanges.Columns.Add("Rate",typeof(decimal));

            // Each Exchange supplies Id, Name and Rate, which fill the three columns in that
            // order.
            List<Exchange> listExchanges = SetApi.Instance().GetAllExchanges();

            for (int i = 0; i < listExchanges.Count; i++)

                dtExchanges.Rows.Add(listExchanges[i].Id, listExchanges[i].Name, listExchanges[i].Rate);

            // Grid columns 0 to 2 map to No, Name and Rate.
            dgExchanges.DataSource = dtExchanges;

            dgExchanges.Columns[0].HeaderText = "No";
            dgExchanges.Columns[0].Width = 50;
            dgExchanges.Columns[1].HeaderText = "Adı";
            dgExchanges.Columns[1].Width = 100;
            dgExchanges.Columns[2].HeaderText = "Kur";
            dgExchanges.Columns[2].Width = 100;

            // Width 256, which the constructor uses to place the foot line grid.
            SetDataGridStyle(dgExchanges);
            //Exchanges End
        }

        void LoadCashiers()
        {
            //Cashiers Begin
            dtCashiers.Columns.Add("Id", typeof(Int32));
            // Cashier Id fills column 0; the constructor places the exchange and other-payment
            // grids from this grid's width.
            dtCashiers.Columns.Add("Name", typeof(string));
            // The password is held and shown as plain text in column 2.
            dtCashiers.Columns.Add("Password", typeof(string));

            // One row per stored cashier, in list order.
            List<Cashier> listCashiers = SetApi.Instance().GetAllCashiers();

            for (int i = 0; i < listCashiers.Count; i++)
                dtCashiers.Rows.Add(listCashiers[i].Id, listCashiers[i].Name, listCashiers[i].Pwd);

            // Grid columns 0 to 2 map to Id, Name and Password.
            dgCashiers.DataSource = dtCashiers;

            dgCashiers.Columns[0].HeaderText = "No";
            dgCashiers.Columns[0].Width = 50;
            dgCashiers.Columns[1].HeaderText = "Adı";
            dgCashiers.Columns[1].Width = 100;
            dgCashiers.Columns[2].HeaderText = "Şifresi";
            dgCashiers.Columns[2].Width = 100;

            // Width 256; the exchange and other-payment grids are both placed 5 px to the right of
            // it.
            SetDataGridStyle(dgCashiers);
            //Cashiers End
        }

        void LoadOtherPayments()
        {
            //OtherPayments Begin
            dtOtherPayments.Columns.Add("No", typeof(Int32));
            // Only a number and a name per payment type.
            dtOtherPayments.Columns.Add("Name", typeof(string));

            // One row per stored payment type; an empty list gives an empty grid.
            List<OtherPayType> listPayments = SetApi.Instance().GetAllOtherPayments();

            for (int i = 0; i < listPayments.Count; i++)
                dtOtherPayments.Rows.Add(listPayments[i].Id, listPayments[i].Name);

            // Grid columns 0 and 1 map to No and Name.
            dgOtherPayments.DataSource = dtOtherPayments;

            dgOtherPayments.Columns[0].HeaderText = "No";
            dgOtherPayments.Columns[0].Width = 50;
            dgOtherPayments.Columns[1].HeaderText = "Adı";
            dgOtherPayments.Columns[1].Width = 200;

            // Width 254.
            SetDataGridStyle(dgOtherPayments);
                //OtherPayments End
        }

        void LoadFootNotes()
        {
            // Same two-column shape as the receipt header table.
            dtFootLines.Columns.Add("No", typeof(Int32));
            dtFootLines.Columns.Add("LineText", typeof(string));

            // Foot lines come from their own SetApi list, separate from the header lines.
            List<LineInfo> listFootLines = SetApi.Instance().GetAllFootLines();

            for (int i = 0; i < listFootLines.Count; i++)

                dtFootLines.Rows.Add(listFootLines[i].LineNo, listFootLines[i].LineText);

            // Grid columns 0 and 1 map to No and LineText.
            dgFootLines.DataSource = dtFootLines;

            dgFootLines.Columns[0].HeaderText = "No";
            dgFootLines.Columns[0].Width = 50;
            dgFootLines.Columns[1].HeaderText = "Satır";
            dgFootLines.Columns[1].Width = 200;

            // Sized and hooked like the visible grids, even though this grid starts hidden.
            SetDataGridStyle(dgFootLines);
        }

        /// <summary>
        /// Each value must fit its control's range, for example a receipt limit of at most 10000,
        /// or the assignment throws during construction.
        /// </summary>
        void LoadOtherSettings()
        {
            // The receipt limit control has two decimal places, so a stored limit such as 850.25
            // is kept.
            this.numerRcptLimit.Value = SetApi.Instance().GetReceiptLimit();
            // Discount, surcharge and printer quality keep the NumericUpDown default range of 0 to
            // 100.
            this.numerDiscountRate.Value = SetApi.Instance().GetDefaultDiscount();
            this.numerSurchargeRate.Value = SetApi.Instance().GetDefaultSurcharge();
            // When the stored value is false, Checked stays unchanged and no event fires; No keeps
            // its designer state of checked, which is already the opposite.
            this.chkStokcControlYes.Checked = SetApi.Instance().GetStockControl();
            // A printer quality outside 0 to 100 throws here.
            this.numerPrinterQuality.Value = SetApi.Instance().GetPrinterQuality();
        }

        /// <summary>
        /// Any edit to a product cell other than IsSent flags that row for sending. Skipping IsSent
        /// itself keeps the handler from reacting to its own write.
        /// </summary>
        void dtProducts_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The comparison is ordinal and case-sensitive against the column name set in
            // LoadProducts.
            if (!e.Column.ColumnName.Equals("IsSent"))
            {
                // This write raises ColumnChanged again, but for IsSent, which the check above
                // passes over.
                e.Row["IsSent"] = true;
                // Makes the grid repaint its invalidated areas at once, so the checkbox shows the
                // new flag without waiting.
                dgProducts.Update();
            }
        }

        #endregion

        #region Common Data Style Functions

        /// <summary>
        /// Sizes the grid to fit its columns exactly, with 2 px per column for borders. For
        /// example, VAT columns of 50 + 50 give 104. It also hooks the header painter, so calling
        /// it twice on one grid would paint the header twice.
        /// </summary>
        private void SetDataGridStyle(DataGridView dgView)
        {
            // The loop starts from 0, so a grid with no columns would get width 0.
            int width = 0;
            // Hiding row headers makes the summed column widths match the visible grid width.
            dgView.RowHeadersVisible = false;
            // Each column adds its own width plus 2.
            for (int i = 0; i < dgView.Columns.Count; i++)
            {
                width = width + dgView.Columns[i].Width + 2;
            }
            // The grid width becomes exactly the sum, so the layout in the constructor depends on
            // this having run first.
            dgView.Width = width;
            
            // Each grid passed here gets its own subscription; all eight grids in this control go
            // through this method once.
            dgView.CellPainting += new DataGridViewCellPaintingEventHandler(dataGridView_CellPainting);
            // Commits after every finished cell edit, so the tables hold edits even before the
            // send button runs EndGridEdit.
            dgView.CellEndEdit += new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
        }

        /// <summary>
        /// Commits the row a cell edit belongs to. Under Mono a row typed into the grid's new row
        /// otherwise stays pending, and moving on from it in a grid that holds rows ends the program.
        /// </summary>
        void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Works for any grid styled by SetDataGridStyle, because the sender is the grid that
            // finished the edit.
            DataGridView dgView = (DataGridView)sender;
            // The binding manager is looked up by the bound DataTable, and EndCurrentEdit commits
            // the current row's pending changes into it.
            dgView.BindingContext[dgView.DataSource].EndCurrentEdit();
        }

        /// <summary>
        /// Row index -1 is the column header row, which gets a three-colour gradient. Data cells
        /// are left to default painting.
        /// </summary>
        void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the header row is painted here, so data cells keep their normal look and
            // editing.
            if (e.RowIndex == -1)
            {
                // Three header colours, used in order from start to end of the gradient.
                Color c1 = System.Drawing.Color.FromArgb(255, 100, 140, 180);
                Color c2 = System.Drawing.Color.FromArgb(255, 140, 180, 100);
                Color c3 = System.Drawing.Color.FromArgb(255, 180, 100, 140);
                // The gradient spans each header cell's own bounds, so every column header repeats
                // the full blend.
                using (LinearGradientBrush brush = new LinearGradientBrush(e.CellBounds, c1, c3, 60, true))
                {
                    // Positions 0, 0.5 and 1 place c1 at the start, c2 in the middle and c3 at the
                    // end.
                    ColorBlend blend = new ColorBlend();
                    blend.Positions = new float[] { 0, 0.5f, 1 };
                    blend.Colors = new Color[] { c1, c2, c3 };
                    // InterpolationColors replaces the two colours given to the constructor with
                    // this three-stop blend.
                    brush.InterpolationColors = blend;
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
                // Draws the header text and glyphs over the gradient. Because Handled is set next,
                // default painting is skipped, so without this call the headers would show no
                // text.
                e.PaintContent(e.ClipBounds);
                // Tells the grid the header cell is fully painted.
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// Single shared instance, created on first use. It is not guarded for concurrent callers.
        /// </summary>
        public static DetCntrlProgram Intance()
        {
            // The first call builds the control, which loads all data from SetApi.
            if (thisIntance == null)
            {
                // Later calls return this same object, so its grids keep their unsaved edits
                // between uses.
                thisIntance = new DetCntrlProgram(); 
            }
            return thisIntance;
        }

        #region Draw Designer

        /// <summary>
        /// Creates and places every control. Each checkbox gets its Checked value before its
        /// CheckedChanged handler is attached, so the coupling handlers do not run during
        /// construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkVatVersion = new System.Windows.Forms.CheckBox();
            this.chkSectionVersion = new System.Windows.Forms.CheckBox();
            this.chkProductVersion = new System.Windows.Forms.CheckBox();
            this.btnRemoveSettings = new System.Windows.Forms.Button();
            this.chkOtherSettings = new System.Windows.Forms.CheckBox();
            this.chkOtherPayTypes = new System.Windows.Forms.CheckBox();
            this.chkExchanges = new System.Windows.Forms.CheckBox();
            this.chkCashiers = new System.Windows.Forms.CheckBox();
            this.chkProducts = new System.Windows.Forms.CheckBox();
            this.chkRcptHeader = new System.Windows.Forms.CheckBox();
            this.chkSection = new System.Windows.Forms.CheckBox();
            this.chkVatGroups = new System.Windows.Forms.CheckBox();
            this.btnGetSettings = new System.Windows.Forms.Button();
            this.btnSendSettings = new System.Windows.Forms.Button();
            this.tabCntrlProgram = new System.Windows.Forms.TabControl();
            this.pgVatSecionHeaders = new System.Windows.Forms.TabPage();
            this.numerSectVersion = new System.Windows.Forms.NumericUpDown();
            this.numerVatVersion = new System.Windows.Forms.NumericUpDown();
            this.lblSectionVersion = new System.Windows.Forms.Label();
            this.lblVatGroupVersion = new System.Windows.Forms.Label();
            this.lblRcptHeader = new System.Windows.Forms.Label();
            this.lblSections = new System.Windows.Forms.Label();
            this.lblVatRates = new System.Windows.Forms.Label();
            this.dgHeaders = new System.Windows.Forms.DataGridView();
            this.dgSections = new System.Windows.Forms.DataGridView();
            this.dgVatRates = new System.Windows.Forms.DataGridView();
            this.pgProducts = new System.Windows.Forms.TabPage();
            this.btnToExcel = new System.Windows.Forms.Button();
            this.btnFromExcel = new System.Windows.Forms.Button();
            this.numerToProduce = new System.Windows.Forms.NumericUpDown();
            this.btnSendBulk = new System.Windows.Forms.Button();
            this.numerSelect = new System.Windows.Forms.NumericUpDown();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCreateDummy = new System.Windows.Forms.Button();
            this.numerPrdVersion = new System.Windows.Forms.NumericUpDown();
            this.lblProductVersion = new System.Windows.Forms.Label();
            this.lblProducts = new System.Windows.Forms.Label();
            this.dgProducts = new System.Windows.Forms.DataGridView();
            this.pgExchngCashier = new System.Windows.Forms.TabPage();
            this.lblFootLines = new System.Windows.Forms.Label();
            this.dgFootLines = new System.Windows.Forms.DataGridView();
            this.lblOtherPayments = new System.Windows.Forms.Label();
            this.dgOtherPayments = new System.Windows.Forms.DataGridView();
            this.lblCashiers = new System.Windows.Forms.Label();
            this.lblExchanges = new System.Windows.Forms.Label();
            this.dgCashiers = new System.Windows.Forms.DataGridView();
            this.dgExchanges = new System.Windows.Forms.DataGridView();
            this.pgOtherSettings = new System.Windows.Forms.TabPage();
            this.numerPrinterQuality = new System.Windows.Forms.NumericUpDown();
            this.lblPrinterLevel = new System.Windows.Forms.Label();
            this.chkStokcControlNo = new System.Windows.Forms.CheckBox();
            this.chkStokcControlYes = new System.Windows.Forms.CheckBox();
            this.lblStockControl = new System.Windows.Forms.Label();
            this.numerSurchargeRate = new System.Windows.Forms.NumericUpDown();
            this.lblSurchargeRate = new System.Windows.Forms.Label();
            this.numerDiscountRate = new System.Windows.Forms.NumericUpDown();
            this.lblDiscountRate = new System.Windows.Forms.Label();
            this.numerRcptLimit = new System.Windows.Forms.NumericUpDown();
            this.lblReceiptLimit = new System.Windows.Forms.Label();
            this.tabCntrlProgram.SuspendLayout();
            this.pgVatSecionHeaders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerSectVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerVatVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgHeaders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgVatRates)).BeginInit();
            this.pgProducts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerToProduce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerPrdVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgProducts)).BeginInit();
            this.pgExchngCashier.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgFootLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgOtherPayments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgCashiers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgExchanges)).BeginInit();
            this.pgOtherSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerPrinterQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerSurchargeRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerDiscountRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerRcptLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // chkVatVersion
            // 
            this.chkVatVersion.AutoSize = true;
            this.chkVatVersion.Checked = true;
            this.chkVatVersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVatVersion.Location = new System.Drawing.Point(686, 529);
            this.chkVatVersion.Name = "chkVatVersion";
            this.chkVatVersion.Size = new System.Drawing.Size(88, 17);
            this.chkVatVersion.TabIndex = 19;
            this.chkVatVersion.Text = "Kdv Versiyon";
            this.chkVatVersion.UseVisualStyleBackColor = true;
            this.chkVatVersion.CheckedChanged += new System.EventHandler(this.chkVatVersion_CheckedChanged);
            // 
            // chkSectionVersion
            // 
            this.chkSectionVersion.AutoSize = true;
            this.chkSectionVersion.Checked = true;
            this.chkSectionVersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSectionVersion.Location = new System.Drawing.Point(779, 529);
            this.chkSectionVersion.Name = "chkSectionVersion";
            this.chkSectionVersion.Size = new System.Drawing.Size(93, 17);
            this.chkSectionVersion.TabIndex = 18;
            this.chkSectionVersion.Text = "Kısım Versiyon";
            this.chkSectionVersion.UseVisualStyleBackColor = true;
            this.chkSectionVersion.CheckedChanged += new System.EventHandler(this.chkSecVersion_CheckedChanged);
            // 
            // chkProductVersion
            // 
            this.chkProductVersion.AutoSize = true;
            this.chkProductVersion.Checked = true;
            this.chkProductVersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkProductVersion.Location = new System.Drawing.Point(872, 529);
            this.chkProductVersion.Name = "chkProductVersion";
            this.chkProductVersion.Size = new System.Drawing.Size(92, 17);
            this.chkProductVersion.TabIndex = 17;
            this.chkProductVersion.Text = "Ürün Versiyon";
            this.chkProductVersion.UseVisualStyleBackColor = true;
            this.chkProductVersion.CheckedChanged += new System.EventHandler(this.chkProductVersion_CheckedChanged);
            // 
            // btnRemoveSettings
            // 
            this.btnRemoveSettings.Location = new System.Drawing.Point(869, 558);
            this.btnRemoveSettings.Name = "btnRemoveSettings";
            this.btnRemoveSettings.Size = new System.Drawing.Size(92, 23);
            this.btnRemoveSettings.TabIndex = 16;
            this.btnRemoveSettings.Text = "Kasadan Sil";
            this.btnRemoveSettings.UseVisualStyleBackColor = true;
            this.btnRemoveSettings.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // chkOtherSettings
            // 
            this.chkOtherSettings.AutoSize = true;
            this.chkOtherSettings.Checked = true;
            this.chkOtherSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOtherSettings.Location = new System.Drawing.Point(332, 558);
            this.chkOtherSettings.Name = "chkOtherSettings";
            this.chkOtherSettings.Size = new System.Drawing.Size(86, 17);
            this.chkOtherSettings.TabIndex = 15;
            this.chkOtherSettings.Text = "Diğer Ayarlar";
            this.chkOtherSettings.UseVisualStyleBackColor = true;
            // 
            // chkOtherPayTypes
            // 
            this.chkOtherPayTypes.AutoSize = true;
            this.chkOtherPayTypes.Checked = true;
            this.chkOtherPayTypes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOtherPayTypes.Location = new System.Drawing.Point(206, 560);
            this.chkOtherPayTypes.Name = "chkOtherPayTypes";
            this.chkOtherPayTypes.Size = new System.Drawing.Size(120, 17);
            this.chkOtherPayTypes.TabIndex = 14;
            this.chkOtherPayTypes.Text = "Diğer Ödeme Türleri";
            this.chkOtherPayTypes.UseVisualStyleBackColor = true;
            // 
            // chkExchanges
            // 
            this.chkExchanges.AutoSize = true;
            this.chkExchanges.Checked = true;
            this.chkExchanges.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExchanges.Location = new System.Drawing.Point(102, 561);
            this.chkExchanges.Name = "chkExchanges";
            this.chkExchanges.Size = new System.Drawing.Size(98, 17);
            this.chkExchanges.TabIndex = 13;
            this.chkExchanges.Text = "Döviz Tanımları";
            this.chkExchanges.UseVisualStyleBackColor = true;
            // 
            // chkCashiers
            // 
            this.chkCashiers.AutoSize = true;
            this.chkCashiers.Checked = true;
            this.chkCashiers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCashiers.Location = new System.Drawing.Point(14, 561);
            this.chkCashiers.Name = "chkCashiers";
            this.chkCashiers.Size = new System.Drawing.Size(71, 17);
            this.chkCashiers.TabIndex = 12;
            this.chkCashiers.Text = "Kasiyerler";
            this.chkCashiers.UseVisualStyleBackColor = true;
            // 
            // chkProducts
            // 
            this.chkProducts.AutoSize = true;
            this.chkProducts.Checked = true;
            this.chkProducts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkProducts.Location = new System.Drawing.Point(206, 537);
            this.chkProducts.Name = "chkProducts";
            this.chkProducts.Size = new System.Drawing.Size(60, 17);
            this.chkProducts.TabIndex = 11;
            this.chkProducts.Text = "Ürünler";
            this.chkProducts.UseVisualStyleBackColor = true;
            this.chkProducts.CheckedChanged += new System.EventHandler(this.chkProducts_CheckedChanged);
            // 
            // chkRcptHeader
            // 
            this.chkRcptHeader.AutoSize = true;
            this.chkRcptHeader.Checked = true;
            this.chkRcptHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRcptHeader.Location = new System.Drawing.Point(332, 535);
            this.chkRcptHeader.Name = "chkRcptHeader";
            this.chkRcptHeader.Size = new System.Drawing.Size(83, 17);
            this.chkRcptHeader.TabIndex = 10;
            this.chkRcptHeader.Text = "Fiş Başlıkları";
            this.chkRcptHeader.UseVisualStyleBackColor = true;
            // 
            // chkSection
            // 
            this.chkSection.AutoSize = true;
            this.chkSection.Checked = true;
            this.chkSection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSection.Location = new System.Drawing.Point(102, 538);
            this.chkSection.Name = "chkSection";
            this.chkSection.Size = new System.Drawing.Size(61, 17);
            this.chkSection.TabIndex = 9;
            this.chkSection.Text = "Kısımlar";
            this.chkSection.UseVisualStyleBackColor = true;
            this.chkSection.CheckedChanged += new System.EventHandler(this.chkSection_CheckedChanged);
            // 
            // chkVatGroups
            // 
            this.chkVatGroups.AutoSize = true;
            this.chkVatGroups.Checked = true;
            this.chkVatGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVatGroups.Location = new System.Drawing.Point(14, 538);
            this.chkVatGroups.Name = "chkVatGroups";
            this.chkVatGroups.Size = new System.Drawing.Size(84, 17);
            this.chkVatGroups.TabIndex = 8;
            this.chkVatGroups.Text = "Kdv Oranları";
            this.chkVatGroups.UseVisualStyleBackColor = true;
            this.chkVatGroups.CheckedChanged += new System.EventHandler(this.chkVatGroups_CheckedChanged);
            // 
            // btnGetSettings
            // 
            this.btnGetSettings.Location = new System.Drawing.Point(677, 558);
            this.btnGetSettings.Name = "btnGetSettings";
            this.btnGetSettings.Size = new System.Drawing.Size(92, 23);
            this.btnGetSettings.TabIndex = 7;
            this.btnGetSettings.Text = "Kasadan Al";
            this.btnGetSettings.UseVisualStyleBackColor = true;
            this.btnGetSettings.Click += new System.EventHandler(this.btnGetSettings_Click);
            // 
            // btnSendSettings
            // 
            this.btnSendSettings.Location = new System.Drawing.Point(775, 558);
            this.btnSendSettings.Name = "btnSendSettings";
            this.btnSendSettings.Size = new System.Drawing.Size(92, 23);
            this.btnSendSettings.TabIndex = 6;
            this.btnSendSettings.Text = "Kasaya Gönder";
            this.btnSendSettings.UseVisualStyleBackColor = true;
            this.btnSendSettings.Click += new System.EventHandler(this.btnSendSettings_Click);
            // 
            // tabCntrlProgram
            // 
            this.tabCntrlProgram.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabCntrlProgram.Controls.Add(this.pgVatSecionHeaders);
            this.tabCntrlProgram.Controls.Add(this.pgProducts);
            this.tabCntrlProgram.Controls.Add(this.pgExchngCashier);
            this.tabCntrlProgram.Controls.Add(this.pgOtherSettings);
            this.tabCntrlProgram.Location = new System.Drawing.Point(4, 5);
            this.tabCntrlProgram.Name = "tabCntrlProgram";
            this.tabCntrlProgram.SelectedIndex = 0;
            this.tabCntrlProgram.Size = new System.Drawing.Size(961, 518);
            this.tabCntrlProgram.TabIndex = 1;
            // 
            // pgVatSecionHeaders
            // 
            this.pgVatSecionHeaders.BackColor = System.Drawing.Color.RosyBrown;
            this.pgVatSecionHeaders.Controls.Add(this.numerSectVersion);
            this.pgVatSecionHeaders.Controls.Add(this.numerVatVersion);
            this.pgVatSecionHeaders.Controls.Add(this.lblSectionVersion);
            this.pgVatSecionHeaders.Controls.Add(this.lblVatGroupVersion);
            this.pgVatSecionHeaders.Controls.Add(this.lblRcptHeader);
            this.pgVatSecionHeaders.Controls.Add(this.lblSections);
            this.pgVatSecionHeaders.Controls.Add(this.lblVatRates);
            this.pgVatSecionHeaders.Controls.Add(this.dgHeaders);
            this.pgVatSecionHeaders.Controls.Add(this.dgSections);
            this.pgVatSecionHeaders.Controls.Add(this.dgVatRates);
            this.pgVatSecionHeaders.Location = new System.Drawing.Point(4, 25);
            this.pgVatSecionHeaders.Name = "pgVatSecionHeaders";
            this.pgVatSecionHeaders.Padding = new System.Windows.Forms.Padding(3);
            this.pgVatSecionHeaders.Size = new System.Drawing.Size(953, 489);
            this.pgVatSecionHeaders.TabIndex = 0;
            this.pgVatSecionHeaders.Text = "Kdv-Kısım-Başlık";
            // 
            // numerSectVersion
            // 
            this.numerSectVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerSectVersion.Location = new System.Drawing.Point(125, 370);
            this.numerSectVersion.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numerSectVersion.Name = "numerSectVersion";
            this.numerSectVersion.Size = new System.Drawing.Size(120, 21);
            this.numerSectVersion.TabIndex = 12;
            // 
            // numerVatVersion
            // 
            this.numerVatVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerVatVersion.Location = new System.Drawing.Point(125, 337);
            this.numerVatVersion.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numerVatVersion.Name = "numerVatVersion";
            this.numerVatVersion.Size = new System.Drawing.Size(120, 21);
            this.numerVatVersion.TabIndex = 11;
            // 
            // lblSectionVersion
            // 
            this.lblSectionVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSectionVersion.Location = new System.Drawing.Point(10, 368);
            this.lblSectionVersion.Name = "lblSectionVersion";
            this.lblSectionVersion.Size = new System.Drawing.Size(109, 23);
            this.lblSectionVersion.TabIndex = 7;
            this.lblSectionVersion.Text = "Kısım Versiyonu:";
            this.lblSectionVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVatGroupVersion
            // 
            this.lblVatGroupVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVatGroupVersion.Location = new System.Drawing.Point(10, 335);
            this.lblVatGroupVersion.Name = "lblVatGroupVersion";
            this.lblVatGroupVersion.Size = new System.Drawing.Size(109, 23);
            this.lblVatGroupVersion.TabIndex = 6;
            this.lblVatGroupVersion.Text = "Kdv Versiyonu:";
            this.lblVatGroupVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRcptHeader
            // 
            this.lblRcptHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRcptHeader.Location = new System.Drawing.Point(640, 6);
            this.lblRcptHeader.Name = "lblRcptHeader";
            this.lblRcptHeader.Size = new System.Drawing.Size(268, 23);
            this.lblRcptHeader.TabIndex = 5;
            this.lblRcptHeader.Text = "Fiş Başlığı";
            this.lblRcptHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSections
            // 
            this.lblSections.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSections.Location = new System.Drawing.Point(190, 6);
            this.lblSections.Name = "lblSections";
            this.lblSections.Size = new System.Drawing.Size(444, 23);
            this.lblSections.TabIndex = 4;
            this.lblSections.Text = "Kısımlar";
            this.lblSections.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVatRates
            // 
            this.lblVatRates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVatRates.Location = new System.Drawing.Point(10, 6);
            this.lblVatRates.Name = "lblVatRates";
            this.lblVatRates.Size = new System.Drawing.Size(174, 23);
            this.lblVatRates.TabIndex = 3;
            this.lblVatRates.Text = "Kdv Oranları";
            this.lblVatRates.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgHeaders
            // 
            this.dgHeaders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgHeaders.Location = new System.Drawing.Point(640, 32);
            this.dgHeaders.Name = "dgHeaders";
            this.dgHeaders.Size = new System.Drawing.Size(268, 268);
            this.dgHeaders.TabIndex = 2;
            // 
            // dgSections
            // 
            this.dgSections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSections.Location = new System.Drawing.Point(190, 32);
            this.dgSections.Name = "dgSections";
            this.dgSections.Size = new System.Drawing.Size(444, 268);
            this.dgSections.TabIndex = 1;
            // 
            // dgVatRates
            // 
            this.dgVatRates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgVatRates.Location = new System.Drawing.Point(6, 32);
            this.dgVatRates.Name = "dgVatRates";
            this.dgVatRates.Size = new System.Drawing.Size(178, 268);
            this.dgVatRates.TabIndex = 0;
            // 
            // pgProducts
            // 
            this.pgProducts.BackColor = System.Drawing.Color.RosyBrown;
            this.pgProducts.Controls.Add(this.btnToExcel);
            this.pgProducts.Controls.Add(this.btnFromExcel);
            this.pgProducts.Controls.Add(this.numerToProduce);
            this.pgProducts.Controls.Add(this.btnSendBulk);
            this.pgProducts.Controls.Add(this.numerSelect);
            this.pgProducts.Controls.Add(this.btnSelect);
            this.pgProducts.Controls.Add(this.btnCreateDummy);
            this.pgProducts.Controls.Add(this.numerPrdVersion);
            this.pgProducts.Controls.Add(this.lblProductVersion);
            this.pgProducts.Controls.Add(this.lblProducts);
            this.pgProducts.Controls.Add(this.dgProducts);
            this.pgProducts.Location = new System.Drawing.Point(4, 25);
            this.pgProducts.Name = "pgProducts";
            this.pgProducts.Padding = new System.Windows.Forms.Padding(3);
            this.pgProducts.Size = new System.Drawing.Size(953, 489);
            this.pgProducts.TabIndex = 1;
            this.pgProducts.Text = "Ürünler";
            // 
            // btnToExcel
            // 
            this.btnToExcel.Location = new System.Drawing.Point(849, 175);
            this.btnToExcel.Name = "btnToExcel";
            this.btnToExcel.Size = new System.Drawing.Size(98, 23);
            this.btnToExcel.TabIndex = 17;
            this.btnToExcel.Text = "Excel\'e Aktar";
            this.btnToExcel.UseVisualStyleBackColor = true;
            this.btnToExcel.Click += new System.EventHandler(this.btnToExcel_Click);
            // 
            // btnFromExcel
            // 
            this.btnFromExcel.Location = new System.Drawing.Point(849, 144);
            this.btnFromExcel.Name = "btnFromExcel";
            this.btnFromExcel.Size = new System.Drawing.Size(98, 23);
            this.btnFromExcel.TabIndex = 16;
            this.btnFromExcel.Text = "Excel\'den Al";
            this.btnFromExcel.UseVisualStyleBackColor = true;
            this.btnFromExcel.Click += new System.EventHandler(this.btnFromExcel_Click);
            // 
            // numerToProduce
            // 
            this.numerToProduce.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerToProduce.Location = new System.Drawing.Point(849, 79);
            this.numerToProduce.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numerToProduce.Name = "numerToProduce";
            this.numerToProduce.Size = new System.Drawing.Size(98, 21);
            this.numerToProduce.TabIndex = 15;
            this.numerToProduce.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // btnSendBulk
            // 
            this.btnSendBulk.Location = new System.Drawing.Point(767, 463);
            this.btnSendBulk.Name = "btnSendBulk";
            this.btnSendBulk.Size = new System.Drawing.Size(157, 23);
            this.btnSendBulk.TabIndex = 14;
            this.btnSendBulk.Text = "Ürün Dosyası Olarak Gönder";
            this.btnSendBulk.UseVisualStyleBackColor = true;
            this.btnSendBulk.Click += new System.EventHandler(this.btnSendBulk_Click);
            // 
            // numerSelect
            // 
            this.numerSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerSelect.Location = new System.Drawing.Point(849, 11);
            this.numerSelect.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numerSelect.Name = "numerSelect";
            this.numerSelect.Size = new System.Drawing.Size(98, 21);
            this.numerSelect.TabIndex = 13;
            this.numerSelect.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(849, 38);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(98, 23);
            this.btnSelect.TabIndex = 12;
            this.btnSelect.Text = "Kadar Seç";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCreateDummy
            // 
            this.btnCreateDummy.Location = new System.Drawing.Point(849, 103);
            this.btnCreateDummy.Name = "btnCreateDummy";
            this.btnCreateDummy.Size = new System.Drawing.Size(98, 23);
            this.btnCreateDummy.TabIndex = 11;
            this.btnCreateDummy.Text = "Rastgele Ürünler";
            this.btnCreateDummy.UseVisualStyleBackColor = true;
            this.btnCreateDummy.Click += new System.EventHandler(this.btnCreateDummy_Click);
            // 
            // numerPrdVersion
            // 
            this.numerPrdVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerPrdVersion.Location = new System.Drawing.Point(122, 465);
            this.numerPrdVersion.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numerPrdVersion.Name = "numerPrdVersion";
            this.numerPrdVersion.Size = new System.Drawing.Size(120, 21);
            this.numerPrdVersion.TabIndex = 10;
            // 
            // lblProductVersion
            // 
            this.lblProductVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductVersion.Location = new System.Drawing.Point(6, 463);
            this.lblProductVersion.Name = "lblProductVersion";
            this.lblProductVersion.Size = new System.Drawing.Size(110, 23);
            this.lblProductVersion.TabIndex = 9;
            this.lblProductVersion.Text = "Ürün Versiyonu:";
            this.lblProductVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProducts
            // 
            this.lblProducts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProducts.Location = new System.Drawing.Point(6, 3);
            this.lblProducts.Name = "lblProducts";
            this.lblProducts.Size = new System.Drawing.Size(918, 23);
            this.lblProducts.TabIndex = 4;
            this.lblProducts.Text = "Ürün Bilgileri";
            this.lblProducts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgProducts
            // 
            this.dgProducts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgProducts.Location = new System.Drawing.Point(6, 27);
            this.dgProducts.Name = "dgProducts";
            this.dgProducts.Size = new System.Drawing.Size(832, 435);
            this.dgProducts.TabIndex = 0;
            // 
            // pgExchngCashier
            // 
            this.pgExchngCashier.BackColor = System.Drawing.Color.RosyBrown;
            this.pgExchngCashier.Controls.Add(this.lblFootLines);
            this.pgExchngCashier.Controls.Add(this.dgFootLines);
            this.pgExchngCashier.Controls.Add(this.lblOtherPayments);
            this.pgExchngCashier.Controls.Add(this.dgOtherPayments);
            this.pgExchngCashier.Controls.Add(this.lblCashiers);
            this.pgExchngCashier.Controls.Add(this.lblExchanges);
            this.pgExchngCashier.Controls.Add(this.dgCashiers);
            this.pgExchngCashier.Controls.Add(this.dgExchanges);
            this.pgExchngCashier.Location = new System.Drawing.Point(4, 25);
            this.pgExchngCashier.Name = "pgExchngCashier";
            this.pgExchngCashier.Padding = new System.Windows.Forms.Padding(3);
            this.pgExchngCashier.Size = new System.Drawing.Size(953, 489);
            this.pgExchngCashier.TabIndex = 3;
            this.pgExchngCashier.Text = "Döviz-Kasiyer";
            // 
            // lblFootLines
            // 
            this.lblFootLines.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFootLines.Location = new System.Drawing.Point(588, 8);
            this.lblFootLines.Name = "lblFootLines";
            this.lblFootLines.Size = new System.Drawing.Size(268, 23);
            this.lblFootLines.TabIndex = 13;
            this.lblFootLines.Text = "Fiş Sonu Mesajları";
            this.lblFootLines.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFootLines.Visible = false;
            // 
            // dgFootLines
            // 
            this.dgFootLines.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFootLines.Location = new System.Drawing.Point(588, 34);
            this.dgFootLines.Name = "dgFootLines";
            this.dgFootLines.Size = new System.Drawing.Size(268, 268);
            this.dgFootLines.TabIndex = 12;
            this.dgFootLines.Visible = false;
            // 
            // lblOtherPayments
            // 
            this.lblOtherPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOtherPayments.Location = new System.Drawing.Point(291, 250);
            this.lblOtherPayments.Name = "lblOtherPayments";
            this.lblOtherPayments.Size = new System.Drawing.Size(261, 23);
            this.lblOtherPayments.TabIndex = 11;
            this.lblOtherPayments.Text = "Diğer Ödeme Tanımları";
            this.lblOtherPayments.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgOtherPayments
            // 
            this.dgOtherPayments.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgOtherPayments.Location = new System.Drawing.Point(294, 276);
            this.dgOtherPayments.Name = "dgOtherPayments";
            this.dgOtherPayments.Size = new System.Drawing.Size(258, 200);
            this.dgOtherPayments.TabIndex = 10;
            // 
            // lblCashiers
            // 
            this.lblCashiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCashiers.Location = new System.Drawing.Point(6, 8);
            this.lblCashiers.Name = "lblCashiers";
            this.lblCashiers.Size = new System.Drawing.Size(271, 23);
            this.lblCashiers.TabIndex = 9;
            this.lblCashiers.Text = "Kasiyerler";
            this.lblCashiers.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblExchanges
            // 
            this.lblExchanges.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExchanges.Location = new System.Drawing.Point(298, 8);
            this.lblExchanges.Name = "lblExchanges";
            this.lblExchanges.Size = new System.Drawing.Size(254, 23);
            this.lblExchanges.TabIndex = 8;
            this.lblExchanges.Text = "Döviz Tanımları";
            this.lblExchanges.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgCashiers
            // 
            this.dgCashiers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgCashiers.Location = new System.Drawing.Point(9, 34);
            this.dgCashiers.Name = "dgCashiers";
            this.dgCashiers.Size = new System.Drawing.Size(268, 442);
            this.dgCashiers.TabIndex = 7;
            // 
            // dgExchanges
            // 
            this.dgExchanges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgExchanges.Location = new System.Drawing.Point(294, 34);
            this.dgExchanges.Name = "dgExchanges";
            this.dgExchanges.Size = new System.Drawing.Size(258, 200);
            this.dgExchanges.TabIndex = 6;
            // 
            // pgOtherSettings
            // 
            this.pgOtherSettings.BackColor = System.Drawing.Color.RosyBrown;
            this.pgOtherSettings.Controls.Add(this.numerPrinterQuality);
            this.pgOtherSettings.Controls.Add(this.lblPrinterLevel);
            this.pgOtherSettings.Controls.Add(this.chkStokcControlNo);
            this.pgOtherSettings.Controls.Add(this.chkStokcControlYes);
            this.pgOtherSettings.Controls.Add(this.lblStockControl);
            this.pgOtherSettings.Controls.Add(this.numerSurchargeRate);
            this.pgOtherSettings.Controls.Add(this.lblSurchargeRate);
            this.pgOtherSettings.Controls.Add(this.numerDiscountRate);
            this.pgOtherSettings.Controls.Add(this.lblDiscountRate);
            this.pgOtherSettings.Controls.Add(this.numerRcptLimit);
            this.pgOtherSettings.Controls.Add(this.lblReceiptLimit);
            this.pgOtherSettings.Location = new System.Drawing.Point(4, 25);
            this.pgOtherSettings.Name = "pgOtherSettings";
            this.pgOtherSettings.Padding = new System.Windows.Forms.Padding(3);
            this.pgOtherSettings.Size = new System.Drawing.Size(953, 489);
            this.pgOtherSettings.TabIndex = 4;
            this.pgOtherSettings.Text = "Diğer Ayarlar";
            // 
            // numerPrinterQuality
            // 
            this.numerPrinterQuality.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerPrinterQuality.Location = new System.Drawing.Point(131, 117);
            this.numerPrinterQuality.Name = "numerPrinterQuality";
            this.numerPrinterQuality.Size = new System.Drawing.Size(120, 21);
            this.numerPrinterQuality.TabIndex = 21;
            this.numerPrinterQuality.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblPrinterLevel
            // 
            this.lblPrinterLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrinterLevel.Location = new System.Drawing.Point(15, 115);
            this.lblPrinterLevel.Name = "lblPrinterLevel";
            this.lblPrinterLevel.Size = new System.Drawing.Size(110, 23);
            this.lblPrinterLevel.TabIndex = 20;
            this.lblPrinterLevel.Text = "Yazım Kalitesi";
            this.lblPrinterLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkStokcControlNo
            // 
            this.chkStokcControlNo.AutoSize = true;
            this.chkStokcControlNo.Checked = true;
            this.chkStokcControlNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStokcControlNo.Location = new System.Drawing.Point(209, 94);
            this.chkStokcControlNo.Name = "chkStokcControlNo";
            this.chkStokcControlNo.Size = new System.Drawing.Size(45, 17);
            this.chkStokcControlNo.TabIndex = 19;
            this.chkStokcControlNo.Text = "Yok";
            this.chkStokcControlNo.UseVisualStyleBackColor = true;
            this.chkStokcControlNo.CheckedChanged += new System.EventHandler(this.chkStokcControlNo_CheckedChanged);
            // 
            // chkStokcControlYes
            // 
            this.chkStokcControlYes.AutoSize = true;
            this.chkStokcControlYes.Location = new System.Drawing.Point(131, 93);
            this.chkStokcControlYes.Name = "chkStokcControlYes";
            this.chkStokcControlYes.Size = new System.Drawing.Size(42, 17);
            this.chkStokcControlYes.TabIndex = 18;
            this.chkStokcControlYes.Text = "Var";
            this.chkStokcControlYes.UseVisualStyleBackColor = true;
            this.chkStokcControlYes.CheckedChanged += new System.EventHandler(this.chkStokcControlYes_CheckedChanged);
            // 
            // lblStockControl
            // 
            this.lblStockControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStockControl.Location = new System.Drawing.Point(15, 90);
            this.lblStockControl.Name = "lblStockControl";
            this.lblStockControl.Size = new System.Drawing.Size(110, 23);
            this.lblStockControl.TabIndex = 17;
            this.lblStockControl.Text = "Stok Kontrolü";
            this.lblStockControl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerSurchargeRate
            // 
            this.numerSurchargeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerSurchargeRate.Location = new System.Drawing.Point(131, 60);
            this.numerSurchargeRate.Name = "numerSurchargeRate";
            this.numerSurchargeRate.Size = new System.Drawing.Size(120, 21);
            this.numerSurchargeRate.TabIndex = 16;
            this.numerSurchargeRate.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblSurchargeRate
            // 
            this.lblSurchargeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSurchargeRate.Location = new System.Drawing.Point(15, 58);
            this.lblSurchargeRate.Name = "lblSurchargeRate";
            this.lblSurchargeRate.Size = new System.Drawing.Size(110, 23);
            this.lblSurchargeRate.TabIndex = 15;
            this.lblSurchargeRate.Text = "Arttırım Oranı";
            this.lblSurchargeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerDiscountRate
            // 
            this.numerDiscountRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerDiscountRate.Location = new System.Drawing.Point(131, 33);
            this.numerDiscountRate.Name = "numerDiscountRate";
            this.numerDiscountRate.Size = new System.Drawing.Size(120, 21);
            this.numerDiscountRate.TabIndex = 14;
            this.numerDiscountRate.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblDiscountRate
            // 
            this.lblDiscountRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiscountRate.Location = new System.Drawing.Point(15, 31);
            this.lblDiscountRate.Name = "lblDiscountRate";
            this.lblDiscountRate.Size = new System.Drawing.Size(110, 23);
            this.lblDiscountRate.TabIndex = 13;
            this.lblDiscountRate.Text = "İndirim Oranı";
            this.lblDiscountRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerRcptLimit
            // 
            this.numerRcptLimit.DecimalPlaces = 2;
            this.numerRcptLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numerRcptLimit.Location = new System.Drawing.Point(131, 6);
            this.numerRcptLimit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numerRcptLimit.Name = "numerRcptLimit";
            this.numerRcptLimit.Size = new System.Drawing.Size(120, 21);
            this.numerRcptLimit.TabIndex = 12;
            this.numerRcptLimit.Value = new decimal(new int[] {
            850,
            0,
            0,
            0});
            // 
            // lblReceiptLimit
            // 
            this.lblReceiptLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReceiptLimit.Location = new System.Drawing.Point(15, 4);
            this.lblReceiptLimit.Name = "lblReceiptLimit";
            this.lblReceiptLimit.Size = new System.Drawing.Size(110, 23);
            this.lblReceiptLimit.TabIndex = 11;
            this.lblReceiptLimit.Text = "Fiş Limiti";
            this.lblReceiptLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DetCntrlProgram
            // 
            this.Controls.Add(this.chkVatVersion);
            this.Controls.Add(this.chkSectionVersion);
            this.Controls.Add(this.chkProductVersion);
            this.Controls.Add(this.btnRemoveSettings);
            this.Controls.Add(this.chkOtherSettings);
            this.Controls.Add(this.chkOtherPayTypes);
            this.Controls.Add(this.chkExchanges);
            this.Controls.Add(this.chkCashiers);
            this.Controls.Add(this.chkProducts);
            this.Controls.Add(this.chkRcptHeader);
            this.Controls.Add(this.chkSection);
            this.Controls.Add(this.chkVatGroups);
            this.Controls.Add(this.btnGetSettings);
            this.Controls.Add(this.btnSendSettings);
            this.Controls.Add(this.tabCntrlProgram);
            this.Name = "DetCntrlProgram";
            this.tabCntrlProgram.ResumeLayout(false);
            this.pgVatSecionHeaders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numerSectVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerVatVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgHeaders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgVatRates)).EndInit();
            this.pgProducts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numerToProduce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerPrdVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgProducts)).EndInit();
            this.pgExchngCashier.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgFootLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgOtherPayments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgCashiers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgExchanges)).EndInit();
            this.pgOtherSettings.ResumeLayout(false);
            this.pgOtherSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerPrinterQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerSurchargeRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerDiscountRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerRcptLimit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Events

        /// <summary>
        /// Sends the ticked setting groups to the register. The local store is saved first only
        /// when the product table has fewer than 10000 rows. Above that, the versions sent in the
        /// head block are the stored ones, not the values now on screen.
        /// </summary>
        private void btnSendSettings_Click(object sender, EventArgs e)
        {
            // Starts an empty SettingData; only ticked groups are added below.
            SettingData settingData = new SettingData();

            // Commits every grid whose table is read below before any row is converted.
            foreach (DataGridView dgView in new DataGridView[] { dgVatRates, dgSections, dgHeaders, dgProducts,
                                                                 dgCashiers, dgExchanges, dgOtherPayments })
                EndGridEdit(dgView);

            // With 10000 or more product rows, no group at all is stored, including sections,
            // cashiers and other settings.
            if (dtProducts.Rows.Count < 10000)
            {
                SaveSettings();
            }

            // Versions are read back from SetApi after the save, so a saved version edit is what
            // goes out in the head block.
            settingData.HeadItems.ProductVersion = SetApi.Instance().GetProductVersion();
            // For section and VAT versions the same readback applies, so each value is whatever
            // the store holds after the save, or before it if the save was skipped.
            settingData.HeadItems.SectionVersion = SetApi.Instance().GetSectionVersion();
            settingData.HeadItems.VatGrpVersion = SetApi.Instance().GetVatGroupVersion();

            // Vendor identity shared with GetHeadItems.
            VendorInfo vendor = VendorInfo.Instance();

            // The register number is passed as the vendor gives it, without conversion.
            settingData.HeadItems.RegisterNumber = vendor.CashierCode;
            // Convert.ToInt32 throws FormatException if the vendor merchant or terminal code is
            // not numeric, and then nothing is sent.
            settingData.HeadItems.MerchantCode = Convert.ToInt32(vendor.MerchantCode);
            // For example, a terminal code of "0042" converts to 42.
            settingData.HeadItems.TerminalCode = Convert.ToInt32(vendor.TerminalCode);

            // An unticked group leaves its list in SettingData untouched.
            if (chkSection.Checked)
            {
                // Rows are read by column name, so this loop does not depend on grid column order.
                for (int i = 0; i < dtSections.Rows.Count; i++)
                {
                    CrSection sect = new CrSection();

                    // Each cell goes through ToString and back. An empty cell gives "", which
                    // Convert.ToInt32 rejects with FormatException, and the send stops there.
                    sect.SectionId = Convert.ToInt32(dtSections.Rows[i]["Id"].ToString());
                    sect.Name = dtSections.Rows[i]["Name"].ToString();
                    // ToUpper uses the current culture, so under a Turkish culture "i" becomes the
                    // dotted capital "İ".
                    sect.Name = sect.Name.ToUpper();
                    sect.VatGroup = Convert.ToInt32(dtSections.Rows[i]["Vat"].ToString());
                    // Decimal text is written and parsed with the same current culture, so the
                    // round trip keeps the value.
                    sect.Price = Convert.ToDecimal(dtSections.Rows[i]["Price"].ToString());

                    settingData.Sections.Add(sect);
                }
            }

            // VAT groups are sent with every row, in table order.
            if (chkVatGroups.Checked)
            {
                for (int i = 0; i < dtVatGroups.Rows.Count; i++)
                {
                    CrVatGroup vat = new CrVatGroup();

                    // A VAT group's number comes from the Id column and its rate from Rate.
                    vat.No = Convert.ToInt32(dtVatGroups.Rows[i]["Id"].ToString());
                    vat.VatRate = Convert.ToInt32(dtVatGroups.Rows[i]["Rate"].ToString());

                    settingData.VatGroups.Add(vat);
                }
            }

            // Only product rows flagged in IsSent are added, so an unflagged row is left as it is
            // on the register.
            if (chkProducts.Checked)
            {
                for (int i = 0; i < dtProducts.Rows.Count; i++)
                {
                    // A bool cell's text is "True" or "False", which Convert.ToBoolean parses. An
                    // empty cell gives "" and throws.
                    bool isUpdated = Convert.ToBoolean(dtProducts.Rows[i]["IsSent"].ToString());

                    // Rows are flagged by edits through dtProducts_ColumnChanged, by
                    // btnSelect_Click, or by the dummy generator.
                    if (isUpdated)
                    {
                        CrProduct prod = new CrProduct();

                        // PLU number, section, name, barcode, price and stock map one to one onto
                        // CrProduct.
                        prod.PluNo = Convert.ToInt32(dtProducts.Rows[i]["No"].ToString());
                        prod.Section = Convert.ToInt32(dtProducts.Rows[i]["Section"].ToString());
                        prod.ProductName = dtProducts.Rows[i]["Name"].ToString();
                        // Product names are upper-cased with the current culture, as sections are.
                        prod.ProductName = prod.ProductName.ToUpper();
                        prod.Barcode = dtProducts.Rows[i]["Barcode"].ToString();
                        prod.Price = Convert.ToDecimal(dtProducts.Rows[i]["Price"].ToString());
                        prod.Stock = Convert.ToDecimal(dtProducts.Rows[i]["Stock"].ToString());

                        settingData.Products.Add(prod);
                    }
                }
            }

            // Every header row is read; only lines with text are added.
            if (chkRcptHeader.Checked)
            {
                for (int i = 0; i < dtHeaders.Rows.Count; i++)
                {
                    CrReceiptHeader head = new CrReceiptHeader();

                    // The line number is sent as typed, so gaps or repeats in numbering go to the
                    // register as they are.
                    head.LineNo = Convert.ToInt32(dtHeaders.Rows[i]["No"].ToString());

                    head.LineText = dtHeaders.Rows[i]["LineText"].ToString();
                    head.LineText = head.LineText.ToUpper();

                    // Empty header lines are left out of the send, although SaveSettings still
                    // stores them locally.
                    if (head.LineText.Length > 0)
                        settingData.ReceipHeaders.Add(head);
                }
            }

            // Every cashier row is sent.
            if (chkCashiers.Checked)
            {
                for (int i = 0; i < dtCashiers.Rows.Count; i++)
                {
                    CrCashier cash = new CrCashier();

                    cash.Id = Convert.ToInt32(dtCashiers.Rows[i]["Id"].ToString());
                    cash.Name = dtCashiers.Rows[i]["Name"].ToString();
                    cash.Name = cash.Name.ToUpper();
                    // The password is not upper-cased; it is sent exactly as typed.
                    cash.Password = dtCashiers.Rows[i]["Password"].ToString();

                    settingData.Cashiers.Add(cash);
                }
            }

            // Every exchange row is sent with its rate as a decimal.
            if (chkExchanges.Checked)
            {
                for (int i = 0; i < dtExchanges.Rows.Count; i++)
                {
                    CrExchange xchange = new CrExchange();

                    xchange.Id = Convert.ToInt32(dtExchanges.Rows[i]["No"].ToString());
                    xchange.Name = dtExchanges.Rows[i]["Name"].ToString();
                    xchange.Name = xchange.Name.ToUpper();
                    // A rate such as 1.2345 keeps all its digits through the ToString and
                    // ToDecimal round trip.
                    xchange.Rate = Convert.ToDecimal(dtExchanges.Rows[i]["Rate"].ToString());

                    settingData.Exchanges.Add(xchange);
                }
            }

            // Every payment type row is sent with its name upper-cased.
            if (chkOtherPayTypes.Checked)
            {
                for (int i = 0; i < dtOtherPayments.Rows.Count; i++)
                {
                    CrOtherPayType otherPay = new CrOtherPayType();

                    // Number and name only, matching the two table columns.
                    otherPay.Id = Convert.ToInt32(dtOtherPayments.Rows[i]["No"].ToString());
                    otherPay.Name = dtOtherPayments.Rows[i]["Name"].ToString();
                    otherPay.Name = otherPay.Name.ToUpper();

                    settingData.OtherPayTypes.Add(otherPay);
                }
            }

            // Decimal-to-int casts truncate, so a rate of 5.9 would be sent as 5. Any exception
            // while building the object is swallowed, which leaves OtherSettings at whatever
            // SettingData gives it by default.
            if (chkOtherSettings.Checked)
            {
                // The try covers only the construction of the other-settings object.
                try
                {
                    // The receipt limit goes as a decimal; the other three go as ints.
                    settingData.OtherSettings = new CROtherSettings(
                                numerRcptLimit.Value,
                                (int)numerDiscountRate.Value,
                                (int)numerSurchargeRate.Value,
                                chkStokcControlYes.Checked,
                                (int)numerPrinterQuality.Value
                                );
                }
                catch
                { }
            }

           // Called even when every group is unticked, so the head block with versions and vendor
           // codes is always passed on.
           CoreApi.GetInstance().TrySettingDownload(settingData);
        }

        /// <summary>
        /// Under Mono, entering a grid's new row stores a blank row in the table, and the row typed
        /// there stays a pending row of the table's view. The pending row is committed here, as .NET
        /// does when the row is left, and the blank rows are removed, so only typed rows are read.
        /// The current cell is cleared before the removal: a blank row removed under it would move it
        /// into the new row, and Mono would store another blank row.
        /// </summary>
        private void EndGridEdit(DataGridView dgView)
        {
            // Every grid passed here is bound directly to a DataTable, so this cast holds for all
            // callers.
            DataTable dt = (DataTable)dgView.DataSource;

            // Pushes the value still in an open cell editor into the cell.
            dgView.EndEdit();
            // Commits the row holding that cell into the table.
            dgView.BindingContext[dt].EndCurrentEdit();
            dgView.CurrentCell = null;

            // Select() returns an array copy, so removing rows inside the loop does not disturb
            // the enumeration; enumerating Rows directly while removing would throw.
            foreach (DataRow row in dt.Select())
                if (row.ItemArray.All(value => value == DBNull.Value))
                    dt.Rows.Remove(row);
        }

        /// <summary>
        /// Writes each ticked group to the local store through SetApi. Names are upper-cased here
        /// as on the send path, so stored and sent text agree.
        /// </summary>
        private void SaveSettings()
        {
            // Each block builds a full list from its table and hands it over in one call.
            if (this.chkSection.Checked)
            {
                // Sections are stored with their VAT group id and price.
                List<Section> sects = new List<Section>();

                for (int i = 0; i < dtSections.Rows.Count; i++)
                {
                    Section sect = new Section();

                    sect.SectionId = Convert.ToInt32(dtSections.Rows[i]["Id"].ToString());
                    sect.Name = dtSections.Rows[i]["Name"].ToString();
                    sect.Name = sect.Name.ToUpper();
                    sect.VatId = Convert.ToInt32(dtSections.Rows[i]["Vat"].ToString());
                    sect.Price = Convert.ToDecimal(dtSections.Rows[i]["Price"].ToString());

                    sects.Add(sect);
                }
                // The version is cast to int; the control has no decimal places, so nothing is
                // lost.
                SetApi.Instance().SaveAllSections(sects, (int)this.numerSectVersion.Value);
            }

            // VAT groups are stored with their version.
            if (chkVatGroups.Checked)
            {
                List<VatGroup> vats = new List<VatGroup>();

                for (int i = 0; i < dtVatGroups.Rows.Count; i++)
                {
                    VatGroup vat = new VatGroup();

                    vat.VatGrpNo = Convert.ToInt32(dtVatGroups.Rows[i]["Id"].ToString());
                    vat.VatRate = Convert.ToInt32(dtVatGroups.Rows[i]["Rate"].ToString());

                    vats.Add(vat);
                }
                // Stored together with the VAT version now on screen.
                SetApi.Instance().SaveAllVatgroups(vats, (int)this.numerVatVersion.Value);
            }

            // Products are stored as a whole list, together with the product version.
            if (chkProducts.Checked)
            {
                List<Product> prods = new List<Product>();

                // Unlike the send path, every product row is stored whether flagged or not. The
                // IsSent conversion result is discarded, but it still throws if the cell cannot be
                // read as a bool.
                for (int i = 0; i < dtProducts.Rows.Count; i++)
                {
                    Convert.ToBoolean(dtProducts.Rows[i]["IsSent"].ToString());

                    Product prod = new Product();

                    prod.PluNo = Convert.ToInt32(dtProducts.Rows[i]["No"].ToString());
                    prod.SectionId = Convert.ToInt32(dtProducts.Rows[i]["Section"].ToString());
                    prod.Name = dtProducts.Rows[i]["Name"].ToString();
                    prod.Name = prod.Name.ToUpper();
                    prod.Barcode = dtProducts.Rows[i]["Barcode"].ToString();
                    prod.Price = Convert.ToDecimal(dtProducts.Rows[i]["Price"].ToString());
                    prod.Stock = Convert.ToDecimal(dtProducts.Rows[i]["Stock"].ToString());

                    prods.Add(prod);
                }

                // Every row in the table is stored, so rows generated by btnCreateDummy_Click or
                // imported from a spreadsheet are kept too.
                SetApi.Instance().SaveAllProducts(prods, (int)this.numerPrdVersion.Value);
            }

            // Header lines are stored without a version.
            if (chkRcptHeader.Checked)
            {
                List<LineInfo> lines = new List<LineInfo>();

                for (int i = 0; i < dtHeaders.Rows.Count; i++)
                {
                    // An empty number cell throws here, just as on the send path.
                    int lineNo = Convert.ToInt32(dtHeaders.Rows[i]["No"].ToString());
                    string lineText = dtHeaders.Rows[i]["LineText"].ToString();
                    lineText = lineText.ToUpper();

                    lines.Add(new LineInfo(lineNo, lineText));
                }
                // Empty lines are stored as they are.
                SetApi.Instance().SaveAllHeadLines(lines);
            }

            // Cashiers are stored with names upper-cased and passwords as typed.
            if (chkCashiers.Checked)
            {
                List<Cashier> crs = new List<Cashier>();

                for (int i = 0; i < dtCashiers.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dtCashiers.Rows[i]["Id"].ToString());
                    string name = dtCashiers.Rows[i]["Name"].ToString();
                    name = name.ToUpper();
                    string pwd = dtCashiers.Rows[i]["Password"].ToString();

                    crs.Add(new Cashier(id, name, pwd));
                }

                // Stored in table order.
                SetApi.Instance().SaveAllCashiers(crs);
            }

            // Exchange names are upper-cased and rates kept as decimals.
            if (chkExchanges.Checked)
            {
                List<Exchange> xch = new List<Exchange>();

                for (int i = 0; i < dtExchanges.Rows.Count; i++)
                {
                    int no = Convert.ToInt32(dtExchanges.Rows[i]["No"].ToString());
                    string name = dtExchanges.Rows[i]["Name"].ToString();
                    name = name.ToUpper();
                    decimal rate = Convert.ToDecimal(dtExchanges.Rows[i]["Rate"].ToString());

                    xch.Add(new Exchange(no, name, rate));
                }
                // Stored in table order.
                SetApi.Instance().SaveAllExchanges(xch);
            }

            // Payment types are stored with their names upper-cased.
            if (chkOtherPayTypes.Checked)
            {
                List<OtherPayType> pay = new List<OtherPayType>();

                for (int i = 0; i < dtOtherPayments.Rows.Count; i++)
                {
                    int no = Convert.ToInt32(dtOtherPayments.Rows[i]["No"].ToString());
                    string name = dtOtherPayments.Rows[i]["Name"].ToString();
                    name = name.ToUpper();

                    pay.Add(new OtherPayType(no, name));
                }
                // Stored in table order.
                SetApi.Instance().SaveAllOtherPayments(pay);
            }

            // The same conversions as on the send path, but without a try, so an exception here
            // propagates to the send button.
            if (chkOtherSettings.Checked)
            {
                // The stock flag comes from the Yes box; No is not read.
                SetApi.Instance().SetOtherSettings(
                                        this.numerRcptLimit.Value,
                                        (int)this.numerDiscountRate.Value,
                                        (int)this.numerSurchargeRate.Value,
                                        this.chkStokcControlYes.Checked,
                                        (int)this.numerPrinterQuality.Value);
            }
        }

        /// <summary>
        /// Replaces the whole product table with generated test products and flags each one for
        /// sending. The count comes from numerToProduce, which is 200 by default and at most
        /// 100000.
        /// </summary>
        private void btnCreateDummy_Click(object sender, EventArgs e)
        {
            // Products are built in a list first, then copied into the table.
            List<Product> prods = new List<Product>();

            // A count of 0 leaves an empty product table.
            int productCount = (int)this.numerToProduce.Value;

            // Under Mono the grid takes the first row added to the emptied table for an entry into
            // its new row and then hides the last product, so it has no new row while refilled.
            this.dgProducts.AllowUserToAddRows = false;
            // Clear removes every row, including unsent edits, before generation starts.
            this.dtProducts.Clear();

            for (int i = 0; i < productCount; i++)
            {
                // Integer arithmetic throughout. The PLU number and the name suffix start at 1.
                // Sections cycle 1, 2, 3, 4. Barcodes run from "1001". Price is (100 + 10i) / 100,
                // truncated: i = 0..9 gives 1, i = 10..19 gives 2, and i = 90 gives 10. Stock is
                // 1000 - 2i / 200: 1000 for i = 0..99, then 999 for i = 100..199.
                prods.Add(new Product(i + 1, "PLU " + (i + 1),
                                        (i % 4) + 1,
                                        (1001 + i).ToString(),
                                        ((100 + (i * 10)) / 100),
                                                1000 - ((2 * i) / 200)));
            }

            // The last value, 1, fills the bool IsSent column, so every generated row counts as
            // changed for the send and bulk-send paths.
            for (int i = 0; i < prods.Count; i++)
                dtProducts.Rows.Add(prods[i].PluNo, prods[i].SectionId,
                                    prods[i].Name,
                                    prods[i].Barcode,
                                    prods[i].Price, prods[i].Stock, 1); 

            // Restores the new row only after every generated row is in.
            this.dgProducts.AllowUserToAddRows = true;

            // Raises the product version by one so the regenerated list carries a newer version
            // number. It throws if the control is already at its maximum of 999999.
            this.numerPrdVersion.Value++;
        }

        /// <summary>
        /// Stock control Yes and No act as a pair of opposite checkboxes. The flag stops each
        /// handler from re-entering the other while it sets its partner.
        /// </summary>
        private void chkStokcControlNo_CheckedChanged(object sender, EventArgs e)
        {
            // When the flag is already set, this call was caused by the other handler and does
            // nothing.
            if (!this.inStockControlChange)
            {
                this.inStockControlChange = true;

                // Unticking No ticks Yes, and ticking No unticks Yes, so after any click exactly
                // one box of the pair is checked.
                this.chkStokcControlYes.Checked = !this.chkStokcControlNo.Checked;

                // Cleared right after the partner update, so the next user click is handled
                // normally.
                this.inStockControlChange = false;
            }
        }

        /// <summary>
        /// Mirror of the No handler. Setting Yes at load through LoadOtherSettings therefore also
        /// sets No to the opposite value.
        /// </summary>
        private void chkStokcControlYes_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard as the No handler.
            if (!this.inStockControlChange)
            {
                this.inStockControlChange = true;

                // For example, ticking Yes sets No to false; the No handler then sees the flag set
                // and returns.
                this.chkStokcControlNo.Checked = !this.chkStokcControlYes.Checked;

                this.inStockControlChange = false;
            }
        }

        /// <summary>
        /// Flags the first N rows for sending, where N is numerSelect (default 50). It stops early
        /// when the table has fewer rows. Rows past N keep their current flag.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            // The int counter is compared with the decimal control value; a value of 0 flags
            // nothing.
            for (int i = 0; i < numerSelect.Value; i++)
            {
                if (i >= dtProducts.Rows.Count)
                    return;

                // Setting IsSent raises ColumnChanged, which dtProducts_ColumnChanged passes over
                // for this column.
                dtProducts.Rows[i]["IsSent"] = true;
            }
        }

        /// <summary>
        /// Builds a bit mask of the setting groups to delete on the register, one bit per ticked
        /// box. The versions take the low bits (product 1, section 2, VAT 4), then products 8,
        /// sections 16, VAT groups 32, headers 64, cashiers 128, exchanges 256, other pay types 512
        /// and other settings 1024. With every box ticked the mask is 2047; with only sections and
        /// their version ticked it is 16 + 2 = 18. Each value must stay a distinct power of two, or
        /// two groups would share a bit.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
           // With no box ticked, RemoveSettings receives 0.
           int settingsMask = 0;

            // The boxes are tested in a different order from the bit values, which does not change
            // the sum.
            if (this.chkVatVersion.Checked)
                settingsMask = settingsMask + (int)SettingItem.VatgroupVersion;
 
            if (this.chkSectionVersion.Checked)
                settingsMask = settingsMask + (int)SettingItem.SectionVersion;
              
            if (this.chkProductVersion.Checked)
                settingsMask = settingsMask + (int)SettingItem.ProductVersion;

            // The data boxes go through the same steps, each adding its own bit once.
            if (this.chkVatGroups.Checked)
                settingsMask = settingsMask + (int)SettingItem.Vatgroup;

            if (this.chkSection.Checked)
                settingsMask = settingsMask + (int)SettingItem.Section;

            if (this.chkProducts.Checked)
                settingsMask = settingsMask + (int)SettingItem.Product;

            if (this.chkRcptHeader.Checked)
                settingsMask = settingsMask + (int)SettingItem.ReceiptHeader;

            if (this.chkCashiers.Checked)
                settingsMask = settingsMask + (int)SettingItem.Cashier;

            if (this.chkExchanges.Checked)
                settingsMask = settingsMask + (int)SettingItem.Exchange;

            if (this.chkOtherPayTypes.Checked)
                settingsMask = settingsMask + (int)SettingItem.OtherPayments;

            if (this.chkOtherSettings.Checked)
                settingsMask = settingsMask + (int)SettingItem.OtherSettings;

            // The mask is passed as a plain int, so the bit values above must match what
            // RemoveSettings expects.
            CoreApi.GetInstance().RemoveSettings(settingsMask);
        }

        /// <summary>
        /// Sending or deleting VAT groups always brings their version along, so ticking the data
        /// forces the version box on.
        /// </summary>
        private void chkVatGroups_CheckedChanged(object sender, EventArgs e)
        {
            // When the version box was unchecked, this raises its handler, which acts only on
            // unchecking, so there is no loop.
            if (this.chkVatGroups.Checked)
                this.chkVatVersion.Checked = true;
        }

        private void chkSection_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking sections forces the section version on; unticking sections leaves the
            // version box as it is.
            if (this.chkSection.Checked)
                this.chkSectionVersion.Checked = true; 
        }

        private void chkProducts_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking products forces the product version on; unticking products leaves it as it
            // is.
            if (this.chkProducts.Checked)
                this.chkProductVersion.Checked = true;
        }

        /// <summary>
        /// The reverse coupling: a VAT group send without its version is not allowed, so clearing
        /// the version also clears the data box.
        /// </summary>
        private void chkVatVersion_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the data box raises its handler, which acts only on checking, so the pair
            // settles after one step.
            if (!this.chkVatVersion.Checked)
                this.chkVatGroups.Checked = false;
        }

        /// <summary>
        /// Same coupling for sections; this handler is wired to chkSectionVersion.
        /// </summary>
        private void chkSecVersion_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the section version clears sections too.
            if (!this.chkSectionVersion.Checked)
                this.chkSection.Checked = false;
        }

        /// <summary>
        /// Same coupling for products.
        /// </summary>
        private void chkProductVersion_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the product version clears products too.
            if (!this.chkProductVersion.Checked)
                this.chkProducts.Checked = false;
        }

        /// <summary>
        /// Sends only the flagged products as one bulk transfer, tagged with the product version
        /// shown on screen. Nothing is saved locally on this path.
        /// </summary>
        private void btnSendBulk_Click(object sender, EventArgs e)
        {
            // Only products are read; the group checkboxes play no part on this path.
            List<CrProduct> prods = new List<CrProduct>();

            // Only the product grid is committed, since no other table is read here.
            EndGridEdit(dgProducts);

            // Table order is kept in the list sent.
            for (int i = 0; i < dtProducts.Rows.Count; i++)
            {
                // Same flag test and conversions as the product part of btnSendSettings_Click.
                bool isUpdated = Convert.ToBoolean(dtProducts.Rows[i]["IsSent"].ToString());

                if (isUpdated)
                {
                    CrProduct prod = new CrProduct();

                    prod.PluNo = Convert.ToInt32(dtProducts.Rows[i]["No"].ToString());
                    prod.Section = Convert.ToInt32(dtProducts.Rows[i]["Section"].ToString());
                    prod.ProductName = dtProducts.Rows[i]["Name"].ToString();
                    prod.ProductName = prod.ProductName.ToUpper();
                    prod.Barcode = dtProducts.Rows[i]["Barcode"].ToString();
                    prod.Price = Convert.ToDecimal(dtProducts.Rows[i]["Price"].ToString());
                    prod.Stock = Convert.ToDecimal(dtProducts.Rows[i]["Stock"].ToString());

                    prods.Add(prod);
                }
            }

            // The version is cast from the control, which has no decimal places.
            CoreApi.GetInstance().SendBulk(prods, (int)numerPrdVersion.Value);
        }

        /// <summary>
        /// Replaces the product table with the rows read from the chosen spreadsheet. The table is
        /// cleared even when the load reports an error, so a failed import leaves it empty.
        /// </summary>
        private void btnFromExcel_Click(object sender, EventArgs e)
        {
            // Default file name; it is replaced by the dialog's choice before being used.
            string filePath = @"plu_dosyasi.xls";

            // The dialog offers .xls and .xlsx files.
            OpenFileDialog fileDialog = new OpenFileDialog();
            // Opens in the application's base directory.
            fileDialog.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            fileDialog.Title = "Yüklenecek Dosyayı Seçiniz";
            // A single filter entry that shows both extensions.
            fileDialog.Filter = "Excel Files (*.xls, *.xlsx)|*.xls;*.xlsx";

            // Cancelling the dialog leaves the table unchanged.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // LoadProductsFromXls reports problems through this value instead of throwing.
                XlsDbError err = XlsDbError.NoError;

                filePath = fileDialog.FileName;

                // The file path and the error variable go in; the products read come back.
                List<Product> prods = SetApi.Instance().LoadProductsFromXls(filePath, ref err);

                // The grid has no new row while the table is refilled, as in btnCreateDummy_Click.
                this.dgProducts.AllowUserToAddRows = false;
                // Rows.Clear removes every current row, whatever the result of the load.
                this.dtProducts.Rows.Clear();

                if (err == XlsDbError.NoError)
                {
                    // The 0 fills IsSent as false, so imported rows are not sent until they are
                    // edited or selected.
                    for (int i = 0; i < prods.Count; i++)
                        dtProducts.Rows.Add(prods[i].PluNo, prods[i].SectionId,
                                            prods[i].Name,
                                            prods[i].Barcode,
                                            prods[i].Price, prods[i].Stock, 0); 
                }
                else
                    MessageBox.Show("Hata Oluştu: " + err.ToString());

                // Restored on both the success and error branches.
                this.dgProducts.AllowUserToAddRows = true;
            }
        }

        /// <summary>
        /// Writes every product row, flagged or not, to the chosen file. An open-file dialog is
        /// used, so the target file must already exist to be picked.
        /// </summary>
        private void btnToExcel_Click(object sender, EventArgs e)
        {
            // Default file name; it is replaced by the dialog's choice before being used.
            string filePath = @"plu_dosyasi.xls";

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            fileDialog.Title = "Aktarım İçin Dosya Seçiniz";
            fileDialog.Filter = "Excel Files (*.xls, *.xlsx)|*.xls;*.xlsx";

            // Cancelling writes nothing.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = fileDialog.FileName;

                // Stored Product objects are built here, not the CrProduct type used when sending.
                List<Product> prods = new List<Product>();

                // Commits product edits so the file matches what is on screen.
                EndGridEdit(dgProducts);

                // Every row is written; an empty number or price cell throws FormatException and
                // no file is written.
                for (int i = 0; i < dtProducts.Rows.Count; i++)
                {
                    Product prod = new Product();

                    prod.PluNo = Convert.ToInt32(dtProducts.Rows[i]["No"].ToString());
                    prod.SectionId = Convert.ToInt32(dtProducts.Rows[i]["Section"].ToString());
                    prod.Name = dtProducts.Rows[i]["Name"].ToString();
                    prod.Name = prod.Name.ToUpper();
                    prod.Barcode = dtProducts.Rows[i]["Barcode"].ToString();
                    prod.Price = Convert.ToDecimal(dtProducts.Rows[i]["Price"].ToString());
                    prod.Stock = Convert.ToDecimal(dtProducts.Rows[i]["Stock"].ToString());
                             
                    prods.Add(prod);
                }

                // SaveProductsToXls returns its status instead of throwing.
                XlsDbError err = SetApi.Instance().SaveProductsToXls(filePath, prods);

                // Shows either the error name or a success message.
                if (err != XlsDbError.NoError)
                {
                    MessageBox.Show("Hata Oluştu: " + err.ToString());
                }
                else
                    MessageBox.Show("Ürünler kaydedildi");
            }
        }

        /// <summary>
        /// Reads the settings back from the register for the vendor's codes and shows them as
        /// fixed-width text. Nothing is shown if the call reports an error.
        /// </summary>
        private void btnGetSettings_Click(object sender, EventArgs e)
        {
            // Set by TrySettingUpload through its out parameter.
            FcrError err = FcrError.None;
            // Throws FormatException when the vendor codes are not numeric, before any request is
            // made.
            HeadBlock headReq = GetHeadItems();
            // Returns the settings read back and reports the outcome through err.
            SettingData settingData = CoreApi.GetInstance().TrySettingUpload(out err, headReq);

            // Any other error shows nothing and leaves the screen's tables unchanged.
            if (err == FcrError.None)
            {
                string str = "";

                // The readout is plain text only; it is not written into the grids.
                str += string.Format("\nKdv Bilgileri :\n");
                // D4 pads to at least four digits: version 7 shows as 0007, while 12345 shows in
                // full.
                str += string.Format("    Kdv Versiyon : {0:D4}\n", settingData.HeadItems.VatGrpVersion);
                str += string.Format("    Kdv Sayısı   : {0:D4}\n", settingData.VatGroups.Count);

                // Each VAT rate is shown with D2, so 8 shows as %08.
                for (int i = 0; i < settingData.VatGroups.Count; i++)
                    str += string.Format("    Kdv {0}   : %{1:D2}\n",
                                         settingData.VatGroups[i].No,
                                         settingData.VatGroups[i].VatRate);

                str += string.Format("\nKısım Bilgileri :\n");
                str += string.Format("    Kısım Versiyon : {0:D4}\n", settingData.HeadItems.SectionVersion);
                str += string.Format("    Kısım Sayısı   : {0:D4}\n", settingData.Sections.Count);
                // The column titles go through the same helper as the rows, so they line up with
                // the data.
                str += AddSection("KSM NO", "ADI", "KDV", "FİYAT");

                // D5 pads the section id: 3 shows as 00003.
                for (int i = 0; i < settingData.Sections.Count; i++)
                    str += AddSection(String.Format("{0:D5}", settingData.Sections[i].SectionId),
                                      settingData.Sections[i].Name,
                                      String.Format("{0:D2}", settingData.Sections[i].VatGroup),
                                      String.Format("{0:0.00}", settingData.Sections[i].Price));

                // Product count and version use the same four-digit padding.
                str += string.Format("\nÜrün Bilgileri :\n");
                str += string.Format("    Ürün Versiyon  : {0:D4}\n", settingData.HeadItems.ProductVersion);
                str += string.Format("    Ürün Sayısı    : {0:D4}\n", settingData.Products.Count);
                // Title row for the six product columns.
                str += AddProduct("PLU NO", "ADI", "BARKOD", "KISIM", "STOK", "FİYAT");

                // Stock is shown with three decimals and price with two, both rounded by the
                // format.
                for (int i = 0; i < settingData.Products.Count; i++)
                    str += AddProduct(String.Format("{0:D5}", settingData.Products[i].PluNo),
                                      settingData.Products[i].ProductName,
                                      settingData.Products[i].Barcode,
                                      String.Format("{0:D2}", settingData.Products[i].Section),
                                      String.Format("{0:0.000}", settingData.Products[i].Stock),
                                      String.Format("{0:0.00}", settingData.Products[i].Price));

                // Header lines are listed with their numbers; no count line is printed for them.
                str += string.Format("\nFiş Başlıkları :\n");

                for (int i = 0; i < settingData.ReceipHeaders.Count; i++)
                    str += string.Format("    Başlık {0}   : {1}\n",
                                         settingData.ReceipHeaders[i].LineNo,
                                         settingData.ReceipHeaders[i].LineText);

                // Cashier count and a title row come before the cashier lines.
                str += string.Format("\nKasiyer Bilgileri :\n");
                str += string.Format("    Kasiyer Sayısı   : {0:D4}\n", settingData.Cashiers.Count);
                str += AddCashier("KSR NO", "ADI", "ŞİFRE");

                // NUL characters are stripped from cashier name and password before display, so
                // padding does not break the column layout.
                for (int i = 0; i < settingData.Cashiers.Count; i++)
                    str += AddCashier(String.Format("{0:D5}", settingData.Cashiers[i].Id),
                                      settingData.Cashiers[i].Name.Replace("\0", ""),
                                      settingData.Cashiers[i].Password.Replace("\0", ""));

                // Exchange rates are shown with four decimals.
                str += string.Format("\nDöviz Bilgileri :\n");
                str += string.Format("    Döviz Sayısı   : {0:D4}\n", settingData.Exchanges.Count);
                str += AddExchange("DVZ NO", "ADI", "FİYAT");

                // Rows use the same D5 padding for the id.
                for (int i = 0; i < settingData.Exchanges.Count; i++)
                    str += AddExchange(String.Format("{0:D5}", settingData.Exchanges[i].Id),
                                       settingData.Exchanges[i].Name,
                                       String.Format("{0:0.0000}", settingData.Exchanges[i].Rate));

                // Payment types are listed by id and name, with no title row.
                str += string.Format("\nDiğer Ödemeler :\n");
                str += string.Format("    D.Ödeme Sayısı   : {0:D4}\n", settingData.OtherPayTypes.Count);

                for (int i = 0; i < settingData.OtherPayTypes.Count; i++)
                    str += string.Format("    D.Ödeme {0}   : {1}\n",
                                         settingData.OtherPayTypes[i].Id,
                                         settingData.OtherPayTypes[i].Name);

                // The using block disposes the form once the modal dialog closes; the text box
                // goes with it as a child control.
                using (Form f = new Form())
                {
                    // The form is 820 × 520, slightly larger than the 800 × 500 text box.
                    f.Size = new System.Drawing.Size(820, 520);
                    // Centred over the parent form.
                    f.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    // The text box holds the whole readout and is scrolled vertically.
                    RichTextBox rtbox = new RichTextBox();
                    rtbox.Size = new System.Drawing.Size(800, 500);
                    rtbox.Location = new System.Drawing.Point(0, 0);
                    // Assigned in one go after the whole string is built.
                    rtbox.Text = str;
                    // A monospaced font keeps the padded columns from the Add* helpers aligned.
                    rtbox.Font = new System.Drawing.Font("Courier New", 11, System.Drawing.FontStyle.Regular);
                    // Vertical scroll bar only; long lines are wrapped by the text box.
                    rtbox.ScrollBars = RichTextBoxScrollBars.Vertical;
                    f.Controls.Add(rtbox);
                    // Blocks until the user closes the readout.
                    f.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Pads one section line into fixed columns: number 10 wide, name 20 wide, VAT 6 wide, and
        /// a price right-aligned in 8. A longer value is not cut and pushes the later columns
        /// right.
        /// </summary>
        private string AddSection(string sectionNo, string sectionName, string vatGroup, string sectionPrice)
        {
            string str;

            try
            {
                // A negative alignment left-pads to the right: 00003 becomes "00003" followed by 5
                // spaces in the first column.
                str = String.Format("    {0,-10} {1,-20} {2,-6} {3,8}\n", sectionNo,
                                                               sectionName,
                                                               vatGroup,
                                                               sectionPrice);
            }
            catch
            {
                // The fallback text has no trailing newline.
                str = "Hata Oluştu";
            }
            return str;
        }

        /// <summary>
        /// Product line with the same layout rules. The barcode is right-aligned in 15, while stock
        /// and price are right-aligned in 8.
        /// </summary>
        private string AddProduct(string pluNo, string pluName, string pluBarcode,
                                  string pluSection, string pluStock, string pluPrice)
        {
            string str;

            try
            {
                // For example, a barcode of "1001" is padded with 11 leading spaces to fill its
                // 15.
                str = String.Format("    {0,-10} {1,-20} {2,15} {3,-6} {4,8} {5,8}\n", pluNo,
                                                                  pluName,
                                                                  pluBarcode,
                                                                  pluSection,
                                                                  pluStock,
                                                                  pluPrice);
            }
            catch
            {
                str = "Hata Oluştu";
            }
            return str;
        }

        /// <summary>
        /// Cashier line: number and name left-aligned in 10 and 20, and the password left-aligned
        /// in 10.
        /// </summary>
        private string AddCashier(string cashierNo, string cashierName, string cashierPass)
        {
            string str;

            try
            {
                // A longer name pushes the password column right instead of being cut.
                str = String.Format("    {0,-10} {1,-20} {2,-10}\n", cashierNo,
                                                          cashierName,
                                                          cashierPass);
            }
            catch
            {
                str = "Hata Oluştu";
            }
            return str;
        }

        /// <summary>
        /// Exchange line: number and name left-aligned in 10 and 20, and the rate right-aligned in
        /// 8.
        /// </summary>
        private string AddExchange(string exchangeNo, string exchangeName, string exchangeRate)
        {
            string str;

            try
            {
                // A four-decimal rate such as 1.2345 fits the 8 columns with room to spare.
                str = String.Format("    {0,-10} {1,-20} {2,8}\n", exchangeNo,
                                                        exchangeName,
                                                        exchangeRate);
            }
            catch
            {
                str = "Hata Oluştu";
            }
            return str;
        }

        /// <summary>
        /// Head block with only the vendor identity, used to request settings. It throws the same
        /// way as the send path when the codes are not numeric.
        /// </summary>
        private HeadBlock GetHeadItems()
        {
            // The same vendor source as btnSendSettings_Click, so both requests carry the same
            // identity.
            VendorInfo vendor = VendorInfo.Instance();
            HeadBlock head = new HeadBlock();

            // Passed through as the vendor gives it.
            head.RegisterNumber = vendor.CashierCode;
            // Numeric text such as "0042" becomes 42.
            head.MerchantCode = Convert.ToInt32(vendor.MerchantCode);
            head.TerminalCode = Convert.ToInt32(vendor.TerminalCode);

            // Versions are left at whatever a new HeadBlock holds, since this block only
            // identifies the register.
            return head;
        }

        #endregion
    }
}
