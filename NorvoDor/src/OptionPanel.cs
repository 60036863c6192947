/*
 * Option panels built as UserControls: OptionPanel only sets a shared background and size, while
 * OptPanelServiceSale lays out an amount box, a serial number field and a firm name field and
 * exposes their current values through read-only properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoDor
{
    public class OptionPanel : UserControl
    {
        public OptionPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            // 
            // OptionPanel
            // 
            this.SuspendLayout();
            this.BackColor = Color.RosyBrown;
            this.Name = "OptionPanel";
            this.Size = new Size(310, 85);
            this.ResumeLayout(false);
        }
    }

    public class OptPanelServiceSale : OptionPanel
    {
        private TextBox txtFirmName;
        private Label lblSerialNumber;
        private Label lblTransferringAmount;
        private TextBox txtSerialNumber;
        private NumericUpDown numerTransferringAmount;
        private Label lblFirmName;

        public OptPanelServiceSale()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Read straight from the numeric box, which keeps two decimal places and stays within its
        /// designer Minimum and Maximum.
        /// </summary>
        public Decimal TransferringAmount
        {
            get
            {
                return this.numerTransferringAmount.Value;
            }
        }
        public String FirmName
        {
            get
            {
                return this.txtFirmName.Text;
            }
        }

        public String SerialNumber
        {
            get
            {
                return this.txtSerialNumber.Text;
            }
        }

        private void InitializeComponent()
        {
            this.txtFirmName = new System.Windows.Forms.TextBox();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblTransferringAmount = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.lblFirmName = new System.Windows.Forms.Label();
            this.numerTransferringAmount = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numerTransferringAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFirmName
            // 
            this.txtFirmName.Location = new System.Drawing.Point(109, 56);
            this.txtFirmName.MaxLength = 12;
            this.txtFirmName.Name = "txtFirmName";
            this.txtFirmName.Size = new System.Drawing.Size(195, 20);
            this.txtFirmName.TabIndex = 28;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblSerialNumber.Location = new System.Drawing.Point(3, 30);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(100, 21);
            this.lblSerialNumber.TabIndex = 26;
            this.lblSerialNumber.Text = "Tesisat No/TCKN";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTransferringAmount
            // 
            this.lblTransferringAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblTransferringAmount.Location = new System.Drawing.Point(3, 3);
            this.lblTransferringAmount.Name = "lblTransferringAmount";
            this.lblTransferringAmount.Size = new System.Drawing.Size(100, 21);
            this.lblTransferringAmount.TabIndex = 25;
            this.lblTransferringAmount.Text = "Aktarılan Tutar";
            this.lblTransferringAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(109, 31);
            this.txtSerialNumber.MaxLength = 11;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(195, 20);
            this.txtSerialNumber.TabIndex = 29;
            // 
            // lblFirmName
            // 
            this.lblFirmName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblFirmName.Location = new System.Drawing.Point(3, 55);
            this.lblFirmName.Name = "lblFirmName";
            this.lblFirmName.Size = new System.Drawing.Size(100, 21);
            this.lblFirmName.TabIndex = 30;
            this.lblFirmName.Text = "Firma Adı";
            this.lblFirmName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerTransferringAmount
            // 
            this.numerTransferringAmount.DecimalPlaces = 2;
            this.numerTransferringAmount.Location = new System.Drawing.Point(109, 5);
            this.numerTransferringAmount.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            131072});
            this.numerTransferringAmount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numerTransferringAmount.Name = "numerTransferringAmount";
            this.numerTransferringAmount.Size = new System.Drawing.Size(195, 20);
            this.numerTransferringAmount.TabIndex = 31;
            this.numerTransferringAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numerTransferringAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            // 
            // OptPanelServiceSale
            // 
            this.BackColor = System.Drawing.Color.RosyBrown;
            this.Controls.Add(this.numerTransferringAmount);
            this.Controls.Add(this.lblFirmName);
            this.Controls.Add(this.txtFirmName);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblTransferringAmount);
            this.Controls.Add(this.txtSerialNumber);
            this.Name = "OptPanelServiceSale";
            this.Size = new System.Drawing.Size(310, 81);
            ((System.ComponentModel.ISupportInitialize)(this.numerTransferringAmount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
