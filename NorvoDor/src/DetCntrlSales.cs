/*
 * Runs a touch-screen cashier sale screen. Digit, product, section, barcode, adjustment and
 * payment presses each add a group to listViewDetail, and the model object sits in that group's
 * Tag. txtInput, userValue and itemQuantity hold the pending number and quantity shared by all
 * handlers. basketStatus and subtotalFlag decide whether a press adds an item, adjusts the last
 * item, adjusts the subtotal or is ignored. The remaining balance is recomputed from the groups on
 * every payment press. Submitting walks the groups again to fill SaleData and sends it through
 * CoreApi; on success the basket view is replaced by the receipt result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    /// <summary>
    /// Cashier test screen that keeps the whole basket inside listViewDetail. Each ListViewGroup's
    /// Tag holds the model object: TransactionItem, Adjustment, PayItem or the string "Message".
    /// Subtotals, payments and the sale sent to the device are all rebuilt from those groups, so
    /// the list view is the only basket store.
    /// </summary>
    public class DetCntrlSales : DetailControl
    {
        /// <summary>
        /// Display strings compared against cmbSaleType.SelectedItem. They must match the combo's
        /// item texts exactly, or no sale-type branch will match.
        /// </summary>
        public static class SaleType
        {
            /// <summary>
            /// saleTypeDefault is also the designer's initial SelectedItem. SelectedItem is set
            /// before SelectedIndexChanged is wired, so the sale-type handler does not run at
            /// startup and pnlSaleOptions stays hidden and empty until the cashier picks another
            /// type.
            /// </summary>
            public static string saleTypeDefault = "Normal";
            public static string saleTypeInvoice = "Faturalı İşlem";
            public static string saleTypeService = "Hizmet Satışı";
            public static string saleTypeDinner = "Yemek Çeki";
            public static string saleTypeTaxFree = "Tax Free";
            public static string saleTypeAdvance = "Avans Satışı";
        }
        /// <summary>
        /// Size of one PLU button cell. CreatePluButton uses these as the grid step.
        /// </summary>
        private const int WIDTH_PLU = 90;
        private const int HEIGHT_PLU = 60;
        private Button btnSubmitSale;
        private Button btnGetSaleResult;
        private CheckBox chkGetResult;
        private Label lblRefNumber;
        private NumericUpDown numerSaleRefNum;
        private Panel pnlSale;
        private Panel pnlProducts;
        private Button btnDecimal;
        private Button btnNum9;
        private Button btnNum6;
        private Button btnNum3;
        private Button btnNum0;
        private Button btnNum8;
        private Button btnNum5;
        private Button btnNum2;
        private Button btnQuantity;
        private Button btnNum7;
        private Button btnNum4;
        private Button btnNum1;
        private Button btnCash;
        private Button btnOtherPay;
        private Button btnExchange;
        private Button btnCredit;
        private Button btnSection8;
        private Button btnSection7;
        private Button btnSection6;
        private Button btnSection5;
        private Button btnSection4;
        private Button btnSection3;
        private Button btnSection2;
        private Button btnSection1;
        private ListView listViewDetail;
        /// <summary>
        /// Single shared instance handed out by Intance().
        /// </summary>
        private static DetCntrlSales thisIntance = null;
        private Button btnDescription;
        private Button btnSurcharge;
        private Button btnDiscount;
        private Button btnSubTotal;
        private TextBox txtInput;
        /// <summary>
        /// Index i holds btnSection(i+1). LoadSections relies on this when it subtracts 1 from
        /// SectionId, and IsAdvanceSale reads the same buttons through their fields.
        /// </summary>
        private List<Button> sectionBtns;
        private List<Button> pluBtns;
        /// <summary>
        /// Index i holds the button for digit i. The same index is stored as each button's Tag, so
        /// reordering this list would change which digit a button types.
        /// </summary>
        private List<Button> numBtns;
        /// <summary>
        /// Quantity entered with MİKTAR. Zero means "not set", and the item handlers then use 1.
        /// AddToListViewGroup resets it to 0 after every added line.
        /// </summary>
        private decimal itemQuantity = 0;
        /// <summary>
        /// Last number parsed from txtInput. It doubles as the out target of many TryParse calls,
        /// so every handler overwrites it.
        /// </summary>
        private decimal userValue = 0;
        private Label lblInformation;
        private Panel pnlSaleOptions;
        private Button btnClearInput;
        private Button btnClearBasket;
        private Button btnEnter;
        private CheckBox chkUndefinedSale;
        private CheckBox chkCashierActive;
        private NumericUpDown numerRepeatCount;
        private Label lblRepeatCount;
        /// <summary>
        /// Free means the list view still holds nothing from this sale, or a previous result.
        /// InSale means items are being added. InPayment means a payment or subtotal adjustment is
        /// present, and new items are then refused.
        /// </summary>
        private BasketState basketStatus = BasketState.Free;
        /// <summary>
        /// Set by ARA TOPLAM. While set, the next discount or surcharge press applies to the
        /// subtotal instead of the last item. Any item add clears it.
        /// </summary>
        private Boolean subtotalFlag = false;
        /// <summary>
        /// These check boxes are read only when the sale is submitted. Each becomes an
        /// ActivePassive flag in SaleData, so ticking one mid-basket changes nothing on screen.
        /// </summary>
        private CheckBox chkVoidOnPayFail;
        private TextBox txtHidden;
        private ComboBox cmbSaleType;
        private CheckBox chkElektronicInvoice;
        private CheckBox chkElektronicArchive;
        private CheckBox chkPluBarcode;
        private CheckBox chkVoidOnPowerFail;
        /// <summary>
        /// The order of the Load calls matters only for event wiring. LoadSections must run after
        /// InitializeComponent because it reads the designer-created section buttons.
        /// </summary>
        public DetCntrlSales() : base()
        {
            InitializeComponent();
            SetTitle("Satış İşlemleri");
            SetButtonStyle(btnSubmitSale);
            SetButtonStyle(btnGetSaleResult);
            SetButtonStyle(btnClearBasket);
            LoadSections();
            // In the shown code LoadProducts and LoadSections run only from the constructor.
            // Because Intance keeps one control, product or section changes made after it is built
            // do not reach the buttons.
            LoadProducts();
            LoadOtherEvents();
            ToolTip tlpt = new ToolTip();
            tlpt.SetToolTip(chkUndefinedSale, "Tanımsız ürün satmadan önce burayı seçili yapınız.");

            // Clicks on the panel or the control return focus to txtHidden so keyboard digits keep
            // reaching OnKeyEvent.
            MouseClick += new MouseEventHandler(ApplyMouseClick);
            pnlSale.MouseClick += new MouseEventHandler(ApplyMouseClick);
            listViewDetail.Click += new EventHandler(listViewDetail_Click);
            ToolTip ttp = new ToolTip();
            ttp.SetToolTip(chkVoidOnPayFail, "Ödeme başarısız olursa fişi iptal edilsin");
            ttp.SetToolTip(chkCashierActive, "Kasiyer satışa müdahale edebilsin");
            ttp.SetToolTip(chkVoidOnPowerFail, "Elektrik kesintisinde fişi iptal et");
            ttp.SetToolTip(chkPluBarcode, "Ürünün barkodunu yazdır");
            ttp.SetToolTip(listViewDetail, "Geri almak / iptal etmek istediğiniz kaleme tıklayın");
        }
        /// <summary>
        /// Item Tag 1 marks a sale line, so removing it drops its whole group, including any
        /// adjustment line under it. Tag 2 marks an adjustment line, so only that line and the
        /// item's ItemAdjustment are removed. Clicking with nothing selected throws on
        /// SelectedItems[0], and the empty catch swallows it.
        /// </summary>
        void listViewDetail_Click(object sender, EventArgs e)
        {
            try
            {
                // sender is the list view itself, since this handler is wired only to
                // listViewDetail.Click in the constructor.
                ListView lvw = sender as ListView;
                ListViewItem selectedItem = lvw.SelectedItems[0];
                // The group Tag decides the action. Item groups allow removing the line or its
                // adjustment, and subtotal-adjustment groups are removed whole. Payment groups and
                // the message group match neither branch, so clicking them does nothing.
                if (selectedItem.Group.Tag is TransactionItem)
                {
                    // AddToListViewGroup gives main lines Tag 1 and the adjustment AddToBasket
                    // gives adjustment lines Tag 2. Any value other than 1 therefore takes the
                    // adjustment branch.
                    int type = Convert.ToInt32(selectedItem.Tag);
                    if (type == 1)
                    {
                        if (DialogResult.OK == ConfirmOperation("İptal Et", "Ürün sepetten çıkarılsın mı?", selectedItem))
                        {
                            // The group is removed from the ListView first, but selectedItem.Group
                            // and its Items stay readable. The loop runs backwards so that
                            // removing items does not shift the indices still to be visited.
                            lvw.Groups.Remove(selectedItem.Group);
                            for (int i = selectedItem.Group.Items.Count; i > 0; i--)
                            {
                                lvw.Items.Remove(selectedItem.Group.Items[i - 1]);
                            }
                        }
                    }
                    else
                    {
                        if (DialogResult.OK == ConfirmOperation("Geri Al", "Ürün indirimi geri alınsın mı?", selectedItem))
                        {
                            // An item adjustment line lives inside its item's group, so the group
                            // Tag is the TransactionItem whose ItemAdjustment must be cleared for
                            // GetSubtotal and submitSale to stop counting it.
                            TransactionItem trnsItem = (TransactionItem)selectedItem.Group.Tag;
                            lvw.Items.Remove(selectedItem);
                            // Clearing ItemAdjustment lets the discount and surcharge handlers
                            // accept a new adjustment for this item, since they only act when it
                            // is null or zero.
                            trnsItem.ItemAdjustment = null;
                            selectedItem.Group.Tag = trnsItem;
                        }
                    }
                }
                else if (selectedItem.Group.Tag is Adjustment)
                {
                    if (DialogResult.OK == ConfirmOperation("Geri Al", "Aratoplam İndirimi geri alınsın mı?", selectedItem))
                    {
                        // A subtotal adjustment group holds just its one line, so removing the
                        // group and that line clears it. basketStatus is not changed here, so
                        // items stay blocked after the undo.
                        lvw.Groups.Remove(selectedItem.Group);
                        lvw.Items.Remove(selectedItem);
                    }
                }
            }
            catch 
            { 
            
            }
        }
        /// <summary>
        /// Opens the confirm dialog just below the clicked row, in screen coordinates: 10 px under
        /// the item's top-left corner.
        /// </summary>
        private DialogResult ConfirmOperation(string caption, string description, ListViewItem lvItem)
        {
            InputConfirm ic = new InputConfirm();
            ic.SetCustoms(caption, description);
            ic.StartPosition = FormStartPosition.Manual;
            // lvItem.Position is in the list view's client coordinates, so PointToScreen converts
            // it. The dialog honours Location only because StartPosition is Manual.
            ic.Location = lvItem.ListView.PointToScreen(new Point(lvItem.Position.X, lvItem.Position.Y + 10));
            return ic.ShowDialog();
        }
        /// <summary>
        /// txtHidden is the keyboard sink. Its KeyDown feeds OnKeyEvent, and txtInput itself stays
        /// disabled.
        /// </summary>
        private void ActivateNumericInput()
        {
            txtHidden.Select();
        }
        private void ApplyMouseClick(Object sender, MouseEventArgs e)
        {
            ActivateNumericInput();
        }
        public override void OnSelected()
        {
            // When the inherited selection hook runs, focus moves to the keyboard sink. Typed
            // digits then reach OnKeyEvent without the cashier first clicking the screen.
            ActivateNumericInput();
        }
        /// <summary>
        /// Button i gets Tag i, so the digit is read from the Tag rather than the button text.
        /// </summary>
        private void LoadOtherEvents()
        {
            numBtns = new List<Button>();
            numBtns.AddRange(new Button[] { btnNum0, btnNum1, btnNum2, btnNum3, btnNum4, btnNum5, btnNum6, btnNum7, btnNum8, btnNum9 });
            for (int i = 0; i < numBtns.Count; ++i)
            {
                numBtns[i].Click += new EventHandler(NumButton_Click);
                numBtns[i].Tag = i;
            }
        }
        private void NumButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // The unboxing cast works because LoadOtherEvents stored an int in each digit button's
            // Tag. The decimal button is not in numBtns and uses btnDecimal_Click instead.
            int numVal = (int)btn.Tag;
            UpdateInput(numVal);
        }
        /// <summary>
        /// Lays out one button per product, then fills the grid to 21 cells with disabled
        /// "TANIMSIZ" placeholders. That is 7 columns of 3 rows. If there are more than 21
        /// products, no placeholders are added and the auto-scroll panel scrolls.
        /// </summary>
        private void LoadProducts()
        {
            pluBtns = new List<Button>();
            // Products are placed in the order the settings return them. Index i fixes each
            // button's cell, so list order defines the grid layout.
            List<Settings.Product> products = Settings.SetApi.Instance().GetAllProducts();
            pnlProducts.Controls.Clear();
            for (int i = 0; i < products.Count; ++i)
            {
                Settings.Product prod = products[i];
                Button pButton = CreatePluButton(i);
                // The button text shows the name and the price with two decimals. The Tag keeps
                // the Product itself, so btnPlu_Click reads PLU, section and price from the object
                // and not from the text.
                pButton.Text = prod.Name + "\n" + string.Format("{0:0.00}", prod.Price);
                pButton.Tag = prod;
                pButton.Click += new EventHandler(btnPlu_Click);
                pnlProducts.Controls.Add(pButton);
            }
            for (int i = products.Count; i < 21; ++i)
            {
                Button pButton = CreatePluButton(i);
                pButton.Enabled = false;
                pButton.Text = "TANIMSIZ";
                pnlProducts.Controls.Add(pButton);
            }
        }
        /// <summary>
        /// Fills the grid column by column, 3 rows each. Index 4 gives locX = (4/3)*90+2 = 92 and
        /// locY = (4%3)*60+2 = 62, which is column 2, row 2.
        /// </summary>
        private Button CreatePluButton(int index)
        {
            Button pButton = new Button();
            int locX = (index / 3) * WIDTH_PLU + 2;
            int locY = (index % 3) * HEIGHT_PLU + 2;
            pButton.Location = new Point(locX, locY);
            pButton.BackColor = Color.LightBlue;
            // Names are 1-based, so the button at index 0 is btnPlu1. Placeholders continue the
            // same numbering after the last product.
            pButton.Name = "btnPlu" + (index + 1);
            pButton.Size = new Size(WIDTH_PLU, HEIGHT_PLU);
            pButton.UseVisualStyleBackColor = false;
            return pButton;
        }
        /// <summary>
        /// All 8 section buttons start disabled. Only the ones matching a stored section are
        /// enabled and tagged. SectionId is 1-based and indexes the button directly, so an id
        /// outside 1..8 throws out of range.
        /// </summary>
        private void LoadSections()
        {
            sectionBtns = new List<Button>();
            sectionBtns.AddRange(new Button[] { btnSection1, btnSection2, btnSection3, btnSection4, btnSection5, btnSection6, btnSection7, btnSection8 });
            for (int i = 0; i < sectionBtns.Count; ++i)
            {
                // Every button is disabled and given the handler first. Buttons with no matching
                // section keep a null Tag, which IsAdvanceSale later tests to restore each
                // button's enabled state.
                sectionBtns[i].Enabled = false;
                sectionBtns[i].Click += new EventHandler(btnSection_Click);
            }
            List<Settings.Section> sections = Settings.SetApi.Instance().GetAllSections();
            for (int i = 0; i < sections.Count; ++i)
            {
                Settings.Section section = sections[i];
                // Two sections with the same SectionId write to the same button, and the later
                // one's Tag and text win.
                sectionBtns[section.SectionId - 1].Tag = section;
                sectionBtns[section.SectionId - 1].Enabled = true;
                sectionBtns[section.SectionId - 1].Text = section.Name + "\n" + string.Format("{0:0.00}", section.Price);
            }
        }

        /// <summary>
        /// A number typed before pressing a product overrides its stored price. A quantity set with
        /// MİKTAR multiplies it; otherwise the quantity is 1.
        /// </summary>
        private void btnPlu_Click(object sender, EventArgs e)
        {
            Button pbtn = (Button)sender;
            Settings.Product pInfo = (Settings.Product)pbtn.Tag;
            decimal price = pInfo.Price;
            TransactionItem trnsItem = null;
            
            try
            {
                // TryParse writes userValue even when it fails, setting it to 0. The price
                // override applies only when txtInput holds a parsable number.
                if (Decimal.TryParse(txtInput.Text,out userValue))
                {
                    price = userValue;
                }
                // The field is set, not a local. AddToListViewGroup resets it to 0 after a
                // successful add; if the constructor throws, it stays 1 for the next press.
                if (itemQuantity == 0)
                {
                    itemQuantity = 1;
                }
                // An undefined sale sends PLU 0 and carries the product name itself, instead of
                // the product's PLU number.
                if (chkUndefinedSale.Checked)
                {
                  trnsItem = new TransactionItem(0, pInfo.SectionId, itemQuantity, price, pInfo.Name);
                    
                }
                else
                {
                    trnsItem = new TransactionItem(pInfo.PluNo, pInfo.SectionId, itemQuantity, price);
                }
            }
            catch
            {
                //invalid data
            }
            // trnsItem is null only when something in the try block threw. The press then adds
            // nothing, but subtotalFlag is still cleared below.
            if (trnsItem != null)
            {
                AddToBasket(trnsItem, pInfo.Name);
            }
            subtotalFlag = false;
        }
        /// <summary>
        /// Same as a PLU press but posts to a section with no PLU. Typed input overrides the
        /// section price.
        /// </summary>
        private void btnSection_Click(object sender, EventArgs e)
        {
            Button pbtn = (Button)sender;
            Settings.Section sInfo = (Settings.Section)pbtn.Tag;
            decimal price = sInfo.Price;
            if (Decimal.TryParse(txtInput.Text, out userValue))
            {
                price = userValue;
            }
            if (itemQuantity == 0)
            {
                itemQuantity = 1;
            }
            // This three-argument constructor takes section, quantity and unit price and has no
            // PLU, unlike the constructor calls in btnPlu_Click.
            TransactionItem trnsItem = new TransactionItem(sInfo.SectionId, itemQuantity, price);
            AddToBasket(trnsItem, sInfo.Name);
            subtotalFlag = false;
        }
        /// <summary>
        /// Adds a sale line. It is ignored once a payment or subtotal adjustment exists. The first
        /// line of a sale wipes whatever the list view showed before, such as a previous result.
        /// </summary>
        private void AddToBasket(TransactionItem trnsItem, string label)
        {
            if (basketStatus == BasketState.InPayment)
            {
                return;
            }
            if (basketStatus == BasketState.Free)
            {
                // The columns are rebuilt as well as the items, because ShowResult leaves its own
                // "Sonuç" column. View.Details is needed for that single column to show.
                listViewDetail.Columns.Clear();
                listViewDetail.Items.Clear();
                listViewDetail.Groups.Clear();
                listViewDetail.Columns.Add("Satış İşlemleri");
                listViewDetail.View = View.Details;
            }
            string strLine = "";
            // Labels longer than 14 chars push the price onto a second line so the fixed-width
            // columns stay aligned in the Courier font.
            if (label.Length > 14)
            {
                strLine = string.Format("{0,-8} X {1,-20} \n{2,20}", string.Format("{0:0.000}", trnsItem.Quantity), label, string.Format("*{0:0.00}", trnsItem.UnitPrice));
            }
            else
            {
                // The quantity has three decimals and is left-aligned in 8 characters, the label
                // is padded to 14, and the price has a leading asterisk and is right-aligned in
                // 10. This keeps columns lined up under a fixed-width font.
                strLine = string.Format("{0,-8} X {1,-14} {2,10}", string.Format("{0:0.000}", trnsItem.Quantity), label, string.Format("*{0:0.00}", trnsItem.UnitPrice));
            }
            AddToListViewGroup("SATIŞ", strLine, trnsItem);
            if (basketStatus == BasketState.Free)
            {
                // The single column is sized to the list width only after the first row exists.
                listViewDetail.Columns[0].Width = listViewDetail.Width - 1;
                basketStatus = BasketState.InSale;
            }
            // The label shows the unit price, not quantity times price, so a 3 × 12.00 line shows
            // 12.00.
            lblInformation.Text = string.Format("{0,-10} {1,10}", label, string.Format("{0:0.00}", trnsItem.UnitPrice));
            ActivateNumericInput();
        }
        /// <summary>
        /// Adds a payment line. It is ignored on an empty basket. It moves the basket to InPayment,
        /// which blocks further items.
        /// </summary>
        private void AddToBasket(PayItem payItem, string label, decimal payAmount)
        {
            if (basketStatus == BasketState.Free)
            {
                return;
            }
            string strLine = string.Format("{0,-25} {1,10}", label, string.Format("*{0:0.00}", payAmount));
            AddToListViewGroup("Ödeme", strLine, payItem);
            // Every payment sets InPayment. Items can be added again only after submitSale,
            // btnClearBasket_Click or a sale-type change set basketStatus back to Free.
            basketStatus = BasketState.InPayment;
            lblInformation.Text = string.Format("{0,-10} {1,10}", label, string.Format("{0:0.00}", payAmount));
            ActivateNumericInput();
        }
        /// <summary>
        /// Every call creates a new group of its own, so one group holds one basket entry plus any
        /// adjustment line later added to it. Clearing quantity, value and input here keeps a typed
        /// number from leaking into the next entry.
        /// </summary>
        private void AddToListViewGroup(string head, string strLine, object objTag)
        {
            // Group header text is empty. The group is a container for the Tag and for its lines.
            ListViewGroup lvGroup = new ListViewGroup("");
            ListViewItem lvItems = new ListViewItem(strLine);
            lvGroup.Tag = objTag;
            lvItems.Group = lvGroup;
            // Tag 1 tells listViewDetail_Click this is a main line, not an adjustment line (Tag
            // 2).
            lvItems.Tag = 1;
            listViewDetail.Items.Add(lvItems);
            listViewDetail.Groups.Add(lvGroup);
            itemQuantity = 0;
            userValue = 0;
            txtInput.Text = "";
        }
        public static DetCntrlSales Intance()
        {
            // The first call builds the control, which loads products and sections. Later calls
            // return the same control with its basket, input and state fields as they were left.
            if (thisIntance == null)
            {
                thisIntance = new DetCntrlSales();
            }
            return thisIntance;
        }
        private void InitializeComponent()
        {
            this.chkElektronicArchive = new System.Windows.Forms.CheckBox();
            this.chkElektronicInvoice = new System.Windows.Forms.CheckBox();
            this.cmbSaleType = new System.Windows.Forms.ComboBox();
            this.chkVoidOnPowerFail = new System.Windows.Forms.CheckBox();
            this.chkVoidOnPayFail = new System.Windows.Forms.CheckBox();
            this.lblRepeatCount = new System.Windows.Forms.Label();
            this.numerRepeatCount = new System.Windows.Forms.NumericUpDown();
            this.chkCashierActive = new System.Windows.Forms.CheckBox();
            this.chkUndefinedSale = new System.Windows.Forms.CheckBox();
            this.btnEnter = new System.Windows.Forms.Button();
            this.lblInformation = new System.Windows.Forms.Label();
            this.btnClearInput = new System.Windows.Forms.Button();
            this.btnClearBasket = new System.Windows.Forms.Button();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.chkGetResult = new System.Windows.Forms.CheckBox();
            this.pnlSaleOptions = new System.Windows.Forms.Panel();
            this.btnSubmitSale = new System.Windows.Forms.Button();
            this.btnGetSaleResult = new System.Windows.Forms.Button();
            this.listViewDetail = new System.Windows.Forms.ListView();
            this.pnlSale = new System.Windows.Forms.Panel();
            this.btnDescription = new System.Windows.Forms.Button();
            this.btnSurcharge = new System.Windows.Forms.Button();
            this.btnDiscount = new System.Windows.Forms.Button();
            this.btnSubTotal = new System.Windows.Forms.Button();
            this.pnlProducts = new System.Windows.Forms.Panel();
            this.btnDecimal = new System.Windows.Forms.Button();
            this.btnNum9 = new System.Windows.Forms.Button();
            this.btnNum6 = new System.Windows.Forms.Button();
            this.btnNum3 = new System.Windows.Forms.Button();
            this.btnNum0 = new System.Windows.Forms.Button();
            this.btnNum8 = new System.Windows.Forms.Button();
            this.btnNum5 = new System.Windows.Forms.Button();
            this.btnNum2 = new System.Windows.Forms.Button();
            this.btnQuantity = new System.Windows.Forms.Button();
            this.btnNum7 = new System.Windows.Forms.Button();
            this.btnNum4 = new System.Windows.Forms.Button();
            this.btnNum1 = new System.Windows.Forms.Button();
            this.btnCash = new System.Windows.Forms.Button();
            this.btnOtherPay = new System.Windows.Forms.Button();
            this.btnExchange = new System.Windows.Forms.Button();
            this.btnCredit = new System.Windows.Forms.Button();
            this.btnSection8 = new System.Windows.Forms.Button();
            this.btnSection7 = new System.Windows.Forms.Button();
            this.btnSection6 = new System.Windows.Forms.Button();
            this.btnSection5 = new System.Windows.Forms.Button();
            this.btnSection4 = new System.Windows.Forms.Button();
            this.btnSection3 = new System.Windows.Forms.Button();
            this.btnSection2 = new System.Windows.Forms.Button();
            this.btnSection1 = new System.Windows.Forms.Button();
            this.numerSaleRefNum = new System.Windows.Forms.NumericUpDown();
            this.lblRefNumber = new System.Windows.Forms.Label();
            this.txtHidden = new System.Windows.Forms.TextBox();
            this.chkPluBarcode = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numerRepeatCount)).BeginInit();
            this.pnlSale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerSaleRefNum)).BeginInit();
            this.SuspendLayout();
            // 
            // chkElektronicArchive
            // 
            this.chkElektronicArchive.AutoSize = true;
            this.chkElektronicArchive.Location = new System.Drawing.Point(227, 474);
            this.chkElektronicArchive.Name = "chkElektronicArchive";
            this.chkElektronicArchive.Size = new System.Drawing.Size(59, 17);
            this.chkElektronicArchive.TabIndex = 148;
            this.chkElektronicArchive.Text = "E-Arşiv";
            this.chkElektronicArchive.UseVisualStyleBackColor = true;
            this.chkElektronicArchive.Visible = false;
            this.chkElektronicArchive.CheckedChanged += new System.EventHandler(this.chkElektronicArchive_CheckedChanged);
            // 
            // chkElektronicInvoice
            // 
            this.chkElektronicInvoice.AutoSize = true;
            this.chkElektronicInvoice.Location = new System.Drawing.Point(155, 473);
            this.chkElektronicInvoice.Name = "chkElektronicInvoice";
            this.chkElektronicInvoice.Size = new System.Drawing.Size(66, 17);
            this.chkElektronicInvoice.TabIndex = 0;
            this.chkElektronicInvoice.Text = "E-Fatura";
            this.chkElektronicInvoice.UseVisualStyleBackColor = true;
            this.chkElektronicInvoice.Visible = false;
            this.chkElektronicInvoice.CheckedChanged += new System.EventHandler(this.chkElektronicInvoice_CheckedChanged);
            // 
            // cmbSaleType
            // 
            this.cmbSaleType.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.cmbSaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSaleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.cmbSaleType.ForeColor = System.Drawing.Color.Blue;
            this.cmbSaleType.FormattingEnabled = true;
            this.cmbSaleType.Items.AddRange(new object[] {
            "Normal",
            "Faturalı İşlem",
            "Hizmet Satışı",
            "Yemek Çeki",
            "Tax Free",
            "Avans Satışı"});
            this.cmbSaleType.SelectedItem = "Normal";
            this.cmbSaleType.Location = new System.Drawing.Point(17, 466);
            this.cmbSaleType.Name = "cmbSaleType";
            this.cmbSaleType.Size = new System.Drawing.Size(123, 24);
            this.cmbSaleType.TabIndex = 147;
            this.cmbSaleType.SelectedIndexChanged += new System.EventHandler(this.cmbSaleType_SelectedIndexChanged);
            // 
            // chkVoidOnPowerFail
            // 
            this.chkVoidOnPowerFail.AutoSize = true;
            this.chkVoidOnPowerFail.Location = new System.Drawing.Point(473, 536);
            this.chkVoidOnPowerFail.Name = "chkVoidOnPowerFail";
            this.chkVoidOnPowerFail.Size = new System.Drawing.Size(92, 17);
            this.chkVoidOnPowerFail.TabIndex = 143;
            this.chkVoidOnPowerFail.Text = "Kesintide İptal";
            this.chkVoidOnPowerFail.UseVisualStyleBackColor = true;
            // 
            // chkVoidOnPayFail
            // 
            this.chkVoidOnPayFail.AutoSize = true;
            this.chkVoidOnPayFail.Location = new System.Drawing.Point(384, 559);
            this.chkVoidOnPayFail.Name = "chkVoidOnPayFail";
            this.chkVoidOnPayFail.Size = new System.Drawing.Size(83, 17);
            this.chkVoidOnPayFail.TabIndex = 142;
            this.chkVoidOnPayFail.Text = "Ödeme İptal";
            this.chkVoidOnPayFail.UseVisualStyleBackColor = true;
            // 
            // lblRepeatCount
            // 
            this.lblRepeatCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblRepeatCount.Location = new System.Drawing.Point(381, 507);
            this.lblRepeatCount.Name = "lblRepeatCount";
            this.lblRepeatCount.Size = new System.Drawing.Size(86, 21);
            this.lblRepeatCount.TabIndex = 54;
            this.lblRepeatCount.Text = "Tekrar Sayısı";
            this.lblRepeatCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerRepeatCount
            // 
            this.numerRepeatCount.Location = new System.Drawing.Point(469, 508);
            this.numerRepeatCount.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numerRepeatCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerRepeatCount.Name = "numerRepeatCount";
            this.numerRepeatCount.Size = new System.Drawing.Size(78, 20);
            this.numerRepeatCount.TabIndex = 31;
            this.numerRepeatCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerRepeatCount.ValueChanged += new System.EventHandler(this.numerRepeatCount_ValueChanged);
            // 
            // chkCashierActive
            // 
            this.chkCashierActive.AutoSize = true;
            this.chkCashierActive.Checked = true;
            this.chkCashierActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCashierActive.Location = new System.Drawing.Point(383, 536);
            this.chkCashierActive.Name = "chkCashierActive";
            this.chkCashierActive.Size = new System.Drawing.Size(84, 17);
            this.chkCashierActive.TabIndex = 11;
            this.chkCashierActive.Text = "Kasiyer Aktif";
            this.chkCashierActive.UseVisualStyleBackColor = true;
            // 
            // chkUndefinedSale
            // 
            this.chkUndefinedSale.AutoSize = true;
            this.chkUndefinedSale.Location = new System.Drawing.Point(670, 531);
            this.chkUndefinedSale.Name = "chkUndefinedSale";
            this.chkUndefinedSale.Size = new System.Drawing.Size(93, 17);
            this.chkUndefinedSale.TabIndex = 32;
            this.chkUndefinedSale.Text = "Tanımsız Ürün";
            this.chkUndefinedSale.UseVisualStyleBackColor = true;
            // 
            // btnEnter
            // 
            this.btnEnter.BackColor = System.Drawing.Color.Green;
            this.btnEnter.Location = new System.Drawing.Point(582, 458);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(64, 39);
            this.btnEnter.TabIndex = 140;
            this.btnEnter.Text = "BARKOD GİRİŞ";
            this.btnEnter.UseVisualStyleBackColor = false;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // lblInformation
            // 
            this.lblInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInformation.Font = new System.Drawing.Font("Consolas", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lblInformation.Location = new System.Drawing.Point(661, 6);
            this.lblInformation.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(304, 38);
            this.lblInformation.TabIndex = 3;
            // 
            // btnClearInput
            // 
            this.btnClearInput.BackColor = System.Drawing.Color.Orange;
            this.btnClearInput.Location = new System.Drawing.Point(521, 458);
            this.btnClearInput.Name = "btnClearInput";
            this.btnClearInput.Size = new System.Drawing.Size(61, 39);
            this.btnClearInput.TabIndex = 139;
            this.btnClearInput.Text = "TEMİZLE";
            this.btnClearInput.UseVisualStyleBackColor = false;
            this.btnClearInput.Click += new System.EventHandler(this.btnClearInput_Click);
            // 
            // btnClearBasket
            // 
            this.btnClearBasket.Location = new System.Drawing.Point(668, 553);
            this.btnClearBasket.Name = "btnClearBasket";
            this.btnClearBasket.Size = new System.Drawing.Size(98, 23);
            this.btnClearBasket.TabIndex = 8;
            this.btnClearBasket.Text = "Sepeti Boşalt";
            this.btnClearBasket.UseVisualStyleBackColor = true;
            this.btnClearBasket.Click += new System.EventHandler(this.btnClearBasket_Click);
            // 
            // txtInput
            // 
            this.txtInput.BackColor = System.Drawing.Color.RosyBrown;
            this.txtInput.Enabled = false;
            this.txtInput.Font = new System.Drawing.Font("Lucida Console", 24F);
            this.txtInput.Location = new System.Drawing.Point(342, 458);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(179, 39);
            this.txtInput.TabIndex = 1;
            this.txtInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkGetResult
            // 
            this.chkGetResult.AutoSize = true;
            this.chkGetResult.Location = new System.Drawing.Point(772, 531);
            this.chkGetResult.Name = "chkGetResult";
            this.chkGetResult.Size = new System.Drawing.Size(93, 17);
            this.chkGetResult.TabIndex = 33;
            this.chkGetResult.Text = "Sonucu Bekle";
            this.chkGetResult.UseVisualStyleBackColor = true;
            // 
            // pnlSaleOptions
            // 
            this.pnlSaleOptions.Location = new System.Drawing.Point(13, 494);
            this.pnlSaleOptions.Name = "pnlSaleOptions";
            this.pnlSaleOptions.Size = new System.Drawing.Size(310, 88);
            this.pnlSaleOptions.TabIndex = 18;
            this.pnlSaleOptions.Visible = false;
            // 
            // btnSubmitSale
            // 
            this.btnSubmitSale.Location = new System.Drawing.Point(772, 553);
            this.btnSubmitSale.Name = "btnSubmitSale";
            this.btnSubmitSale.Size = new System.Drawing.Size(98, 23);
            this.btnSubmitSale.TabIndex = 9;
            this.btnSubmitSale.Text = "Satış Gönder";
            this.btnSubmitSale.UseVisualStyleBackColor = true;
            this.btnSubmitSale.Click += new System.EventHandler(this.btnSubmitSale_Click);
            // 
            // btnGetSaleResult
            // 
            this.btnGetSaleResult.Location = new System.Drawing.Point(873, 553);
            this.btnGetSaleResult.Name = "btnGetSaleResult";
            this.btnGetSaleResult.Size = new System.Drawing.Size(92, 23);
            this.btnGetSaleResult.TabIndex = 10;
            this.btnGetSaleResult.Text = "Sonuç Al";
            this.btnGetSaleResult.UseVisualStyleBackColor = true;
            this.btnGetSaleResult.Click += new System.EventHandler(this.btnGetSaleResult_Click);
            // 
            // listViewDetail
            // 
            this.listViewDetail.BackColor = System.Drawing.Color.Moccasin;
            this.listViewDetail.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.listViewDetail.Location = new System.Drawing.Point(661, 49);
            this.listViewDetail.Name = "listViewDetail";
            this.listViewDetail.Size = new System.Drawing.Size(307, 454);
            this.listViewDetail.TabIndex = 2;
            this.listViewDetail.UseCompatibleStateImageBehavior = false;
            // 
            // pnlSale
            // 
            this.pnlSale.BackColor = System.Drawing.Color.RosyBrown;
            this.pnlSale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSale.Controls.Add(this.btnDescription);
            this.pnlSale.Controls.Add(this.btnSurcharge);
            this.pnlSale.Controls.Add(this.btnDiscount);
            this.pnlSale.Controls.Add(this.btnSubTotal);
            this.pnlSale.Controls.Add(this.pnlProducts);
            this.pnlSale.Controls.Add(this.btnDecimal);
            this.pnlSale.Controls.Add(this.btnNum9);
            this.pnlSale.Controls.Add(this.btnNum6);
            this.pnlSale.Controls.Add(this.btnNum3);
            this.pnlSale.Controls.Add(this.btnNum0);
            this.pnlSale.Controls.Add(this.btnNum8);
            this.pnlSale.Controls.Add(this.btnNum5);
            this.pnlSale.Controls.Add(this.btnNum2);
            this.pnlSale.Controls.Add(this.btnQuantity);
            this.pnlSale.Controls.Add(this.btnNum7);
            this.pnlSale.Controls.Add(this.btnNum4);
            this.pnlSale.Controls.Add(this.btnNum1);
            this.pnlSale.Controls.Add(this.btnCash);
            this.pnlSale.Controls.Add(this.btnOtherPay);
            this.pnlSale.Controls.Add(this.btnExchange);
            this.pnlSale.Controls.Add(this.btnCredit);
            this.pnlSale.Controls.Add(this.btnSection8);
            this.pnlSale.Controls.Add(this.btnSection7);
            this.pnlSale.Controls.Add(this.btnSection6);
            this.pnlSale.Controls.Add(this.btnSection5);
            this.pnlSale.Controls.Add(this.btnSection4);
            this.pnlSale.Controls.Add(this.btnSection3);
            this.pnlSale.Controls.Add(this.btnSection2);
            this.pnlSale.Controls.Add(this.btnSection1);
            this.pnlSale.Location = new System.Drawing.Point(13, 3);
            this.pnlSale.Name = "pnlSale";
            this.pnlSale.Size = new System.Drawing.Size(646, 451);
            this.pnlSale.TabIndex = 15;
            // 
            // btnDescription
            // 
            this.btnDescription.BackColor = System.Drawing.Color.Orange;
            this.btnDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.btnDescription.Location = new System.Drawing.Point(546, 207);
            this.btnDescription.Name = "btnDescription";
            this.btnDescription.Size = new System.Drawing.Size(90, 60);
            this.btnDescription.TabIndex = 135;
            this.btnDescription.Text = "FİŞ MESAJI";
            this.btnDescription.UseVisualStyleBackColor = false;
            this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
            // 
            // btnSurcharge
            // 
            this.btnSurcharge.BackColor = System.Drawing.Color.Orange;
            this.btnSurcharge.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.btnSurcharge.Location = new System.Drawing.Point(546, 325);
            this.btnSurcharge.Name = "btnSurcharge";
            this.btnSurcharge.Size = new System.Drawing.Size(90, 60);
            this.btnSurcharge.TabIndex = 137;
            this.btnSurcharge.Text = "ARTTIRIM +%";
            this.btnSurcharge.UseVisualStyleBackColor = false;
            this.btnSurcharge.Click += new System.EventHandler(this.btnSurcharge_Click);
            // 
            // btnDiscount
            // 
            this.btnDiscount.BackColor = System.Drawing.Color.Orange;
            this.btnDiscount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.btnDiscount.Location = new System.Drawing.Point(546, 266);
            this.btnDiscount.Name = "btnDiscount";
            this.btnDiscount.Size = new System.Drawing.Size(90, 60);
            this.btnDiscount.TabIndex = 136;
            this.btnDiscount.Text = "İNDİRİM -%";
            this.btnDiscount.UseVisualStyleBackColor = false;
            this.btnDiscount.Click += new System.EventHandler(this.btnDiscount_Click);
            // 
            // btnSubTotal
            // 
            this.btnSubTotal.BackColor = System.Drawing.Color.Orange;
            this.btnSubTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.btnSubTotal.Location = new System.Drawing.Point(546, 385);
            this.btnSubTotal.Name = "btnSubTotal";
            this.btnSubTotal.Size = new System.Drawing.Size(90, 60);
            this.btnSubTotal.TabIndex = 138;
            this.btnSubTotal.Text = "ARA TOPLAM";
            this.btnSubTotal.UseVisualStyleBackColor = false;
            this.btnSubTotal.Click += new System.EventHandler(this.btnSubTotal_Click);
            // 
            // pnlProducts
            // 
            this.pnlProducts.AutoScroll = true;
            this.pnlProducts.Location = new System.Drawing.Point(3, 2);
            this.pnlProducts.Name = "pnlProducts";
            this.pnlProducts.Size = new System.Drawing.Size(638, 199);
            this.pnlProducts.TabIndex = 42;
            // 
            // btnDecimal
            // 
            this.btnDecimal.BackColor = System.Drawing.Color.Orange;
            this.btnDecimal.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btnDecimal.Location = new System.Drawing.Point(364, 384);
            this.btnDecimal.Name = "btnDecimal";
            this.btnDecimal.Size = new System.Drawing.Size(90, 60);
            this.btnDecimal.TabIndex = 122;
            this.btnDecimal.Text = ".,";
            this.btnDecimal.UseVisualStyleBackColor = false;
            this.btnDecimal.Click += new System.EventHandler(this.btnDecimal_Click);
            // 
            // btnNum9
            // 
            this.btnNum9.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum9.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum9.Location = new System.Drawing.Point(364, 324);
            this.btnNum9.Name = "btnNum9";
            this.btnNum9.Size = new System.Drawing.Size(90, 60);
            this.btnNum9.TabIndex = 119;
            this.btnNum9.Text = "9";
            this.btnNum9.UseVisualStyleBackColor = false;
            // 
            // btnNum6
            // 
            this.btnNum6.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum6.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum6.Location = new System.Drawing.Point(364, 265);
            this.btnNum6.Name = "btnNum6";
            this.btnNum6.Size = new System.Drawing.Size(90, 60);
            this.btnNum6.TabIndex = 116;
            this.btnNum6.Text = "6";
            this.btnNum6.UseVisualStyleBackColor = false;
            // 
            // btnNum3
            // 
            this.btnNum3.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum3.Location = new System.Drawing.Point(364, 205);
            this.btnNum3.Name = "btnNum3";
            this.btnNum3.Size = new System.Drawing.Size(90, 60);
            this.btnNum3.TabIndex = 113;
            this.btnNum3.Text = "3";
            this.btnNum3.UseVisualStyleBackColor = false;
            // 
            // btnNum0
            // 
            this.btnNum0.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum0.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum0.Location = new System.Drawing.Point(273, 384);
            this.btnNum0.Name = "btnNum0";
            this.btnNum0.Size = new System.Drawing.Size(90, 60);
            this.btnNum0.TabIndex = 120;
            this.btnNum0.Text = "0";
            this.btnNum0.UseVisualStyleBackColor = false;
            // 
            // btnNum8
            // 
            this.btnNum8.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum8.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum8.Location = new System.Drawing.Point(273, 324);
            this.btnNum8.Name = "btnNum8";
            this.btnNum8.Size = new System.Drawing.Size(90, 60);
            this.btnNum8.TabIndex = 118;
            this.btnNum8.Text = "8";
            this.btnNum8.UseVisualStyleBackColor = false;
            // 
            // btnNum5
            // 
            this.btnNum5.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum5.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum5.Location = new System.Drawing.Point(273, 265);
            this.btnNum5.Name = "btnNum5";
            this.btnNum5.Size = new System.Drawing.Size(90, 60);
            this.btnNum5.TabIndex = 115;
            this.btnNum5.Text = "5";
            this.btnNum5.UseVisualStyleBackColor = false;
            // 
            // btnNum2
            // 
            this.btnNum2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum2.Location = new System.Drawing.Point(273, 205);
            this.btnNum2.Name = "btnNum2";
            this.btnNum2.Size = new System.Drawing.Size(90, 60);
            this.btnNum2.TabIndex = 112;
            this.btnNum2.Text = "2";
            this.btnNum2.UseVisualStyleBackColor = false;
            // 
            // btnQuantity
            // 
            this.btnQuantity.BackColor = System.Drawing.Color.Orange;
            this.btnQuantity.Location = new System.Drawing.Point(182, 384);
            this.btnQuantity.Name = "btnQuantity";
            this.btnQuantity.Size = new System.Drawing.Size(90, 60);
            this.btnQuantity.TabIndex = 121;
            this.btnQuantity.Text = "MİKTAR";
            this.btnQuantity.UseVisualStyleBackColor = false;
            this.btnQuantity.Click += new System.EventHandler(this.btnQuantity_Click);
            // 
            // btnNum7
            // 
            this.btnNum7.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum7.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum7.Location = new System.Drawing.Point(182, 324);
            this.btnNum7.Name = "btnNum7";
            this.btnNum7.Size = new System.Drawing.Size(90, 60);
            this.btnNum7.TabIndex = 117;
            this.btnNum7.Text = "7";
            this.btnNum7.UseVisualStyleBackColor = false;
            // 
            // btnNum4
            // 
            this.btnNum4.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum4.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum4.Location = new System.Drawing.Point(182, 265);
            this.btnNum4.Name = "btnNum4";
            this.btnNum4.Size = new System.Drawing.Size(90, 60);
            this.btnNum4.TabIndex = 114;
            this.btnNum4.Text = "4";
            this.btnNum4.UseVisualStyleBackColor = false;
            // 
            // btnNum1
            // 
            this.btnNum1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnNum1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Bold);
            this.btnNum1.Location = new System.Drawing.Point(182, 204);
            this.btnNum1.Name = "btnNum1";
            this.btnNum1.Size = new System.Drawing.Size(90, 60);
            this.btnNum1.TabIndex = 111;
            this.btnNum1.Text = "1";
            this.btnNum1.UseVisualStyleBackColor = false;
            // 
            // btnCash
            // 
            this.btnCash.BackColor = System.Drawing.Color.OliveDrab;
            this.btnCash.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.btnCash.Location = new System.Drawing.Point(455, 384);
            this.btnCash.Name = "btnCash";
            this.btnCash.Size = new System.Drawing.Size(90, 60);
            this.btnCash.TabIndex = 134;
            this.btnCash.Text = "NAKİT";
            this.btnCash.UseVisualStyleBackColor = false;
            this.btnCash.Click += new System.EventHandler(this.btnCash_Click);
            // 
            // btnOtherPay
            // 
            this.btnOtherPay.BackColor = System.Drawing.Color.DarkKhaki;
            this.btnOtherPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btnOtherPay.Location = new System.Drawing.Point(455, 324);
            this.btnOtherPay.Name = "btnOtherPay";
            this.btnOtherPay.Size = new System.Drawing.Size(90, 60);
            this.btnOtherPay.TabIndex = 133;
            this.btnOtherPay.Text = "DİĞER ÖDEME";
            this.btnOtherPay.UseVisualStyleBackColor = false;
            this.btnOtherPay.Click += new System.EventHandler(this.btnOtherPay_Click);
            // 
            // btnExchange
            // 
            this.btnExchange.BackColor = System.Drawing.Color.DarkKhaki;
            this.btnExchange.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.btnExchange.Location = new System.Drawing.Point(455, 265);
            this.btnExchange.Name = "btnExchange";
            this.btnExchange.Size = new System.Drawing.Size(90, 60);
            this.btnExchange.TabIndex = 132;
            this.btnExchange.Text = "DÖVİZ";
            this.btnExchange.UseVisualStyleBackColor = false;
            this.btnExchange.Click += new System.EventHandler(this.btnExchange_Click);
            // 
            // btnCredit
            // 
            this.btnCredit.BackColor = System.Drawing.Color.DarkKhaki;
            this.btnCredit.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.btnCredit.Location = new System.Drawing.Point(455, 206);
            this.btnCredit.Name = "btnCredit";
            this.btnCredit.Size = new System.Drawing.Size(90, 60);
            this.btnCredit.TabIndex = 131;
            this.btnCredit.Text = "KREDİ";
            this.btnCredit.UseVisualStyleBackColor = false;
            this.btnCredit.Click += new System.EventHandler(this.btnCredit_Click);
            // 
            // btnSection8
            // 
            this.btnSection8.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection8.Location = new System.Drawing.Point(92, 384);
            this.btnSection8.Name = "btnSection8";
            this.btnSection8.Size = new System.Drawing.Size(90, 60);
            this.btnSection8.TabIndex = 108;
            this.btnSection8.Text = "KISIM 8";
            this.btnSection8.UseVisualStyleBackColor = false;
            // 
            // btnSection7
            // 
            this.btnSection7.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection7.Location = new System.Drawing.Point(92, 323);
            this.btnSection7.Name = "btnSection7";
            this.btnSection7.Size = new System.Drawing.Size(90, 60);
            this.btnSection7.TabIndex = 107;
            this.btnSection7.Text = "KISIM 7";
            this.btnSection7.UseVisualStyleBackColor = false;
            // 
            // btnSection6
            // 
            this.btnSection6.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection6.Location = new System.Drawing.Point(92, 264);
            this.btnSection6.Name = "btnSection6";
            this.btnSection6.Size = new System.Drawing.Size(90, 60);
            this.btnSection6.TabIndex = 106;
            this.btnSection6.Text = "KISIM 6";
            this.btnSection6.UseVisualStyleBackColor = false;
            // 
            // btnSection5
            // 
            this.btnSection5.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection5.Location = new System.Drawing.Point(92, 204);
            this.btnSection5.Name = "btnSection5";
            this.btnSection5.Size = new System.Drawing.Size(90, 60);
            this.btnSection5.TabIndex = 105;
            this.btnSection5.Text = "KISIM 5";
            this.btnSection5.UseVisualStyleBackColor = false;
            // 
            // btnSection4
            // 
            this.btnSection4.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection4.Location = new System.Drawing.Point(3, 383);
            this.btnSection4.Name = "btnSection4";
            this.btnSection4.Size = new System.Drawing.Size(90, 60);
            this.btnSection4.TabIndex = 104;
            this.btnSection4.Text = "KISIM 4";
            this.btnSection4.UseVisualStyleBackColor = false;
            // 
            // btnSection3
            // 
            this.btnSection3.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection3.Location = new System.Drawing.Point(3, 323);
            this.btnSection3.Name = "btnSection3";
            this.btnSection3.Size = new System.Drawing.Size(90, 60);
            this.btnSection3.TabIndex = 103;
            this.btnSection3.Text = "KISIM 3";
            this.btnSection3.UseVisualStyleBackColor = false;
            // 
            // btnSection2
            // 
            this.btnSection2.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection2.Location = new System.Drawing.Point(3, 264);
            this.btnSection2.Name = "btnSection2";
            this.btnSection2.Size = new System.Drawing.Size(90, 60);
            this.btnSection2.TabIndex = 102;
            this.btnSection2.Text = "KISIM 2";
            this.btnSection2.UseVisualStyleBackColor = false;
            // 
            // btnSection1
            // 
            this.btnSection1.BackColor = System.Drawing.Color.LightSalmon;
            this.btnSection1.Location = new System.Drawing.Point(3, 204);
            this.btnSection1.Name = "btnSection1";
            this.btnSection1.Size = new System.Drawing.Size(90, 60);
            this.btnSection1.TabIndex = 101;
            this.btnSection1.Text = "KISIM 1";
            this.btnSection1.UseVisualStyleBackColor = false;
            // 
            // numerSaleRefNum
            // 
            this.numerSaleRefNum.Location = new System.Drawing.Point(770, 506);
            this.numerSaleRefNum.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numerSaleRefNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerSaleRefNum.Name = "numerSaleRefNum";
            this.numerSaleRefNum.Size = new System.Drawing.Size(120, 20);
            this.numerSaleRefNum.TabIndex = 5;
            this.numerSaleRefNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerSaleRefNum.ValueChanged += new System.EventHandler(this.numerSaleRefNum_ValueChanged);
            // 
            // lblRefNumber
            // 
            this.lblRefNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblRefNumber.Location = new System.Drawing.Point(670, 505);
            this.lblRefNumber.Name = "lblRefNumber";
            this.lblRefNumber.Size = new System.Drawing.Size(86, 21);
            this.lblRefNumber.TabIndex = 4;
            this.lblRefNumber.Text = "Satış Ref. No:";
            this.lblRefNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtHidden
            // 
            this.txtHidden.Location = new System.Drawing.Point(389, 468);
            this.txtHidden.Name = "txtHidden";
            this.txtHidden.Size = new System.Drawing.Size(100, 20);
            this.txtHidden.TabIndex = 144;
            this.txtHidden.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHidden_KeyDown);
            // 
            // chkPluBarcode
            // 
            this.chkPluBarcode.AutoSize = true;
            this.chkPluBarcode.Location = new System.Drawing.Point(473, 559);
            this.chkPluBarcode.Name = "chkPluBarcode";
            this.chkPluBarcode.Size = new System.Drawing.Size(98, 17);
            this.chkPluBarcode.TabIndex = 149;
            this.chkPluBarcode.Text = "Barkodu Yazdır";
            this.chkPluBarcode.UseVisualStyleBackColor = true;
            // 
            // DetCntrlSales
            // 
            this.Controls.Add(this.chkPluBarcode);
            this.Controls.Add(this.chkElektronicArchive);
            this.Controls.Add(this.chkElektronicInvoice);
            this.Controls.Add(this.cmbSaleType);
            this.Controls.Add(this.chkVoidOnPowerFail);
            this.Controls.Add(this.chkVoidOnPayFail);
            this.Controls.Add(this.lblRepeatCount);
            this.Controls.Add(this.numerRepeatCount);
            this.Controls.Add(this.chkCashierActive);
            this.Controls.Add(this.chkUndefinedSale);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.btnClearInput);
            this.Controls.Add(this.btnClearBasket);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.chkGetResult);
            this.Controls.Add(this.pnlSaleOptions);
            this.Controls.Add(this.btnSubmitSale);
            this.Controls.Add(this.btnGetSaleResult);
            this.Controls.Add(this.listViewDetail);
            this.Controls.Add(this.pnlSale);
            this.Controls.Add(this.numerSaleRefNum);
            this.Controls.Add(this.lblRefNumber);
            this.Controls.Add(this.txtHidden);
            this.Name = "DetCntrlSales";
            ((System.ComponentModel.ISupportInitialize)(this.numerRepeatCount)).EndInit();
            this.pnlSale.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numerSaleRefNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Each key is handled once and the sink is emptied. The visible number lives in txtInput.
        /// </summary>
        private void txtHidden_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyValue is passed along with KeyCode because OnKeyEvent recognises the OEM comma
            // and period keys by value.
            OnKeyEvent(e.KeyCode, e.KeyValue);
            txtHidden.Text = "";
        }
        private void btnSubmitSale_Click(object sender, EventArgs e)
        {
            bool isClearBasket = false;
            submitSale(isClearBasket);
        }
        /// <summary>
        /// Builds SaleData from the list view groups and sends it. With isClearBasket set, the same
        /// data goes out with CancelRcpt active, which is how "Sepeti Boşalt" is sent. A pairing
        /// must already exist.
        /// </summary>
        private void submitSale(bool isClearBasket)
        {
            // GetLastPairInfo supplies the FiscalId put into SaleDetails. With no pairing the
            // method returns before anything is built or sent, and basketStatus is left as it was.
            PairData pData = CoreApi.GetInstance().GetLastPairInfo();
            if (pData == null)
            {
                InputConfirm.ShowMessage("Eşleşme hatası", "Önce eşleştirme yapmalısınız");
                return;
            }
           
            SaleData sData = new SaleData();
            // The header version fields are copied from settings on every submit.
            // btnGetSaleResult_Click fills a HeadBlock the same way.
            sData.HeadItems.ProductVersion = Settings.SetApi.Instance().GetProductVersion();
            sData.HeadItems.SectionVersion = Settings.SetApi.Instance().GetSectionVersion();
            sData.HeadItems.VatGrpVersion = Settings.SetApi.Instance().GetVatGroupVersion();
            sData.CashierStatus = chkCashierActive.Checked ? ActivePassive.Active : ActivePassive.Passive;
            sData.VoidOnPayFail = chkVoidOnPayFail.Checked ? ActivePassive.Active : ActivePassive.Passive;
            sData.VoidOnPowerFail = chkVoidOnPowerFail.Checked ? ActivePassive.Active : ActivePassive.Passive;
            if (isClearBasket)
            {
                sData.CancelRcpt = ActivePassive.Active;
            }
            else
            {
                sData.CancelRcpt = ActivePassive.Passive;
            }
            sData.PluBarcode = chkPluBarcode.Checked ? ActivePassive.Active : ActivePassive.Passive;
            VendorInfo vInfo = VendorInfo.Instance();
            sData.HeadItems.RegisterNumber = vInfo.CashierCode;
            // If these codes are not numeric text, Convert.ToInt32 throws and this method has no
            // catch around it, so the submit stops before anything is sent.
            sData.HeadItems.MerchantCode = Convert.ToInt32(vInfo.MerchantCode);
            sData.HeadItems.TerminalCode = Convert.ToInt32(vInfo.TerminalCode);
            // The reference number selects the sale on the device. "Sonuç Al" later queries by the
            // same number.
            sData.RefNumber = (int)numerSaleRefNum.Value;
            List<string> lstMsg = GetMessages();
            // Custom messages are numbered from 1 in the order their lines appear in the message
            // group.
            for (int i = 0; i < lstMsg.Count; ++i)
            {
                sData.PutCustomMessage(i + 1, lstMsg[i]);
            }
            SaleDetails sd = new SaleDetails();
            // The fiscal id comes from the last pairing, so a new pairing changes it for the next
            // submit.
            sd.FiscalId = pData.FiscalId;
            #region Advance Sale
            // An advance sale with an empty basket gets one section-1 "Avans" line for the panel
            // amount. Typed input overrides that amount. The line is added to the list view, so
            // the loop below picks it up.
            if (listViewDetail.Groups.Count.Equals(0) && cmbSaleType.SelectedItem.Equals(SaleType.saleTypeAdvance))
            {
                // Any exception in this block skips both the advance block and the Avans line
                // while the submit goes on. That includes the first options control not being an
                // OptPanelAdvanceSale.
                try
                {
                    OptPanelAdvanceSale pnl = (OptPanelAdvanceSale)pnlSaleOptions.Controls[0];

                    // The advance block is built here and again for each item in the loop below.
                    // It is present whenever the panel can be read, whether or not this branch
                    // ran.
                    sData.AdvanceSaleBlock = new AdvanceSaleDetails(pnl.CustomerName, pnl.CustomerSurname, pnl.Title, pnl.SSNNumber, pnl.Amount);

                    Settings.Section sInfo = new Settings.Section(1, 1, "Avans", pnl.Amount);
                    decimal price = sInfo.Price;
                    if (Decimal.TryParse(txtInput.Text, out userValue))
                    {
                        price = userValue;
                    }
                    if (itemQuantity == 0)
                    {
                        itemQuantity = 1;
                    }
                    TransactionItem trnsItem = new TransactionItem(sInfo.SectionId, itemQuantity, price);
                    // AddToBasket moves the empty basket from Free to InSale and resets
                    // itemQuantity, userValue and txtInput, as a normal section press would.
                    AddToBasket(trnsItem, sInfo.Name);
                    subtotalFlag = false;
                }
                catch
                {
                }
            }
            #endregion
            // Sale lines keep list order. Subtotal adjustments of the same kind add up in
            // SaleDetails.
            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                if (lvGroup.Tag is TransactionItem)
                {
                    TransactionItem item = (TransactionItem)lvGroup.Tag;
                    #region Advance Sale
                    // This runs once per item group and rebuilds the same block each time, so the
                    // build for the last item is the one sent.
                    if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeAdvance))
                    {
                        try
                        {
                            OptPanelAdvanceSale pnl = (OptPanelAdvanceSale)pnlSaleOptions.Controls[0];

                            sData.AdvanceSaleBlock = new AdvanceSaleDetails(pnl.CustomerName, pnl.CustomerSurname, pnl.Title, pnl.SSNNumber, pnl.Amount);
                        }
                        catch
                        {
                        }
                    }

                    #endregion
                    // An item's own adjustment travels inside the TransactionItem. It is not sent
                    // as a separate entry.
                    sd.TransactionItems.Add(item);
                }
                else if (lvGroup.Tag is Adjustment)
                {

                    Adjustment adj = (Adjustment)lvGroup.Tag;
                    if (adj.AdjType == AdjustmentType.DiscountByAmount)
                    {
                        // Both percent and amount subtotal adjustments reach here already
                        // converted: SubtotalDiscount stores the computed amount with type
                        // Discount, and SubtotalSurcharge stores it with type Surcharge.
                        sd.SubtotalDiscount += adj.AdjustmentValue;
                    }
                    else
                    {
                        sd.SubtotalSurcharge += adj.AdjustmentValue;
                    }
                }

            }
            // The exchange list is read once. All currency lines in this submit are converted at
            // the rates it holds.
            List<Settings.Exchange> exchanges = Settings.SetApi.Instance().GetAllExchanges();
            // Running total of currency payments converted to TL. It must start at zero before the
            // loop adds to it.
            sd.ExchangeTotalPayInTL = new ExchangePayment(0, 0);

            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                if (lvGroup.Tag is PayItem)
                {
                    PayItem pyItem = (PayItem)lvGroup.Tag;
                    decimal tmpAmount = 0;
                    switch (pyItem.PaymentType)
                    {
                        case PayItem.PayType.Cash:
                            // Cash Detail is a boxed decimal, so the cast unboxes it. Several cash
                            // lines add up into one CashPayment.
                            sd.CashPayment += (decimal)pyItem.Detail;
                            break;
                        case PayItem.PayType.Credit:
                            BankPayment bp = (BankPayment)pyItem.Detail;
                            sd.BankPayments.Add(bp);
                            // Each card line is kept as its own BankPayment, and CardTotalPayment
                            // collects their amounts.
                            sd.CardTotalPayment += bp.Amount;
                            break;
                        case PayItem.PayType.Exchange:
                            ExchangePayment ep = (ExchangePayment)pyItem.Detail;
                            // CurrencyId is 1-based, as btnExchange_Click stores exchangeId + 1,
                            // so it is shifted back to index the exchange list. Example: rate
                            // 30.50, amount 10.00, gives 305.00 TL.
                            decimal rate = exchanges[ep.CurrencyId - 1].Rate;
                            tmpAmount = rate * ep.Amount;
                            // Each currency line is rounded to two places before being added, so
                            // the TL total is the sum of rounded lines.
                            tmpAmount = Math.Round(tmpAmount, 2);
                            sd.ExchangeTotalPayInTL.Amount += tmpAmount;
                            sd.ExchangePayments.Add(ep);
                            break;
                        case PayItem.PayType.Other:
                            OtherPayment op = (OtherPayment)pyItem.Detail;
                            // Other payments keep their own entries and a running total, like card
                            // payments.
                            sd.AddOtherPayment(op);
                            sd.OtherPayTotal += op.Amount;
                            break;
                        // No handler in this control creates FoodCheck or EWallet items, so in the
                        // shown code only unknown types reach this case, and they add nothing.
                        default:
                            break;
                    }

                }
            }
            // The bank payment list is padded with zero entries up to 5. If there are already 5 or
            // more, nothing is added.
            int bnkCount = sd.BankPayments.Count;
            for (int i = bnkCount; i < 5; ++i)
            {
                BankPayment bp = new BankPayment(0, 0, 0, 0, 0, 0);
                sd.BankPayments.Add(bp);
            }
            #region Sale Typed Invoice And Packages
            // At most one sale-type block is filled, chosen by the same SelectedItem comparisons
            // as cmbSaleType_SelectedIndexChanged. Normal and advance sales fill none here.
            if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeInvoice))
            {
                try
                {
                    OptPanelInvoice pnl = (OptPanelInvoice)pnlSaleOptions.Controls[0];
                    // Serial and sequence are read from the invoice panel. An exception here
                    // leaves InvoiceBlock unset, and the sale is still sent.
                    string serialNo = pnl.InvoiceSerial; string seqNo = pnl.InvoiceSeqNumber;
                    // For e-invoice or e-archive, the serial field carries a marker character in
                    // place of the typed serial. The sequence number still comes from the panel.
                    if (chkElektronicInvoice.Checked) { serialNo = "$"; }
                    else if (chkElektronicArchive.Checked) { serialNo = "€"; }

                    // Example: with E-Fatura ticked, serial "$" and the typed sequence number are
                    // sent together with the panel's SSN.
                    sData.InvoiceBlock = new InvoiceDetails(pnl.SSNNumber, serialNo, seqNo);
                }
                catch
                {
                }
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeService))
            {

                try
                {
                    OptPanelServiceSale pnl = (OptPanelServiceSale)pnlSaleOptions.Controls[0];
                    // The transferring amount sent here is the same figure GetServiceTotal adds to
                    // the cash balance.
                    sData.ServiceBlock = new ServiceDetails(pnl.TransferringAmount, pnl.SerialNumber, pnl.FirmName);
                }
                catch
                {
                }
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeDinner))
            {

                try
                {
                    // A meal-voucher sale reuses the invoice block, with a marker serial and empty
                    // sequence and id.
                    string serialNo = "#";
                    string seqNo = "";
                    string ssn = "";

                    // The meal-voucher block needs no options panel, which matches
                    // cmbSaleType_SelectedIndexChanged adding none for this type.
                    sData.InvoiceBlock = new InvoiceDetails(ssn, serialNo, seqNo);
                }
                catch
                {
                }
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeTaxFree))
            {
                try
                {
                    OptPanelTaxFree pnl = (OptPanelTaxFree)pnlSaleOptions.Controls[0];
                    sData.TaxFreeBlock = new TaxFreeDetails(pnl.PassengerName, pnl.PassengerAddress, pnl.PassengerCountry, pnl.PasswordNo, pnl.PassengerSurname);
                }
                catch
                {
                }
            }
            #endregion

            // SaleDetails is attached last, after all items, adjustments and payments have been
            // added to it.
            sData.SaleBlock = sd;
            ResultDetails rsltDetail = null;
            // Repeat mode sends the same basket again, once per second, raising the reference
            // number by 1 each time. It always waits for the result and stops at the first failure
            // or missing reply.
            if (numerRepeatCount.Value > 1)
            {
                // The cast is exact because the control's range is 1 to 10000 in whole steps.
                for (int i = 0; i < (int)numerRepeatCount.Value; ++i)
                {
                    rsltDetail = CoreApi.GetInstance().TrySale(sData, true);
                    if (rsltDetail == null || rsltDetail.ResponseError != FcrError.None)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                    // Only sData's number rises. numerSaleRefNum keeps its value, so starting at 5
                    // with a count of 3 sends 5, 6 and 7 while the control still shows 5.
                    sData.RefNumber = sData.RefNumber +1;
                }
            }
            else
            {
                // In single mode chkGetResult decides whether TrySale waits for the result, and
                // that choice matters again below.
                rsltDetail = CoreApi.GetInstance().TrySale(sData, chkGetResult.Checked);
            }
            // Repeat mode can leave rsltDetail null after its break; then nothing is shown.
            if (rsltDetail != null && rsltDetail.ResponseError == FcrError.None)
            {
                // Columns are cleared too, so the next item press, which finds basketStatus Free,
                // recreates the header column.
                listViewDetail.Groups.Clear();
                listViewDetail.Items.Clear();
                listViewDetail.Columns.Clear();
                if (chkGetResult.Checked)
                {
                    // ShowResult fills the list with the returned receipt fields. Without waiting,
                    // only a success text appears.
                    ShowResult(rsltDetail);
                }
                else
                {
                    lblInformation.Text = "İŞLEM BAŞARILI";
                }
            }
            else if (rsltDetail != null)
            {
                FcrError err = rsltDetail.ResponseError;
                // Error codes other than a used reference number leave lblInformation unchanged,
                // with the basket lines still in view.
                if (err == FcrError.ReferenceNumberUsedBefore)
                {
                    // The device reports this reference number as already used and returns the
                    // last one it recorded. Showing it lets the cashier pick a fresh number.
                    lblInformation.Text = "SON REF. NO: " + rsltDetail.SaleRefNr;
                }
            }
            // Reset happens on success and on failure. After a failure the list view still shows
            // the basket, and the next item press will clear it.
            basketStatus = BasketState.Free;
        }
        /// <summary>
        /// Builds a fixed sample basket and returns its expected total, using the same adjustment
        /// rules as GetSubtotal. The second item has a flat 0.50 discount: 2 × 3.50 = 7.00, then
        /// 6.50.
        /// </summary>
        private decimal AddSampleTransactions(List<TransactionItem> trnsItems)
        {

            // The arguments follow the order used in btnSection_Click: section, quantity, unit
            // price. Worked total: items sum to 108.75, minus the 0.50 discount, giving 108.25.
            trnsItems.Add(new TransactionItem(1, 1, 1.25M));
            trnsItems.Add(new TransactionItem(2, 2, 3.50M));
            trnsItems.Add(new TransactionItem(2, 2, 4.50M));
            trnsItems.Add(new TransactionItem(2, 2, 5.50M));
            trnsItems.Add(new TransactionItem(2, 2, 6.50M));
            trnsItems.Add(new TransactionItem(2, 2, 7.50M));
            trnsItems.Add(new TransactionItem(2, 1, 2.50M));
            trnsItems.Add(new TransactionItem(2, 2, 2.50M));
            trnsItems.Add(new TransactionItem(2, 3, 2.50M));
            trnsItems.Add(new TransactionItem(2, 4, 2.50M));
            trnsItems.Add(new TransactionItem(2, 5, 2.50M));
            trnsItems.Add(new TransactionItem(2, 6, 2.50M));

            // Index 1 is the second item. DiscountByAmount means 0.50 is subtracted as it is, with
            // no percent conversion.
            trnsItems[1].ItemAdjustment = new Adjustment(AdjustmentType.DiscountByAmount, 0.50M);
            decimal totalAmount = 0;
            for (int i = 0; i < trnsItems.Count; ++i)
            {
                // Each line is rounded to two places before being added, as in GetSubtotal.
                decimal itemAmount = Math.Round(trnsItems[i].Quantity * trnsItems[i].UnitPrice, 2);
                totalAmount += itemAmount;
                if (trnsItems[i].ItemAdjustment != null)
                {
                    decimal adamount = trnsItems[i].ItemAdjustment.AdjustmentValue;
                    if (trnsItems[i].ItemAdjustment.AdjType == AdjustmentType.DiscountByPercent ||
                        trnsItems[i].ItemAdjustment.AdjType == AdjustmentType.SurchargeByPercent)
                    {
                        // For a percent type the stored value is the rate, so 10 on a 7.00 line
                        // would give 0.70.
                        adamount = Math.Round(itemAmount * (trnsItems[i].ItemAdjustment.AdjustmentValue / 100), 2);
                    }
                    if (trnsItems[i].ItemAdjustment.AdjType == AdjustmentType.DiscountByPercent ||
                        trnsItems[i].ItemAdjustment.AdjType == AdjustmentType.DiscountByAmount)
                    {
                        totalAmount -= adamount;
                    }
                    else
                    {
                        totalAmount += adamount;
                    }
                }
            }
            return totalAmount;

        }
        /// <summary>
        /// Asks the device for the result of the sale with the current reference number, using the
        /// same header fields as submitSale.
        /// </summary>
        private void btnGetSaleResult_Click(object sender, EventArgs e)
        {
            HeadBlock hBlock = new HeadBlock();
            hBlock.ProductVersion = Settings.SetApi.Instance().GetProductVersion();
            hBlock.SectionVersion = Settings.SetApi.Instance().GetSectionVersion();
            hBlock.VatGrpVersion = Settings.SetApi.Instance().GetVatGroupVersion();
            VendorInfo vInfo = VendorInfo.Instance();
            hBlock.RegisterNumber = vInfo.CashierCode;
            hBlock.MerchantCode = Convert.ToInt32(vInfo.MerchantCode);
            hBlock.TerminalCode = Convert.ToInt32(vInfo.TerminalCode);
            // The reference number alone picks the sale queried. The basket is not read or changed
            // before the reply.
            ResultDetails rsltDetail = CoreApi.GetInstance().TrySaleResult(hBlock, (int)numerSaleRefNum.Value);

            // A null or failed reply makes ShowResult return at once, so the current view stays.
            ShowResult(rsltDetail);
        }

        /// <summary>
        /// Replaces the basket view with the receipt result. It does nothing unless the reply
        /// passed.
        /// </summary>
        private void ShowResult(ResultDetails resultDetails)
        {
            if (resultDetails == null || resultDetails.ResponseError != FcrError.None)
            {
                return;
            }
            listViewDetail.Items.Clear();
            listViewDetail.Columns.Clear();
            listViewDetail.Groups.Clear();
            listViewDetail.Columns.Add("Sonuç");
            listViewDetail.View = View.Details;
            // ReceiptDate is formatted twice, first as the date and then as hours and minutes.
            AddToResult(string.Format("TARİH       : {0:dd.MM.yyyy}\n", resultDetails.ReceiptDate));
            AddToResult(string.Format("SAAT        : {0:HH:mm}\n", resultDetails.ReceiptDate));
            // D4 pads the document number, so 12 shows as "0012". Z and EKÜ numbers below use the
            // same format.
            AddToResult(string.Format("FİŞ NO      : {0:D4}\n", resultDetails.DocNo));
            AddToResult(string.Format("\n"));
            AddToResult(string.Format("ARA. İNDİRİM: {0:0.00}\n", resultDetails.SubtotalDiscount));
            AddToResult(string.Format("TOPLAM      : {0:0.00}\n", resultDetails.SaleAmount));
            AddToResult(string.Format("KDV         : {0:0.00}\n", resultDetails.VatAmount));
            AddToResult(string.Format("NAKİT       : {0:0.00}\n", resultDetails.CashPayment));
            AddToResult(string.Format("KART        : {0:0.00}\n", resultDetails.CardTotalPayment));
            // One four-row block is written per bank payment in the reply, including entries with
            // zero amounts if the reply has them.
            for (int i = 0; i < resultDetails.BankPayments.Count; ++i)
            {
                BankPayment bp = resultDetails.BankPayments[i];
                AddToResult(string.Format("   Banka Id      : {0:D3}\n", bp.AcquirerId));
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", bp.Amount));
                AddToResult(string.Format("   Kart No       : {0}\n", bp.CardNo));
                AddToResult(string.Format("   Taksit        : {0}\n", bp.Installment));
            }
            AddToResult(string.Format("DÖVİZ       : {0:0.00}\n", resultDetails.ExchangeTotalPayInTL.Amount));
            for (int i = 0; i < resultDetails.ExchangePayments.Count; ++i)
            {
                ExchangePayment ep = resultDetails.ExchangePayments[i];
                AddToResult(string.Format("   Döviz Id      : {0:D3}\n", ep.CurrencyId));
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", ep.Amount));
            }
            AddToResult(string.Format("\nDİĞER ÖDEME : {0:0.00}\n", resultDetails.OtherPayTotal));
            for (int i = 0; i < resultDetails.OtherPayments.Count; ++i)
            {
                OtherPayment op = resultDetails.OtherPayments[i];
                AddToResult(string.Format("   Diğer Ödeme Id : {0:D3}\n", op.Id));
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", op.Amount));
            }
            AddToResult(string.Format("\n"));
            AddToResult(string.Format("Z NO        : {0:D4}\n", resultDetails.ZNo));
            AddToResult(string.Format("EKÜ NO      : {0:D4}\n", resultDetails.EruNo));
            // The column is sized after the rows are added, as in the item AddToBasket.
            listViewDetail.Columns[0].Width = listViewDetail.Width - 1;

        }
        private void AddToResult(string item)
        {
            // Each call adds one row with no group, since Groups were cleared at the start of
            // ShowResult.
            listViewDetail.Items.Add(item);
        }
        /// <summary>
        /// Keyboard entry for the numeric field. Digits append, Backspace deletes, Enter sells the
        /// typed barcode, and the separator keys append a comma.
        /// </summary>
        public void OnKeyEvent(Keys keyCode, int keyValue)
        {
            // -1 means no digit key was pressed, so UpdateInput is skipped.
            int val = -1;
            switch (keyCode)
            {
                case Keys.Back:
                    if (txtInput.Text.Length > 0)
                    {
                        txtInput.Text = txtInput.Text.Substring(0, (txtInput.Text.Length - 1));
                    }
                    break;
                case Keys.Return:
                    // The typed text is sold as a barcode. txtInput is cleared only if the product
                    // is added, through AddToListViewGroup.
                    SaleBarcode(txtInput.Text);
                    break;
                case Keys.NumPad0:
                case Keys.NumPad1:
                case Keys.NumPad2:
                case Keys.NumPad3:
                case Keys.NumPad4:
                case Keys.NumPad5:
                case Keys.NumPad6:
                case Keys.NumPad7:
                case Keys.NumPad8:
                case Keys.NumPad9:
                    //Burasi numpadden Numeric sayininin keyCode'u geliyor sonuc 0-9 arasi olmali
                    val = keyValue - 96;
                    break;
                case Keys.D0:
                case Keys.D1:
                case Keys.D2:
                case Keys.D3:
                case Keys.D4:
                case Keys.D5:
                case Keys.D6:
                case Keys.D7:
                case Keys.D8:
                case Keys.D9:
                    //Burasi Keyboardan Numeric sayi geliyor sonuc 0-9 arasi olmali
                    val = keyValue - 48;
                    break;
                case Keys.Decimal:
                    // The keypad decimal key adds nothing. Commas come from the separator key, the
                    // OEM keys below and the on-screen button.
                    break;
                case Keys.Separator:
                    txtInput.Text += ',';

                    break;
                case Keys.Multiply:
                case Keys.Add:
                default:
                    //OEM keyleri bazen keyCode bazende keyValue verebiliyor
                    if (keyValue == 190 || keyValue == 188)
                    {
                        // 190 and 188 are the Windows virtual-key values of the OEM period and
                        // comma keys. Both append ',', so typed input always uses a comma, which
                        // the discount and surcharge handlers use to tell an amount from a
                        // percent.
                        txtInput.Text += ',';
                    }
                    break;

            }
            if (val != -1)
            {
                // Only digit keys reach UpdateInput, which appends the digit only if the text
                // still parses.
                UpdateInput(val);
            }
        }
        /// <summary>
        /// Looks up the barcode and adds the product at its stored price; typed input is not used
        /// as a price here. If the lookup fails or returns nothing, the empty catch drops the line
        /// silently.
        /// </summary>
        private void SaleBarcode(string barcode)
        {
            if (barcode.Length == 0)
            {
                return;
            }
            try
            {
                Settings.Product pInfo = Settings.SetApi.Instance().SearchProductByBarcode(barcode);
                decimal price = pInfo.Price;
                // A MİKTAR quantity set before Enter applies to the barcode item too, and
                // AddToListViewGroup then resets it.
                if (itemQuantity == 0)
                {
                    itemQuantity = 1;
                }
                TransactionItem trnsItem = new TransactionItem(pInfo.PluNo, pInfo.SectionId, itemQuantity, price);
                // If the lookup or add fails, txtInput keeps the barcode, since only a successful
                // add clears it.
                AddToBasket(trnsItem, pInfo.Name);
            }
            catch
            {

            }
        }
        /// <summary>
        /// A digit is appended only if the result still parses as a decimal. A failed parse leaves
        /// the input unchanged.
        /// </summary>
        private void UpdateInput(int keyVal)
        {
            // Example: "0" plus 5 gives "05", which parses and is kept as typed. Empty text plus 3
            // gives "3".
            string strVal = txtInput.Text + keyVal;
            decimal tmpInput = 0;
            if (decimal.TryParse(strVal, out tmpInput))
            {
                txtInput.Text = strVal;
                // userValue follows the text so far, but most handlers parse txtInput again rather
                // than trusting this value.
                userValue = tmpInput;
            }
        }
        /// <summary>
        /// A pressed quantity with no number entered means 1. The input is cleared so the next
        /// number becomes the price or amount.
        /// </summary>
        private void btnQuantity_Click(object sender, EventArgs e)
        {
            // Example: typing 3, then MİKTAR, then 12, then a PLU adds 3 units at 12.00.
            itemQuantity = 1;
            if (Decimal.TryParse(txtInput.Text, out userValue))
            {
                itemQuantity = userValue;
            }

            userValue = 0;
            txtInput.Text = "";

        }
        private void btnDecimal_Click(object sender, EventArgs e)
        {
            // The comma is appended with no check. Its presence also makes the next discount or
            // surcharge a fixed amount rather than a percent.
            txtInput.Text += ',';
        }
        /// <summary>
        /// Arms the next discount or surcharge press to apply to the whole subtotal.
        /// </summary>
        private void btnSubTotal_Click(object sender, EventArgs e)
        {
            // Pressing it shows the figure and arms the flag. Nothing is added to the basket.
            decimal subTotal = GetSubtotal();
            lblInformation.Text = string.Format("ARATOPLAM : {0:0.00}", subTotal);
            subtotalFlag = true;
        }
        /// <summary>
        /// For an advance sale with an empty basket, adds the "Avans" line before payment so the
        /// subtotal is not zero. It does nothing once any group exists.
        /// </summary>
        private void AdvanceSaleAddToTransItem()
        {
            if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeAdvance))
            {
                if (listViewDetail.Groups.Count.Equals(0))
                {

                    // The Avans line takes the panel amount as its price. Typed input is not used
                    // as the price here.
                    OptPanelAdvanceSale pnl = (OptPanelAdvanceSale)pnlSaleOptions.Controls[0];

                    Settings.Section sInfo = new Settings.Section(1, 1, "Avans", pnl.Amount);
                    if (itemQuantity == 0)
                    {
                        itemQuantity = 1;
                    }
                    TransactionItem trnsItem = new TransactionItem(sInfo.SectionId, itemQuantity, sInfo.Price);
                    // Adding through AddToBasket moves the basket to InSale, so the payment that
                    // follows can be recorded.
                    AddToBasket(trnsItem, sInfo.Name);
                    subtotalFlag = false;

                }
            }
        }
        /// <summary>
        /// Walks the groups in list order. An item adds its rounded amount, then its own
        /// adjustment. A subtotal adjustment applies to the running total at that point, so a
        /// percent applies only to what comes before it. Example: items 100.00, then 10% gives
        /// 90.00.
        /// </summary>
        private decimal GetSubtotal()
        {
            decimal subTotal = 0;
            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                if (lvGroup.Tag is TransactionItem)
                {
                    TransactionItem trnsItem = (TransactionItem)lvGroup.Tag;
                    // Example: 3 × 12.345 = 37.035, which rounds to 37.04 before being added.
                    decimal amount = trnsItem.UnitPrice * trnsItem.Quantity;
                    amount = Math.Round(amount, 2);
                    subTotal += amount;
                    // Item adjustments store the raw input. For percent types that is the rate,
                    // and it is turned into an amount here. Discount and Percent subtract; the
                    // other types add.
                    if (trnsItem.ItemAdjustment != null && trnsItem.ItemAdjustment.AdjustmentValue > 0)
                    {
                        decimal adamount = trnsItem.ItemAdjustment.AdjustmentValue;
                        if (trnsItem.ItemAdjustment.AdjType == AdjustmentType.DiscountByPercent ||
                            trnsItem.ItemAdjustment.AdjType == AdjustmentType.SurchargeByPercent)
                        {
                            // Example: a 25.00 line with a stored rate of 10 gives 2.50.
                            adamount = Math.Round(amount * (trnsItem.ItemAdjustment.AdjustmentValue / 100), 2);
                        }
                        if (trnsItem.ItemAdjustment.AdjType == AdjustmentType.DiscountByPercent ||
                            trnsItem.ItemAdjustment.AdjType == AdjustmentType.DiscountByAmount)
                        {
                            subTotal -= adamount;
                        }
                        else
                        {
                            subTotal += adamount;
                        }
                    }
                }
                else if (lvGroup.Tag is Adjustment)
                {

                    Adjustment adj = (Adjustment)lvGroup.Tag;
                    decimal adamount = adj.AdjustmentValue;
                    if (adj.AdjType == AdjustmentType.DiscountByPercent || adj.AdjType == AdjustmentType.SurchargeByPercent)
                    {
                        // The percent uses the running total built so far, so groups after this
                        // one are not affected by it.
                        adamount = Math.Round(subTotal * (adj.AdjustmentValue / 100), 2);
                    }
                    // Discount types subtract. Surcharge types, and any other type, add.
                    if (adj.AdjType == AdjustmentType.DiscountByAmount || adj.AdjType == AdjustmentType.DiscountByPercent)
                    {
                        subTotal -= adamount;
                    }
                    else
                    {

                        subTotal += adamount;
                    }
                }
            }
            return subTotal;
        }
        /// <summary>
        /// Sums all payments in TL. Currency payments are converted at the current rate and rounded
        /// to 2 places.
        /// </summary>
        private decimal GetPaytotal()
        {
            decimal paytotal = 0;
            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                if (lvGroup.Tag is PayItem)
                {
                    PayItem pyItem = (PayItem)lvGroup.Tag;
                    decimal tmpAmount = 0;
                    switch (pyItem.PaymentType)
                    {
                        case PayItem.PayType.Cash:
                            // A cash Detail is a boxed decimal, as written by btnCash_Click.
                            tmpAmount = (decimal)pyItem.Detail;
                            break;
                        case PayItem.PayType.Credit:
                            BankPayment bp = (BankPayment)pyItem.Detail;
                            tmpAmount = bp.Amount;
                            break;
                        case PayItem.PayType.Exchange:
                            ExchangePayment ep = (ExchangePayment)pyItem.Detail;
                            // Rates are read for each currency line, so the current setting is
                            // used every time the total is recomputed.
                            List<Settings.Exchange> exchanges = Settings.SetApi.Instance().GetAllExchanges();
                            decimal rate = exchanges[ep.CurrencyId - 1].Rate;
                            tmpAmount = rate * ep.Amount;
                            tmpAmount = Math.Round(tmpAmount, 2);
                            break;
                        case PayItem.PayType.Other:
                            OtherPayment op = (OtherPayment)pyItem.Detail;
                            tmpAmount = op.Amount;
                            break;
                    }
                    // The total is in TL. Currency lines are added after conversion, so several
                    // currencies can be mixed.
                    paytotal += tmpAmount;

                }
            }
            return paytotal;
        }
        /// <summary>
        /// With no typed amount, cash pays the remaining balance. A zero or negative balance adds
        /// no payment.
        /// </summary>
        private void btnCash_Click(object sender, EventArgs e)
        {
            decimal payAmount = 0;
            // GetPayingAmount clears the input and, when nothing was typed, adds the Avans line
            // itself. The call below then finds a group and adds nothing.
            payAmount = GetPayingAmount();
            AdvanceSaleAddToTransItem();
            // Example: subtotal 50.00 with 20.00 already paid gives 30.00. Once 50.00 is paid the
            // balance is 0 and no line is added.
            if (payAmount > 0)
            {
                PayItem payItem = new PayItem(PayItem.PayType.Cash, payAmount);
                AddToBasket(payItem, "NAKİT", payAmount);
            }
            txtInput.Text = "";
        }
        /// <summary>
        /// A typed amount, rounded to 2 places, is used as given. Otherwise the remaining balance
        /// is subtotal + service transfer − paid so far. Input is always cleared.
        /// </summary>
        private decimal GetPayingAmount()
        {
            decimal payAmount = 0;
            if (decimal.TryParse(txtInput.Text, out userValue))
            {
                // A typed amount is used even above the balance. A typed 0 gives 0, and the cash
                // handler then adds no line.
                payAmount = Math.Round(userValue, 2);
            }
            else
            {
                // The Avans line is added first, so the balance includes it.
                AdvanceSaleAddToTransItem();
                // Example: subtotal 100.00, service transfer 20.00, already paid 50.00, gives
                // 70.00.
                payAmount = GetSubtotal() + GetServiceTotal() - GetPaytotal();
            }
            userValue = 0;
            txtInput.Text = "";
            return payAmount;
        }
        /// <summary>
        /// Service sales add the panel's transferring amount to what is due. It is 0 for other
        /// types, or when the panel cannot be read.
        /// </summary>
        private decimal GetServiceTotal()
        {
            decimal serviceTotal = 0;
            // Any other sale type, or a panel that cannot be read, leaves the total at 0.
            if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeService))
            {
                try
                {
                    OptPanelServiceSale pnl = (OptPanelServiceSale)pnlSaleOptions.Controls[0];
                    //Internal Service Total
                    serviceTotal = pnl.TransferringAmount;
                }
                catch
                {
                }
            }
            return serviceTotal;
        }
        /// <summary>
        /// Applies to the last group only, and only if that is an item with no adjustment yet.
        /// Input without a comma is a percent. With a comma it is a fixed amount. Example: 2 ×
        /// 12.50 = 25.00, input 10 → 2.50 off. An empty basket has no group, so nothing happens.
        /// </summary>
        private void btnDiscount_Click(object sender, EventArgs e)
        {
            if (subtotalFlag)
            {
                SubtotalDiscount();
                subtotalFlag = false;
                userValue = 0;
                txtInput.Text = "";
                return;
            }
            if (listViewDetail.Groups.Count == 0)
                return;
            // Only the last group counts. Once a payment, message or subtotal adjustment follows
            // the item, item discounts are no longer possible.
            ListViewGroup lvGroup = listViewDetail.Groups[listViewDetail.Groups.Count - 1];
            if (lvGroup.Tag is TransactionItem)
            {
                if (Decimal.TryParse(txtInput.Text, out userValue))
                {
                    TransactionItem trnsItem = (TransactionItem)lvGroup.Tag;
                    // An existing non-zero adjustment blocks a second one. Undoing it through the
                    // list view click sets ItemAdjustment to null and allows a new one.
                    if (trnsItem.ItemAdjustment == null || (0 == trnsItem.ItemAdjustment.AdjustmentValue))
                    {
                        AdjustmentType adType = AdjustmentType.DiscountByAmount;
                        decimal adivalue = userValue;
                        string label = "İNDİRİM";
                        // With a comma, the typed figure is the amount, so "2,00" takes 2.00 off
                        // and is stored as DiscountByAmount.
                        if (!txtInput.Text.Contains(','))
                        {
                            adType = AdjustmentType.DiscountByPercent;
                            decimal amount = Math.Round(trnsItem.UnitPrice * trnsItem.Quantity, 2);
                            adivalue = Math.Round(amount * (userValue / 100), 2);
                            // The {0:D2} format pads the integer percent, so 5 shows as "%05".
                            label = string.Format("İNDİRİM (%{0:D2})", (int)userValue);
                        }
                        // The raw input is stored, not the computed amount. GetSubtotal converts
                        // percent types itself.
                        trnsItem.ItemAdjustment = new Adjustment(adType, userValue);
                        lvGroup.Tag = trnsItem;
                        // adivalue is used only for the shown line and the information label.
                        // GetSubtotal works from the stored adjustment instead.
                        AddToBasket(adType, label, adivalue, lvGroup);
                    }
                }
            }
            userValue = 0;
            txtInput.Text = "";
        }
        /// <summary>
        /// Edits receipt messages. The dialog is given up to 5 lines, and the result replaces the
        /// whole message group.
        /// </summary>
        private void btnDescription_Click(object sender, EventArgs e)
        {
            List<string> lstMsg = GetMessages();
            InputLines il = new InputLines();
            // Messages already in the basket are passed in, so the dialog edits them and does not
            // start empty.
            il.SetMessages(lstMsg, 5, false);
            if (il.ShowDialog() == DialogResult.OK)
            {
                lstMsg = il.GetMessages();
                // Only OK replaces the messages. Cancelling leaves the message group as it was.
                SetMessages(lstMsg);
            }
        }
        /// <summary>
        /// Message lines are the items of any group tagged with a string, read in list order.
        /// </summary>
        private List<string> GetMessages()
        {
            List<string> lstMsg = new List<string>();
            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                // SetMessages is the only place in the shown code that gives a group a string Tag,
                // so this reads just the message lines.
                if (lvGroup.Tag is String)
                {
                    for (int k = 0; k < lvGroup.Items.Count; ++k)
                    {
                        lstMsg.Add(lvGroup.Items[k].Text);
                    }
                }
            }
            return lstMsg;
        }
        /// <summary>
        /// Existing message groups are collected first, then removed, so removal doesn't disturb
        /// the loop over a group's own items. A single new group then holds all lines.
        /// </summary>
        private void SetMessages(List<string> messages)
        {
            for (int i = 0; i < listViewDetail.Groups.Count; ++i)
            {
                ListViewGroup lvGroup = listViewDetail.Groups[i];
                if (lvGroup.Tag is String)
                {
                    List<ListViewItem> lss = new List<ListViewItem>();
                    for (int k = 0; k < lvGroup.Items.Count; ++k)
                    {
                        lss.Add(lvGroup.Items[k]);
                    }
                    for (int k = 0; k < lss.Count; ++k)
                    {
                        listViewDetail.Items.Remove(lss[k]);
                    }
                    listViewDetail.Groups.Remove(lvGroup);
                }

            }
            // A new group is added even for an empty list. It goes at the end, after items and
            // payments.
            ListViewGroup groupMessage = new ListViewGroup("");
            groupMessage.Tag = "Message";
            for (int i = 0; i < messages.Count; ++i)
            {
                ListViewItem lvItem = new ListViewItem(messages[i]);
                lvItem.Group = groupMessage;
                listViewDetail.Items.Add(lvItem);
            }
            listViewDetail.Groups.Add(groupMessage);
        }
        /// <summary>
        /// The currency is picked by list index. The id sent is index + 1. With no typed amount,
        /// the remaining TL balance is divided by the rate, so 305.00 at 30.50 gives 10.00 units.
        /// The basket line shows the TL value.
        /// </summary>
        private void btnExchange_Click(object sender, EventArgs e)
        {
            InputList il = new InputList();
            List<Settings.Exchange> exchanges = Settings.SetApi.Instance().GetAllExchanges();
            if (exchanges.Count > 0)
            {
                List<string> exchangeNames = new List<string>();
                for (int i = 0; i < exchanges.Count; ++i)
                {
                    exchangeNames.Add(exchanges[i].Name);
                }
                il.SetCustoms("Döviz Seçiniz", exchangeNames);
                if (il.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The value is used as a list index into exchanges. The id sent is shifted by
                    // one below.
                    int exchangeId = il.GetValue();
                    decimal payAmount = 0;
                    // The Avans line is added before the balance is read, so an empty advance
                    // basket still gives a non-zero default.
                    AdvanceSaleAddToTransItem();
                    if (decimal.TryParse(txtInput.Text, out userValue))
                    {
                        payAmount = Math.Round(userValue, 2);
                    }
                    else
                    {
                        // No service transfer is added here, unlike GetPayingAmount.
                        payAmount = GetSubtotal() - GetPaytotal();
                        payAmount = Math.Round(payAmount / exchanges[exchangeId].Rate, 2);
                    }

                    ExchangePayment ep = new ExchangePayment(exchangeId + 1, payAmount);
                    PayItem payItem = new PayItem(PayItem.PayType.Exchange, ep);

                    // The TL value is recomputed from the rounded currency amount, so it can
                    // differ by a cent. Example: 100.00 at 30.50 gives 3.28 units, and 3.28 ×
                    // 30.50 = 100.04.
                    decimal totalAmount = Math.Round(payAmount * exchanges[exchangeId].Rate, 2);
                    // The label shows the currency amount, while the basket line's price column
                    // shows the TL value.
                    string label = string.Format("{0} ({1:0.00})", exchanges[exchangeId].Name, payAmount);
                    AddToBasket(payItem, label, totalAmount);
                }
            }
            else
            {
                lblInformation.Text = "Döviz Bulunamadı";
            }
            txtInput.Text = "";
            userValue = 0;

        }
        /// <summary>
        /// Same pattern as currency: the id sent is index + 1, and the remaining balance is the
        /// default amount. No service total is included here.
        /// </summary>
        private void btnOtherPay_Click(object sender, EventArgs e)
        {
            InputList il = new InputList();
            List<Settings.OtherPayType> others = Settings.SetApi.Instance().GetAllOtherPayments();
            if (others.Count > 0)
            {
                List<string> payTypeNames = new List<string>();
                for (int i = 0; i < others.Count; ++i)
                {
                    payTypeNames.Add(others[i].Name);
                }
                il.SetCustoms("Ödeme Seçiniz", payTypeNames);
                if (il.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The value is used directly as an index into others, and index + 1 is sent as
                    // the id.
                    int payTypeId = il.GetValue();
                    decimal payAmount = 0;
                    AdvanceSaleAddToTransItem();
                    if (decimal.TryParse(txtInput.Text, out userValue))
                    {
                        payAmount = Math.Round(userValue, 2);
                    }
                    else
                    {
                        payAmount = GetSubtotal() - GetPaytotal();
                    }
                    OtherPayment otherPayment = new OtherPayment(payTypeId + 1, payAmount);
                    PayItem payItem = new PayItem(PayItem.PayType.Other, otherPayment);

                    // Other payments are in TL, so the amount shown is the amount recorded.
                    AddToBasket(payItem, others[payTypeId].Name, payAmount);
                }
            }
            else
            {
                lblInformation.Text = "Diğer Ödeme Bulunamadı";
            }
            txtInput.Text = "";
            userValue = 0;
        }
        /// <summary>
        /// The remaining balance is computed before the dialog. The dialog may change it, and the
        /// amount it returns is what gets recorded.
        /// </summary>
        private void btnCredit_Click(object sender, EventArgs e)
        {
            decimal payAmount = 0;
            // With nothing typed, GetPayingAmount adds the Avans line itself before working out
            // the balance. The call below then changes nothing.
            payAmount = GetPayingAmount();
            AdvanceSaleAddToTransItem();
            InputBank ib = new InputBank();
            // The computed balance is passed for both arguments, and the BankPayment the dialog
            // returns decides the recorded amount.
            ib.SetCustoms(payAmount, payAmount);

            if (ib.ShowDialog() == DialogResult.OK)
            {
                BankPayment bp = ib.GetValue();
                // The dialog's amount replaces the computed one, so a card can cover part of the
                // balance.
                payAmount = bp.Amount;
                PayItem payItem = new PayItem(PayItem.PayType.Credit, bp);
                string label = "KREDİ";
                // Acquirer 0 means no bank was chosen, so the label stays plain.
                if (bp.AcquirerId != 0)
                {
                    label = string.Format("KREDİ ({0:D3})", bp.AcquirerId);
                }
                AddToBasket(payItem, label, payAmount);
            }
            txtInput.Text = "";
        }

        /// <summary>
        /// Works like item discounts but on the subtotal. It is refused when the amount reaches the
        /// current subtotal. The Adjustment is always stored as a fixed Discount amount, so
        /// submitSale and GetSubtotal never recompute the percent. It also moves the basket to
        /// InPayment, which blocks further items.
        /// </summary>
        private void SubtotalDiscount()
        {
            // This is reached only when subtotalFlag was set, and btnDiscount_Click clears the
            // input and flag afterwards, whether or not a line was added.
            if (Decimal.TryParse(txtInput.Text, out userValue))
            {
                AdjustmentType adType = AdjustmentType.DiscountByAmount;
                // With a comma, the typed figure rounded to two places is the discount amount.
                decimal amount = Math.Round(userValue, 2);
                string label = "AT İNDİRİM";
                if (!txtInput.Text.Contains(','))
                {
                    adType = AdjustmentType.DiscountByPercent;
                    decimal subTotal = GetSubtotal();
                    // Example: subtotal 80.00 at 25% gives 20.00.
                    amount = Math.Round(subTotal * (userValue / 100), 2);
                    label = string.Format("AT İND. (%{0:D2})", (int)userValue);
                }
                // Example: a subtotal of 50.00 with "50,00" typed is refused, because the amount
                // equals the subtotal.
                if (amount >= GetSubtotal())
                {
                    lblInformation.Text = "GEÇERSİZ AT İNDİRİMİ";
                    return;
                }
                ListViewGroup lvGroup = new ListViewGroup("");
                // The basket locks to InPayment only after the limit check passes, so a refused
                // discount leaves items allowed.
                basketStatus = BasketState.InPayment;
                listViewDetail.Groups.Add(lvGroup);
                lvGroup.Tag = new Adjustment(AdjustmentType.DiscountByAmount, amount);
                // The line shows the percent label when one was typed, while the group Tag holds
                // the fixed amount.
                AddToBasket(adType, label, amount, lvGroup);
            }
        }
        /// <summary>
        /// Mirror of SubtotalDiscount, stored as a fixed Surcharge. The same "amount ≥ subtotal"
        /// limit applies, so a surcharge of 100% or more is refused.
        /// </summary>
        private void SubtotalSurcharge()
        {
            if (Decimal.TryParse(txtInput.Text, out userValue))
            {
                AdjustmentType adType = AdjustmentType.SurchargeByAmount;
                decimal amount = Math.Round(userValue, 2);
                string label = "AT ARTTIRIM";
                if (!txtInput.Text.Contains(','))
                {
                    adType = AdjustmentType.SurchargeByPercent;
                    decimal subTotal = GetSubtotal();
                    // Example: subtotal 40.00 at 10% gives a 4.00 surcharge.
                    amount = Math.Round(subTotal * (userValue / 100), 2);
                    label = string.Format("AT ART. (%{0:D2})", (int)userValue);
                }
                if (amount >= GetSubtotal())
                {
                    lblInformation.Text = "GEÇERSİZ AT ARTTIRIMI";
                    return;
                }
                ListViewGroup lvGroup = new ListViewGroup("");
                basketStatus = BasketState.InPayment;
                listViewDetail.Groups.Add(lvGroup);
                // The group Tag holds a fixed SurchargeByAmount, which submitSale adds to
                // SubtotalSurcharge through its non-discount branch.
                lvGroup.Tag = new Adjustment(AdjustmentType.SurchargeByAmount, amount);
                AddToBasket(adType, label, amount, lvGroup);
            }
        }
        /// <summary>
        /// Mirror of the discount handler for surcharges. It has the same last-group rule and the
        /// same comma rule.
        /// </summary>
        private void btnSurcharge_Click(object sender, EventArgs e)
        {
            if (subtotalFlag)
            {
                SubtotalSurcharge();
                subtotalFlag = false;
                userValue = 0;
                txtInput.Text = "";
                return;
            }
            if (listViewDetail.Groups.Count == 0)
                return;
            ListViewGroup lvGroup = listViewDetail.Groups[listViewDetail.Groups.Count - 1];
            if (lvGroup.Tag is TransactionItem)
            {
                if (Decimal.TryParse(txtInput.Text, out userValue))
                {
                    TransactionItem trnsItem = (TransactionItem)lvGroup.Tag;
                    // As with discounts, one non-zero adjustment per item, cleared only by the
                    // list view undo.
                    if (trnsItem.ItemAdjustment == null || (0 == trnsItem.ItemAdjustment.AdjustmentValue))
                    {
                        AdjustmentType adType = AdjustmentType.SurchargeByAmount;
                        decimal adivalue = userValue;
                        string label = "ARTTIRIM";
                        if (!txtInput.Text.Contains(','))
                        {
                            adType = AdjustmentType.SurchargeByPercent;
                            decimal amount = Math.Round(trnsItem.UnitPrice * trnsItem.Quantity, 2);
                            adivalue = Math.Round(amount * (userValue / 100), 2);
                            label = string.Format("ARTTIRIM (%{0:D2})", (int)userValue);
                        }
                        // The raw input is stored; for a percent, GetSubtotal turns the rate into
                        // an amount.
                        trnsItem.ItemAdjustment = new Adjustment(adType, userValue);
                        lvGroup.Tag = trnsItem;
                        AddToBasket(adType, label, adivalue, lvGroup);
                    }
                }
            }
            userValue = 0;
            txtInput.Text = "";
        }
        /// <summary>
        /// Appends an adjustment line to an existing group. Discounts are shown negative. Tag 2
        /// tells the click handler this is an adjustment line.
        /// </summary>
        private void AddToBasket(AdjustmentType adjustmentType, string label, decimal amount, ListViewGroup lvGroup)
        {
            if (adjustmentType == AdjustmentType.DiscountByAmount || adjustmentType == AdjustmentType.DiscountByPercent)
            {
                // Example: a 2.50 discount shows as "*-2.50", while a 2.50 surcharge shows as
                // "*2.50".
                amount = amount * (-1);
            }
            string amountVal = string.Format("*{0:0.00}", amount);
            // The label is padded to 20 and the amount right-aligned in 16, keeping these lines
            // the same width as payment lines.
            string strLine = string.Format("{0,-20}{1,16}", label, amountVal);
            lblInformation.Text = string.Format("{0} : {1:0.00}", label, amount);
            ListViewItem lvItem = new ListViewItem(strLine);
            lvItem.Group = lvGroup;
            lvItem.Tag = 2;
            listViewDetail.Items.Add(lvItem);
            ActivateNumericInput();

        }

        private void btnClearInput_Click(object sender, EventArgs e)
        {
            ClearInput();
        }

        /// <summary>
        /// Sends the basket with cancel set, then clears the view and frees the basket whatever
        /// the result.
        /// </summary>
        private void btnClearBasket_Click(object sender, EventArgs e)
        {
            bool isClearBasket = true;
            // With no pairing, submitSale shows its message and sends nothing, but the view is
            // still cleared and the basket freed here.
            submitSale(isClearBasket);
            listViewDetail.Items.Clear();
            listViewDetail.Groups.Clear();
            listViewDetail.Columns.Clear();
            lblInformation.Text = "";
            basketStatus = BasketState.Free;
        }
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // Same path as Enter on the keyboard, so the typed text is treated as a barcode.
            SaleBarcode(txtInput.Text);
        }

        private void numerSaleRefNum_ValueChanged(object sender, EventArgs e)
        {
            // Changing either number clears pending input, so digits typed before the change are
            // not used as a price or amount.
            ClearInput();
        }
        private void numerRepeatCount_ValueChanged(object sender, EventArgs e)
        {
            ClearInput();
        }
        public void ClearInput()
        {
            // itemQuantity is left as it is. Only adding a line resets it.
            txtInput.Text = "";
            userValue = 0;

            ActivateNumericInput();
        }

        /// <summary>
        /// Changing the sale type drops the current basket and rebuilds the options panel. The
        /// submit and payment code read pnlSaleOptions.Controls[0] as that panel, so only one panel
        /// may be present at a time.
        /// </summary>
        private void cmbSaleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Inputs are re-enabled first, so leaving an advance sale restores them. The advance
            // branch below disables them again.
            IsAdvanceSale(false);
            chkElektronicInvoice.Visible = false;
            chkElektronicInvoice.Checked = false;
            chkElektronicArchive.Visible = false;
            chkElektronicArchive.Checked = false;
            // Cleared after the boxes are unticked, since their handlers add an invoice panel.
            pnlSaleOptions.Controls.Clear();
            basketStatus = BasketState.Free;
            listViewDetail.Items.Clear();
            listViewDetail.Groups.Clear();
            listViewDetail.Columns.Clear();
            lblInformation.Text = "";
            if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeDefault))
            {
                // A Normal sale hides the options panel, which the Clear above has already
                // emptied.
                pnlSaleOptions.Visible = false;
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeInvoice))
            {
                chkElektronicInvoice.Visible = true;
                chkElektronicArchive.Visible = true;
                // The invoice panel starts as a plain paper invoice, since both electronic boxes
                // were unticked above.
                OptPanelInvoice pnlInv = new OptPanelInvoice();
                pnlSaleOptions.Controls.Add(pnlInv);
                pnlSaleOptions.Visible = true;
                ActivateNumericInput();
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeService))
            {
                pnlSaleOptions.Controls.Add(new OptPanelServiceSale());
                pnlSaleOptions.Visible = true;
                ActivateNumericInput();
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeDinner))
            {
                // A meal-voucher sale adds no options panel. pnlSaleOptions keeps its previous
                // visibility, now with no controls in it.
                ActivateNumericInput();
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeTaxFree))
            {
                pnlSaleOptions.Controls.Add(new OptPanelTaxFree());
                pnlSaleOptions.Visible = true;
                ActivateNumericInput();
            }
            else if (cmbSaleType.SelectedItem.Equals(SaleType.saleTypeAdvance))
            {
                pnlSaleOptions.Controls.Add(new OptPanelAdvanceSale());
                pnlSaleOptions.Visible = true;
                IsAdvanceSale(true);
                ActivateNumericInput();
            }
        }

        /// <summary>
        /// Ticking this box unticks the other, which raises its own handler too, so the panel is
        /// rebuilt twice. Only the last build stays.
        /// </summary>
        private void chkElektronicInvoice_CheckedChanged(object sender, EventArgs e)
        {
            if (chkElektronicInvoice.Checked)
                chkElektronicArchive.Checked = false;
            // Each change rebuilds the panel, so typed invoice fields are lost when either box is
            // toggled.
            pnlSaleOptions.Controls.Clear();
            OptPanelInvoice pnlInv = new OptPanelInvoice();
            if (chkElektronicInvoice.Checked)
            {
                // The electronic flag follows this box. submitSale separately swaps the serial for
                // a marker when it is ticked.
                pnlInv.IsElectronicInvoiceOrArchive(true);
            }
            else
            {
                pnlInv.IsElectronicInvoiceOrArchive(false);
            }
            pnlSaleOptions.Controls.Add(pnlInv);
            pnlSaleOptions.Visible = true;
            ActivateNumericInput();
        }

        private void chkElektronicArchive_CheckedChanged(object sender, EventArgs e)
        {
            if (chkElektronicArchive.Checked)
                chkElektronicInvoice.Checked = false;

            // As with the invoice box, unticking builds a plain invoice panel.
            pnlSaleOptions.Controls.Clear();
            OptPanelInvoice pnlInv = new OptPanelInvoice();
            if (chkElektronicArchive.Checked)
            {
                pnlInv.IsElectronicInvoiceOrArchive(true);
            }
            else
            {
                pnlInv.IsElectronicInvoiceOrArchive(false);
            }
            pnlSaleOptions.Controls.Add(pnlInv);
            pnlSaleOptions.Visible = true;
            ActivateNumericInput();
        }

        /// <summary>
        /// An advance sale allows only the "Avans" line, so product, section, barcode and
        /// adjustment inputs are disabled. Sections 5–8 are not touched here.
        /// </summary>
        private void IsAdvanceSale(bool isAdvanceSale)
        {
            if (!isAdvanceSale)
            {
                pnlProducts.Enabled = true;
                chkUndefinedSale.Enabled = true;
                btnClearBasket.Enabled = true;
                btnEnter.Enabled = true;
                // A section button is re-enabled only if LoadSections tagged it, matching its
                // state at startup.
                btnSection1.Enabled = btnSection1.Tag != null;
                btnSection2.Enabled = btnSection2.Tag != null;
                btnSection3.Enabled = btnSection3.Tag != null;
                btnSection4.Enabled = btnSection4.Tag != null;
                btnDiscount.Enabled = true;
                btnSurcharge.Enabled = true;
                btnDescription.Enabled = true;
                btnQuantity.Enabled = true;
                chkPluBarcode.Enabled = true;
            }
            else
            {
                pnlProducts.Enabled = false;
                chkUndefinedSale.Enabled = false;
                // Clearing the basket would submit a cancel, and that too is blocked during an
                // advance sale.
                btnClearBasket.Enabled = false;
                btnEnter.Enabled = false;
                btnSection1.Enabled = false;
                btnSection2.Enabled = false;
                btnSection3.Enabled = false;
                btnSection4.Enabled = false;
                btnDiscount.Enabled = false;
                btnSurcharge.Enabled = false;
                btnDescription.Enabled = false;
                btnQuantity.Enabled = false;
                chkPluBarcode.Enabled = false;
            }
        }
        /// <summary>
        /// A payment entry. Detail holds a decimal for cash, a BankPayment, an ExchangePayment or
        /// an OtherPayment, and the switches cast it by PaymentType.
        /// </summary>
        public class PayItem
        {
            public enum PayType
            {
                Cash = 0,
                Credit = 1,
                Exchange = 2,
                FoodCheck = 3,
                EWallet = 4,
                Other = 5
            }
            PayType paymentType;
            /// <summary>
            /// Detail's runtime type depends on paymentType. The switches in submitSale and
            /// GetPaytotal cast it without checking.
            /// </summary>
            object detail;
            public PayItem(PayType paymentType, object detail)
            {
                this.paymentType = paymentType;
                this.detail = detail;
            }
            public PayType PaymentType
            {
                get { return paymentType; }
                set { paymentType = value; }
            }
            public object Detail
            {
                get { return detail; }
                set { detail = value; }
            }
        }
        /// <summary>
        /// The numbers mark how far the basket has gone: nothing, items, then payment or subtotal
        /// adjustment.
        /// </summary>
        public enum BasketState
        {
            Free = 0,
            InSale = 1,
            InPayment = 2
        }
    }
}
