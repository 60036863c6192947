/*
 * Sends return operations to CoreApi from a three-tab detail control: a return receipt without
 * bank payment, a bank void, and a bank refund. Each tab's send button reads its own input
 * controls, fills a request object and passes it to the shared CoreApi instance. The receipt path
 * goes through GetReturnReceiptValue, which checks the input, shows a message and yields null when
 * a check fails. The control is handed out as one lazily created instance through Intance, and its
 * tab headers are painted by tabReturn_DrawItem instead of the system.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IntegrationCore;
using Settings;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NorvoDor
{
    /// <summary>
    /// Derives from DetailControl, whose SetTitle and SetButtonStyle the constructor calls to apply
    /// the shared title and button look.
    /// </summary>
    public class DetCntrlReturn : DetailControl
    {
        #region Variables

        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        private List<string> description = new List<string>();
        private TabControl tabReturn;
        private TabPage tabReturnReceipt;
        private Label lblEkuNo;
        private Label lblReceiptNo;
        private Label lblZNo;
        private NumericUpDown numericEkuNo;
        private NumericUpDown numericReceiptNo;
        private NumericUpDown numerZNo;
        private NumericUpDown numerAmount;
        private Label lblAmount;
        private TextBox txtFcrSerialNumber;
        private Label lblFCRSerialNumber;
        private Label lblKDV;
        private NumericUpDown numerKDV;
        private TabPage tabVoidBank;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btnReturn;
        private Label lblStanNo;
        private NumericUpDown numerStanNo;
        private Label lblBatchNo;
        private NumericUpDown numerBatchNo;
        private Label lblBankId;
        private NumericUpDown numerBankId;
        private Button btnBankVoid;
        /// <summary>
        /// Holds the instance handed out by Intance; it stays null until the first call.
        /// </summary>
        private static DetCntrlReturn thisIntance;
        private TabPage tabBankReturn;
        private Label lblVoidBankInfo;
        private Button btnBankReturn;
        private Label label1;
        private NumericUpDown numerBankRetrunAmount;
        private Label lblBankReturnAmount;
        private TextBox txtBankReferenceNo;
        private Label lblBankReferenceNo;
        private Label lblReturnBankId;
        private NumericUpDown numerReturnBankId;
        private Label label2;
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the title, button styles and tab drawing
        /// setup below all act on controls it creates.
        /// </summary>
        public DetCntrlReturn()
        {
            InitializeComponent();
            this.SetTitle("Iade İşlemleri");
            this.SetButtonStyle(this.btnReturn);
            this.SetButtonStyle(this.btnBankVoid);
            this.SetButtonStyle(this.btnBankReturn);
            // Fixed size mode gives every tab header the same 140x25 size, whatever its text
            // length.
            tabReturn.SizeMode = TabSizeMode.Fixed;
            tabReturn.ItemSize = new Size(140, 25);
            // OwnerDrawFixed makes the tab headers blank unless the DrawItem handler paints them.
            tabReturn.DrawMode = TabDrawMode.OwnerDrawFixed;
            // The handler paints every header, including the selected tab's colours, so removing
            // it leaves the headers blank.
            tabReturn.DrawItem += new DrawItemEventHandler(tabReturn_DrawItem);
        }

        #endregion

        #region Draw Items

        /// <summary>
        /// Draw and Paint the Tab Items
        /// </summary>
        private void tabReturn_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Any exception while painting is swallowed, so a failed draw leaves that header
            // unpainted or partly painted instead of ending the paint event.
            try
            {
                TabControl tabReturn = (TabControl)sender;

                // The strip background is filled only while drawing the first tab, so it lies
                // under the headers painted after it.
                if (e.Index == 0)
                {
                    Rectangle rect = tabReturn.Bounds;
                    // The fill is shifted 4 pixels up and left and made 2 pixels shorter. With the
                    // bounds set in InitializeComponent at (4,5) and 961x577, it covers (0,1) with
                    // size 961x575.
                    Rectangle fillRect = new Rectangle(rect.X - 4, tabReturn.Bounds.Y - 4, tabReturn.Bounds.Width, tabReturn.Bounds.Height - 2);

                    using (SolidBrush fillBrush = new SolidBrush(Color.RosyBrown))
                        e.Graphics.FillRectangle(fillBrush, fillRect);
                }

                Color mainColor = Color.FromArgb(255, 0, 0, 255);
                Color shadowColor = Color.FromArgb(255, 0x7f, 0x7f, 0x7f);
                Color borderColor = Color.FromArgb(255, 0xff, 0, 0);
                // The selected tab gets its own gradient colours so it stands out from the others.
                if (e.Index == tabReturn.SelectedIndex)
                {
                    mainColor = Color.FromArgb(255, 80, 20, 10);
                    shadowColor = Color.FromArgb(255, 50, 50, 50);
                    borderColor = Color.FromArgb(255, 10, 20, 100);
                }
                Rectangle tabRect = e.Bounds;
                // The header is 3 pixels wider and 2 pixels taller than the item bounds, so a
                // 140x25 item gives a 143x27 header.
                Rectangle headerRect = new Rectangle(tabRect.X, e.Bounds.Y, e.Bounds.Width + 3, e.Bounds.Height + 2);

                // The gradient runs from mainColor to borderColor at 60 degrees. The true flag
                // lets the angle scale with the rectangle's proportions.
                using (LinearGradientBrush mainBrush = new LinearGradientBrush(headerRect, mainColor, borderColor, 60, true))
                    e.Graphics.FillRectangle(mainBrush, headerRect);
                // Header text is drawn with the control's font in the system highlight-text colour
                // over the gradient.
                e.Graphics.DrawString(tabReturn.TabPages[e.Index].Text, this.Font, SystemBrushes.HighlightText, headerRect);
            }
            catch
            {
            }
        }

        #endregion

        #region Initialize Components

        /// <summary>
        /// Initilaize Components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.txtFcrSerialNumber = new System.Windows.Forms.TextBox();
            this.tabReturn = new System.Windows.Forms.TabControl();
            this.tabReturnReceipt = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.btnReturn = new System.Windows.Forms.Button();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblEkuNo = new System.Windows.Forms.Label();
            this.lblReceiptNo = new System.Windows.Forms.Label();
            this.lblZNo = new System.Windows.Forms.Label();
            this.numericEkuNo = new System.Windows.Forms.NumericUpDown();
            this.numericReceiptNo = new System.Windows.Forms.NumericUpDown();
            this.numerZNo = new System.Windows.Forms.NumericUpDown();
            this.numerAmount = new System.Windows.Forms.NumericUpDown();
            this.lblAmount = new System.Windows.Forms.Label();
            this.lblFCRSerialNumber = new System.Windows.Forms.Label();
            this.lblKDV = new System.Windows.Forms.Label();
            this.numerKDV = new System.Windows.Forms.NumericUpDown();
            this.tabVoidBank = new System.Windows.Forms.TabPage();
            this.lblVoidBankInfo = new System.Windows.Forms.Label();
            this.btnBankVoid = new System.Windows.Forms.Button();
            this.lblStanNo = new System.Windows.Forms.Label();
            this.numerStanNo = new System.Windows.Forms.NumericUpDown();
            this.lblBatchNo = new System.Windows.Forms.Label();
            this.numerBatchNo = new System.Windows.Forms.NumericUpDown();
            this.lblBankId = new System.Windows.Forms.Label();
            this.numerBankId = new System.Windows.Forms.NumericUpDown();
            this.tabBankReturn = new System.Windows.Forms.TabPage();
            this.btnBankReturn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.numerBankRetrunAmount = new System.Windows.Forms.NumericUpDown();
            this.lblBankReturnAmount = new System.Windows.Forms.Label();
            this.txtBankReferenceNo = new System.Windows.Forms.TextBox();
            this.lblBankReferenceNo = new System.Windows.Forms.Label();
            this.lblReturnBankId = new System.Windows.Forms.Label();
            this.numerReturnBankId = new System.Windows.Forms.NumericUpDown();
            this.tabReturn.SuspendLayout();
            this.tabReturnReceipt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericEkuNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericReceiptNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerZNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerKDV)).BeginInit();
            this.tabVoidBank.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerStanNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBatchNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).BeginInit();
            this.tabBankReturn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankRetrunAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerReturnBankId)).BeginInit();
            this.SuspendLayout();
            //
            // txtFcrSerialNumber
            //
            this.txtFcrSerialNumber.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtFcrSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtFcrSerialNumber.Location = new System.Drawing.Point(294, 12);
            this.txtFcrSerialNumber.MaxLength = 11;
            this.txtFcrSerialNumber.Name = "txtFcrSerialNumber";
            this.txtFcrSerialNumber.Size = new System.Drawing.Size(155, 26);
            this.txtFcrSerialNumber.TabIndex = 140;
            this.toolTip.SetToolTip(this.txtFcrSerialNumber, "Seri numarası 11 haneden oluşmalı.");
            //
            // tabReturn
            //
            this.tabReturn.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabReturn.Controls.Add(this.tabReturnReceipt);
            this.tabReturn.Controls.Add(this.tabVoidBank);
            this.tabReturn.Controls.Add(this.tabBankReturn);
            this.tabReturn.Location = new System.Drawing.Point(4, 5);
            this.tabReturn.Name = "tabReturn";
            this.tabReturn.SelectedIndex = 0;
            this.tabReturn.Size = new System.Drawing.Size(961, 577);
            this.tabReturn.TabIndex = 1;
            //
            // tabReturnReceipt
            //
            this.tabReturnReceipt.BackColor = System.Drawing.Color.RosyBrown;
            this.tabReturnReceipt.Controls.Add(this.label2);
            this.tabReturnReceipt.Controls.Add(this.btnReturn);
            this.tabReturnReceipt.Controls.Add(this.txtDescription);
            this.tabReturnReceipt.Controls.Add(this.lblDescription);
            this.tabReturnReceipt.Controls.Add(this.lblEkuNo);
            this.tabReturnReceipt.Controls.Add(this.lblReceiptNo);
            this.tabReturnReceipt.Controls.Add(this.lblZNo);
            this.tabReturnReceipt.Controls.Add(this.numericEkuNo);
            this.tabReturnReceipt.Controls.Add(this.numericReceiptNo);
            this.tabReturnReceipt.Controls.Add(this.numerZNo);
            this.tabReturnReceipt.Controls.Add(this.numerAmount);
            this.tabReturnReceipt.Controls.Add(this.lblAmount);
            this.tabReturnReceipt.Controls.Add(this.txtFcrSerialNumber);
            this.tabReturnReceipt.Controls.Add(this.lblFCRSerialNumber);
            this.tabReturnReceipt.Controls.Add(this.lblKDV);
            this.tabReturnReceipt.Controls.Add(this.numerKDV);
            this.tabReturnReceipt.Location = new System.Drawing.Point(4, 25);
            this.tabReturnReceipt.Name = "tabReturnReceipt";
            this.tabReturnReceipt.Padding = new System.Windows.Forms.Padding(3);
            this.tabReturnReceipt.Size = new System.Drawing.Size(953, 548);
            this.tabReturnReceipt.TabIndex = 0;
            this.tabReturnReceipt.Text = "Banka Ödemesiz Iade";
            //
            // label2
            //
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.Location = new System.Drawing.Point(6, 404);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(454, 46);
            this.label2.TabIndex = 152;
            this.label2.Text = "Banka ödemesiz işlemler için kullanınız";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btnReturn
            //
            this.btnReturn.Location = new System.Drawing.Point(359, 256);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(90, 34);
            this.btnReturn.TabIndex = 151;
            this.btnReturn.Text = "İade Gönder";
            this.btnReturn.UseVisualStyleBackColor = true;
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            //
            // txtDescription
            //
            this.txtDescription.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtDescription.Location = new System.Drawing.Point(293, 180);
            this.txtDescription.MaxLength = 40;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(156, 56);
            this.txtDescription.TabIndex = 150;
            //
            // lblDescription
            //
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDescription.Location = new System.Drawing.Point(6, 183);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(79, 20);
            this.lblDescription.TabIndex = 149;
            this.lblDescription.Text = "İade Notu";
            //
            // lblEkuNo
            //
            this.lblEkuNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblEkuNo.Location = new System.Drawing.Point(6, 95);
            this.lblEkuNo.Name = "lblEkuNo";
            this.lblEkuNo.Size = new System.Drawing.Size(151, 24);
            this.lblEkuNo.TabIndex = 148;
            this.lblEkuNo.Text = "Ekü No";
            //
            // lblReceiptNo
            //
            this.lblReceiptNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblReceiptNo.Location = new System.Drawing.Point(6, 66);
            this.lblReceiptNo.Name = "lblReceiptNo";
            this.lblReceiptNo.Size = new System.Drawing.Size(151, 24);
            this.lblReceiptNo.TabIndex = 147;
            this.lblReceiptNo.Text = "Fiş No";
            //
            // lblZNo
            //
            this.lblZNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblZNo.Location = new System.Drawing.Point(6, 39);
            this.lblZNo.Name = "lblZNo";
            this.lblZNo.Size = new System.Drawing.Size(151, 24);
            this.lblZNo.TabIndex = 146;
            this.lblZNo.Text = "Z No";
            //
            // numericEkuNo
            //
            this.numericEkuNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numericEkuNo.Location = new System.Drawing.Point(294, 96);
            this.numericEkuNo.Maximum = new decimal(new int[] { 4000, 0, 0, 0 });
            this.numericEkuNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericEkuNo.Name = "numericEkuNo";
            this.numericEkuNo.Size = new System.Drawing.Size(155, 26);
            this.numericEkuNo.TabIndex = 145;
            this.numericEkuNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // numericReceiptNo
            //
            this.numericReceiptNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numericReceiptNo.Location = new System.Drawing.Point(293, 69);
            this.numericReceiptNo.Maximum = new decimal(new int[] { 65536, 0, 0, 0 });
            this.numericReceiptNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericReceiptNo.Name = "numericReceiptNo";
            this.numericReceiptNo.Size = new System.Drawing.Size(155, 26);
            this.numericReceiptNo.TabIndex = 144;
            this.numericReceiptNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // numerZNo
            //
            this.numerZNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerZNo.Location = new System.Drawing.Point(294, 40);
            this.numerZNo.Maximum = new decimal(new int[] { 256, 0, 0, 0 });
            this.numerZNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numerZNo.Name = "numerZNo";
            this.numerZNo.Size = new System.Drawing.Size(155, 26);
            this.numerZNo.TabIndex = 143;
            this.numerZNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // numerAmount
            //
            this.numerAmount.DecimalPlaces = 2;
            this.numerAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerAmount.Location = new System.Drawing.Point(293, 124);
            this.numerAmount.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numerAmount.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numerAmount.Name = "numerAmount";
            this.numerAmount.Size = new System.Drawing.Size(156, 26);
            this.numerAmount.TabIndex = 142;
            this.numerAmount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // lblAmount
            //
            this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblAmount.Location = new System.Drawing.Point(6, 123);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(151, 24);
            this.lblAmount.TabIndex = 141;
            this.lblAmount.Text = "Tutar";
            //
            // lblFCRSerialNumber
            //
            this.lblFCRSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblFCRSerialNumber.Location = new System.Drawing.Point(6, 12);
            this.lblFCRSerialNumber.Name = "lblFCRSerialNumber";
            this.lblFCRSerialNumber.Size = new System.Drawing.Size(151, 24);
            this.lblFCRSerialNumber.TabIndex = 139;
            this.lblFCRSerialNumber.Text = "OKC Seri No";
            //
            // lblKDV
            //
            this.lblKDV.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblKDV.Location = new System.Drawing.Point(6, 150);
            this.lblKDV.Name = "lblKDV";
            this.lblKDV.Size = new System.Drawing.Size(128, 24);
            this.lblKDV.TabIndex = 138;
            this.lblKDV.Text = "KDV";
            //
            // numerKDV
            //
            this.numerKDV.DecimalPlaces = 2;
            this.numerKDV.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerKDV.Location = new System.Drawing.Point(293, 151);
            this.numerKDV.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numerKDV.Name = "numerKDV";
            this.numerKDV.Size = new System.Drawing.Size(156, 26);
            this.numerKDV.TabIndex = 137;
            this.numerKDV.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // tabVoidBank
            //
            this.tabVoidBank.BackColor = System.Drawing.Color.RosyBrown;
            this.tabVoidBank.Controls.Add(this.lblVoidBankInfo);
            this.tabVoidBank.Controls.Add(this.btnBankVoid);
            this.tabVoidBank.Controls.Add(this.lblStanNo);
            this.tabVoidBank.Controls.Add(this.numerStanNo);
            this.tabVoidBank.Controls.Add(this.lblBatchNo);
            this.tabVoidBank.Controls.Add(this.numerBatchNo);
            this.tabVoidBank.Controls.Add(this.lblBankId);
            this.tabVoidBank.Controls.Add(this.numerBankId);
            this.tabVoidBank.Location = new System.Drawing.Point(4, 25);
            this.tabVoidBank.Name = "tabVoidBank";
            this.tabVoidBank.Padding = new System.Windows.Forms.Padding(3);
            this.tabVoidBank.Size = new System.Drawing.Size(953, 489);
            this.tabVoidBank.TabIndex = 1;
            this.tabVoidBank.Text = "Banka İptali";
            //
            // lblVoidBankInfo
            //
            this.lblVoidBankInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblVoidBankInfo.ForeColor = System.Drawing.Color.DimGray;
            this.lblVoidBankInfo.Location = new System.Drawing.Point(6, 200);
            this.lblVoidBankInfo.Name = "lblVoidBankInfo";
            this.lblVoidBankInfo.Size = new System.Drawing.Size(454, 46);
            this.lblVoidBankInfo.TabIndex = 56;
            this.lblVoidBankInfo.Text = "Banka İptali günsonu işleminden sonraki banka ödemeleri için uygulanır";
            this.lblVoidBankInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btnBankVoid
            //
            this.btnBankVoid.Location = new System.Drawing.Point(371, 142);
            this.btnBankVoid.Name = "btnBankVoid";
            this.btnBankVoid.Size = new System.Drawing.Size(90, 28);
            this.btnBankVoid.TabIndex = 55;
            this.btnBankVoid.Text = "Gönder";
            this.btnBankVoid.UseVisualStyleBackColor = true;
            this.btnBankVoid.Click += new System.EventHandler(this.btnBankVoid_Click);
            //
            // lblStanNo
            //
            this.lblStanNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblStanNo.Location = new System.Drawing.Point(6, 84);
            this.lblStanNo.Name = "lblStanNo";
            this.lblStanNo.Size = new System.Drawing.Size(162, 24);
            this.lblStanNo.TabIndex = 54;
            this.lblStanNo.Text = "Sıra No (Stan No)";
            //
            // numerStanNo
            //
            this.numerStanNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerStanNo.Location = new System.Drawing.Point(306, 84);
            this.numerStanNo.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numerStanNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numerStanNo.Name = "numerStanNo";
            this.numerStanNo.Size = new System.Drawing.Size(155, 26);
            this.numerStanNo.TabIndex = 53;
            this.numerStanNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // lblBatchNo
            //
            this.lblBatchNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBatchNo.Location = new System.Drawing.Point(6, 53);
            this.lblBatchNo.Name = "lblBatchNo";
            this.lblBatchNo.Size = new System.Drawing.Size(186, 24);
            this.lblBatchNo.TabIndex = 52;
            this.lblBatchNo.Text = "Grup No (Batch No)";
            //
            // numerBatchNo
            //
            this.numerBatchNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerBatchNo.Location = new System.Drawing.Point(306, 53);
            this.numerBatchNo.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numerBatchNo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numerBatchNo.Name = "numerBatchNo";
            this.numerBatchNo.Size = new System.Drawing.Size(154, 26);
            this.numerBatchNo.TabIndex = 51;
            this.numerBatchNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // lblBankId
            //
            this.lblBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBankId.Location = new System.Drawing.Point(6, 24);
            this.lblBankId.Name = "lblBankId";
            this.lblBankId.Size = new System.Drawing.Size(128, 24);
            this.lblBankId.TabIndex = 50;
            this.lblBankId.Text = "Banka Id";
            //
            // numerBankId
            //
            this.numerBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerBankId.Location = new System.Drawing.Point(306, 24);
            this.numerBankId.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numerBankId.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numerBankId.Name = "numerBankId";
            this.numerBankId.Size = new System.Drawing.Size(155, 26);
            this.numerBankId.TabIndex = 49;
            this.numerBankId.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // tabBankReturn
            //
            this.tabBankReturn.BackColor = System.Drawing.Color.RosyBrown;
            this.tabBankReturn.Controls.Add(this.btnBankReturn);
            this.tabBankReturn.Controls.Add(this.label1);
            this.tabBankReturn.Controls.Add(this.numerBankRetrunAmount);
            this.tabBankReturn.Controls.Add(this.lblBankReturnAmount);
            this.tabBankReturn.Controls.Add(this.txtBankReferenceNo);
            this.tabBankReturn.Controls.Add(this.lblBankReferenceNo);
            this.tabBankReturn.Controls.Add(this.lblReturnBankId);
            this.tabBankReturn.Controls.Add(this.numerReturnBankId);
            this.tabBankReturn.Location = new System.Drawing.Point(4, 25);
            this.tabBankReturn.Name = "tabBankReturn";
            this.tabBankReturn.Padding = new System.Windows.Forms.Padding(3);
            this.tabBankReturn.Size = new System.Drawing.Size(953, 489);
            this.tabBankReturn.TabIndex = 2;
            this.tabBankReturn.Text = "Banka İadesi";
            //
            // btnBankReturn
            //
            this.btnBankReturn.Location = new System.Drawing.Point(377, 146);
            this.btnBankReturn.Name = "btnBankReturn";
            this.btnBankReturn.Size = new System.Drawing.Size(90, 28);
            this.btnBankReturn.TabIndex = 62;
            this.btnBankReturn.Text = "Gönder";
            this.btnBankReturn.UseVisualStyleBackColor = true;
            this.btnBankReturn.Click += new System.EventHandler(this.btnBankReturn_Click);
            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(19, 218);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(454, 46);
            this.label1.TabIndex = 61;
            this.label1.Text = "Banka İadesi günsonu işleminden önceki banka ödemeleri için uygulanır";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // numerBankRetrunAmount
            //
            this.numerBankRetrunAmount.DecimalPlaces = 2;
            this.numerBankRetrunAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerBankRetrunAmount.Location = new System.Drawing.Point(312, 82);
            this.numerBankRetrunAmount.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numerBankRetrunAmount.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numerBankRetrunAmount.Name = "numerBankRetrunAmount";
            this.numerBankRetrunAmount.Size = new System.Drawing.Size(155, 26);
            this.numerBankRetrunAmount.TabIndex = 60;
            this.numerBankRetrunAmount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // lblBankReturnAmount
            //
            this.lblBankReturnAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBankReturnAmount.Location = new System.Drawing.Point(6, 85);
            this.lblBankReturnAmount.Name = "lblBankReturnAmount";
            this.lblBankReturnAmount.Size = new System.Drawing.Size(151, 24);
            this.lblBankReturnAmount.TabIndex = 59;
            this.lblBankReturnAmount.Text = "Tutar";
            //
            // txtBankReferenceNo
            //
            this.txtBankReferenceNo.BackColor = System.Drawing.Color.White;
            this.txtBankReferenceNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtBankReferenceNo.Location = new System.Drawing.Point(312, 50);
            this.txtBankReferenceNo.MaxLength = 12;
            this.txtBankReferenceNo.Name = "txtBankReferenceNo";
            this.txtBankReferenceNo.Size = new System.Drawing.Size(155, 26);
            this.txtBankReferenceNo.TabIndex = 58;
            //
            // lblBankReferenceNo
            //
            this.lblBankReferenceNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBankReferenceNo.Location = new System.Drawing.Point(6, 53);
            this.lblBankReferenceNo.Name = "lblBankReferenceNo";
            this.lblBankReferenceNo.Size = new System.Drawing.Size(197, 24);
            this.lblBankReferenceNo.TabIndex = 57;
            this.lblBankReferenceNo.Text = "İşlem Referans No (RRN)";
            //
            // lblReturnBankId
            //
            this.lblReturnBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblReturnBankId.Location = new System.Drawing.Point(6, 23);
            this.lblReturnBankId.Name = "lblReturnBankId";
            this.lblReturnBankId.Size = new System.Drawing.Size(128, 24);
            this.lblReturnBankId.TabIndex = 56;
            this.lblReturnBankId.Text = "Banka Id";
            //
            // numerReturnBankId
            //
            this.numerReturnBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerReturnBankId.Location = new System.Drawing.Point(313, 21);
            this.numerReturnBankId.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numerReturnBankId.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numerReturnBankId.Name = "numerReturnBankId";
            this.numerReturnBankId.Size = new System.Drawing.Size(155, 26);
            this.numerReturnBankId.TabIndex = 55;
            this.numerReturnBankId.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // DetCntrlReturn
            //
            this.Controls.Add(this.tabReturn);
            this.Name = "DetCntrlReturn";
            this.tabReturn.ResumeLayout(false);
            this.tabReturnReceipt.ResumeLayout(false);
            this.tabReturnReceipt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericEkuNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericReceiptNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerZNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerKDV)).EndInit();
            this.tabVoidBank.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numerStanNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBatchNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).EndInit();
            this.tabBankReturn.ResumeLayout(false);
            this.tabBankReturn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankRetrunAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerReturnBankId)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Intance of Return Detail Control
        /// </summary>
        public static DetCntrlReturn Intance()
        {
            // Created on first call; every later call returns the same control, so field values
            // persist between uses.
            if (thisIntance == null)
                thisIntance = new DetCntrlReturn();

            return thisIntance;
        }

        #endregion

        #region Button Events

        private void btnReturn_Click(object sender, EventArgs e)
        {
            ReturnReceipt retReceipt = GetReturnReceiptValue();
            // A null result means validation already failed and the user was told; nothing is
            // sent.
            if (retReceipt != null)
            {
                CoreApi.GetInstance().SendReturnReceipt(retReceipt);
            }
        }

        private void btnBankVoid_Click(object sender, EventArgs e)
        {
            BankRequest request = new BankRequest();

            // This handler sends operation type 2 and the refund handler sends 4. The other fields
            // differ to match.
            request.OperationType = 2;
            // The bank void is identified by bank id, batch and sequence number only, with no
            // amount or reference.
            request.AcquirerId = (int)this.numerBankId.Value;
            // Casting from decimal to int drops any fraction. The 1 to 999999 and 1 to 50 ranges
            // of these controls fit in an int.
            request.BatchNo = (int)this.numerBatchNo.Value;
            request.StanNo = (int)this.numerStanNo.Value;

            CoreApi.GetInstance().SendBankOpts(request);
        }

        private void btnBankReturn_Click(object sender, EventArgs e)
        {
            BankRequest request = new BankRequest();

            request.OperationType = 4;
            // The bank refund is identified by reference number and amount instead of batch and
            // sequence.
            request.AcquirerId = (int)this.numerReturnBankId.Value;
            // The reference text is sent as typed, with no length check beyond the text box's
            // 12-character MaxLength.
            request.ReferenceNr = this.txtBankReferenceNo.Text;
            // The amount keeps two decimal places. Its minimum is 0.01, because decimal 1 with
            // scale 2 from the 131072 flag is 0.01, and its maximum is 999999.
            request.Amount = this.numerBankRetrunAmount.Value;

            CoreApi.GetInstance().SendBankOpts(request);
        }

        #endregion

        #region Get Values

        /// <summary>
        /// Get Return Receipt Value
        /// </summary>
        public ReturnReceipt GetReturnReceiptValue()
        {
            // A new ReturnReceipt is built on each call, so nothing from a rejected attempt
            // carries over.
            ReturnReceipt returnReceipt = new ReturnReceipt();
            // The serial number must be exactly 11 characters. MaxLength caps it at 11, so this
            // rejects shorter or empty input.
            if (this.txtFcrSerialNumber.TextLength != 11)
            {
                InputConfirm.ShowMessage("İŞLEM BAŞARISIZ", "EKSİK SERİ NUMARASI.");
                // Returns null on any validation failure after showing the message, so callers
                // must check for null before sending.
                return null;
            }
            // The values stay within the control ranges set in InitializeComponent: Z no 1 to 256,
            // receipt no 1 to 65536, and the EKÜ value 1 to 4000.
            returnReceipt.ReturnReceiptBlock.ZNo = (int)this.numerZNo.Value;
            returnReceipt.ReturnReceiptBlock.ReceiptNo = (int)this.numericReceiptNo.Value;
            returnReceipt.ReturnReceiptBlock.EruNo = (int)this.numericEkuNo.Value;
            returnReceipt.ReturnReceiptBlock.TermSerialNo = this.txtFcrSerialNumber.Text;

            // A failure while adding custom messages is swallowed. The receipt is still checked
            // and returned with whatever messages were added before the failure.
            try
            {
                string[] lines = this.txtDescription.Lines;
                int number = 1;

                // The condition 2 * i < lines.Length runs the loop once per started pair. Three
                // lines give i = 0 and 1, and an empty text box gives no iterations and so no
                // custom messages.
                for (int i = 0; 2 * i < lines.Length; i++)
                {
                    // Description lines are joined in pairs, each padded to 24 characters, so one
                    // custom message holds up to 48 characters. For lines "A", "B", "C", message 1
                    // is "A" and "B" each padded to 24, and message 2 is "C" padded to 24.
                    string messageLine = lines[(2 * i)].PadRight(24);
                    if (lines.Length > (2 * i + 1))
                    {
                        // PadRight pads but never cuts. A 30-character line stays 30 characters,
                        // and the text box allows up to 40, so one message can be longer than 48
                        // characters.
                        messageLine = messageLine + lines[(2 * i + 1)].PadRight(24);
                    }
                    // Message numbers start at 1 and rise by one per pair of lines, not per line.
                    returnReceipt.PutCustomMessage(number, messageLine);
                    number++;
                }
            }
            catch
            {
            }

            // VAT has no minimum set, so it may be 0, while the amount is at least 0.01. A 0.01
            // amount with zero VAT therefore passes the check below.
            returnReceipt.ReceiptVat = this.numerKDV.Value;
            returnReceipt.ReceiptAmount = this.numerAmount.Value;
            // The amount must be strictly greater than the VAT. An amount of 10.00 with VAT of
            // 10.00 is rejected, as is any VAT above the amount.
            if (returnReceipt.ReceiptAmount <= returnReceipt.ReceiptVat)
            {
                InputConfirm.ShowMessage("İŞLEM BAŞARISIZ", "Tutar Kdv'den büyük olmalı.");
                return null;
            }
            // This point is reached only when both the serial length check and the amount-over-VAT
            // check have passed.
            return returnReceipt;
        }

        #endregion
    }

}
