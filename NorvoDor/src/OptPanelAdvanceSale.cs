/*
 * Collects input for an advance sale in a panel: customer name and surname, title, an ID number
 * and an amount. Each read-only property returns its control's current contents at the moment it
 * is read. The name, surname and title boxes uppercase what is typed.
 */
using System.Windows.Forms;

namespace NorvoDor
{
    public class OptPanelAdvanceSale : OptionPanel
    {
        private Label lblCustomerName;
        /// <summary>
        /// This box shares the first row with txtCustomerSurname, and the single label covers both.
        /// </summary>
        private TextBox txtCustomerName;
        private TextBox txtCustomerSurname;
        private Label lblTitle;
        private TextBox txtTitle;
        private Label lblSSN;
        private TextBox txtSSN;
        private Label lblAmount;
        private NumericUpDown numerAmount;

        #region OwnVariables

        public string CustomerName { get { return this.txtCustomerName.Text; } }

        public string CustomerSurname { get { return this.txtCustomerSurname.Text; } }

        public string Title { get { return this.txtTitle.Text; } }

        /// <summary>
        /// Up to 11 characters. Unlike the name fields it is not uppercased, and nothing forces
        /// digits.
        /// </summary>
        public string SSNNumber { get { return this.txtSSN.Text; } }

        /// <summary>
        /// Always within 0.01 to 999999 with two decimals. Minimum is built as 1 with scale 2
        /// (131072 = 2 &lt;&lt; 16), i.e. 0.01; the start value is 1.00.
        /// </summary>
        public decimal Amount { get { return this.numerAmount.Value; } }

        #endregion

        #region Operations

        public OptPanelAdvanceSale()
        {
            InitializeComponent();
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// BeginInit and EndInit wrap the spinner setup so that its Minimum, Maximum and Value are
        /// checked together once EndInit runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSSN = new System.Windows.Forms.TextBox();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtCustomerSurname = new System.Windows.Forms.TextBox();
            this.lblSSN = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.numerAmount = new System.Windows.Forms.NumericUpDown();
            this.lblAmount = new System.Windows.Forms.Label();
            this.txtCustomerName = new System.Windows.Forms.TextBox();
            this.lblCustomerName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).BeginInit();
            this.SuspendLayout();
            //
            // txtSSN
            //
            this.txtSSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtSSN.Location = new System.Drawing.Point(112, 47);
            this.txtSSN.MaxLength = 11;
            this.txtSSN.Name = "txtSSN";
            this.txtSSN.Size = new System.Drawing.Size(197, 20);
            this.txtSSN.TabIndex = 58;
            //
            // txtTitle
            //
            this.txtTitle.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtTitle.Location = new System.Drawing.Point(112, 25);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(197, 20);
            this.txtTitle.TabIndex = 56;
            //
            // txtCustomerSurname
            //
            this.txtCustomerSurname.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtCustomerSurname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtCustomerSurname.Location = new System.Drawing.Point(244, 3);
            this.txtCustomerSurname.Name = "txtCustomerSurname";
            this.txtCustomerSurname.Size = new System.Drawing.Size(65, 20);
            this.txtCustomerSurname.TabIndex = 54;
            //
            // lblSSN
            //
            this.lblSSN.Location = new System.Drawing.Point(3, 50);
            this.lblSSN.Name = "lblSSN";
            this.lblSSN.Size = new System.Drawing.Size(112, 20);
            this.lblSSN.TabIndex = 57;
            this.lblSSN.Text = "TCKN/VKN";
            //
            // lblTitle
            //
            this.lblTitle.Location = new System.Drawing.Point(3, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(103, 20);
            this.lblTitle.TabIndex = 55;
            this.lblTitle.Text = "Title";
            //
            // numerAmount
            //
            this.numerAmount.DecimalPlaces = 2;
            this.numerAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.numerAmount.Location = new System.Drawing.Point(112, 69);
            this.numerAmount.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numerAmount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numerAmount.Name = "numerAmount";
            this.numerAmount.Size = new System.Drawing.Size(197, 21);
            this.numerAmount.TabIndex = 60;
            this.numerAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            //
            // lblAmount
            //
            this.lblAmount.Location = new System.Drawing.Point(3, 73);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(103, 24);
            this.lblAmount.TabIndex = 59;
            this.lblAmount.Text = "Tutar";
            //
            // txtCustomerName
            //
            this.txtCustomerName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtCustomerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtCustomerName.Location = new System.Drawing.Point(112, 3);
            this.txtCustomerName.Name = "txtCustomerName";
            this.txtCustomerName.Size = new System.Drawing.Size(129, 20);
            this.txtCustomerName.TabIndex = 52;
            //
            // lblCustomerName
            //
            this.lblCustomerName.Location = new System.Drawing.Point(3, 6);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new System.Drawing.Size(103, 24);
            this.lblCustomerName.TabIndex = 51;
            this.lblCustomerName.Text = "Müşteri Adı/Soyadı";
            //
            // OptPanelAdvanceSale
            //
            this.Controls.Add(this.txtSSN);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.txtCustomerSurname);
            this.Controls.Add(this.lblSSN);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.numerAmount);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.txtCustomerName);
            this.Controls.Add(this.lblCustomerName);
            this.Name = "OptPanelAdvanceSale";
            this.Size = new System.Drawing.Size(320, 104);
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
