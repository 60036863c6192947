/*
 * Collects a bank operation request in a dialog: an operation type from two fixed items, a bank id
 * of 1 to 50, a reference of at most 12 characters and an amount with two decimal places. Choosing
 * a type changes the smallest allowed amount. GetValue turns the chosen item's leading digit into
 * the operation type and fills a BankRequest with the fields that type uses.
 */
using System;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    public class InputBankOperation : InputAbsParent
    {
        private Label lblReferenceNo;
        private Label lblBankId;
        private NumericUpDown numerBankId;
        private Label lblOperationType;
        private TextBox txtReferenceNo;
        private Label lblAmount;
        private ComboBox cmbOpTypes;
        private NumericUpDown numerAmount;

        public InputBankOperation()
        {
            InitializeComponent();
            // Selecting index 0 fires SelectedIndexChanged, which sets the amount minimum for the
            // first type.
            cmbOpTypes.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            this.lblReferenceNo = new System.Windows.Forms.Label();
            this.lblBankId = new System.Windows.Forms.Label();
            this.numerBankId = new System.Windows.Forms.NumericUpDown();
            this.lblOperationType = new System.Windows.Forms.Label();
            this.txtReferenceNo = new System.Windows.Forms.TextBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.numerAmount = new System.Windows.Forms.NumericUpDown();
            this.cmbOpTypes = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(196, 159);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(278, 159);
            // 
            // lblReferenceNo
            // 
            this.lblReferenceNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblReferenceNo.Location = new System.Drawing.Point(12, 86);
            this.lblReferenceNo.Name = "lblReferenceNo";
            this.lblReferenceNo.Size = new System.Drawing.Size(151, 24);
            this.lblReferenceNo.TabIndex = 51;
            this.lblReferenceNo.Text = "İşlem Referans No";
            // 
            // lblBankId
            // 
            this.lblBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBankId.Location = new System.Drawing.Point(12, 56);
            this.lblBankId.Name = "lblBankId";
            this.lblBankId.Size = new System.Drawing.Size(128, 24);
            this.lblBankId.TabIndex = 42;
            this.lblBankId.Text = "Bank Id";
            // 
            // numerBankId
            // 
            this.numerBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerBankId.Location = new System.Drawing.Point(198, 54);
            this.numerBankId.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numerBankId.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerBankId.Name = "numerBankId";
            this.numerBankId.Size = new System.Drawing.Size(155, 26);
            this.numerBankId.TabIndex = 41;
            this.numerBankId.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblOperationType
            // 
            this.lblOperationType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblOperationType.Location = new System.Drawing.Point(12, 24);
            this.lblOperationType.Name = "lblOperationType";
            this.lblOperationType.Size = new System.Drawing.Size(128, 24);
            this.lblOperationType.TabIndex = 38;
            this.lblOperationType.Text = "İşlem Tipi";
            // 
            // txtReferenceNo
            // 
            this.txtReferenceNo.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.txtReferenceNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtReferenceNo.Location = new System.Drawing.Point(197, 83);
            this.txtReferenceNo.MaxLength = 12;
            this.txtReferenceNo.Name = "txtReferenceNo";
            this.txtReferenceNo.Size = new System.Drawing.Size(155, 26);
            this.txtReferenceNo.TabIndex = 52;
            // 
            // lblAmount
            // 
            this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblAmount.Location = new System.Drawing.Point(12, 118);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(151, 24);
            this.lblAmount.TabIndex = 53;
            this.lblAmount.Text = "Tutar";
            // 
            // numerAmount
            // 
            this.numerAmount.DecimalPlaces = 2;
            this.numerAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerAmount.Location = new System.Drawing.Point(197, 115);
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
            this.numerAmount.Size = new System.Drawing.Size(155, 26);
            this.numerAmount.TabIndex = 54;
            this.numerAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbOpTypes
            // 
            this.cmbOpTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOpTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.cmbOpTypes.FormattingEnabled = true;
            this.cmbOpTypes.Items.AddRange(new object[] {
            "6-Ön Provizyon",
            "7-Ön Provizyon Kapama"});
            this.cmbOpTypes.Location = new System.Drawing.Point(198, 24);
            this.cmbOpTypes.Name = "cmbOpTypes";
            this.cmbOpTypes.Size = new System.Drawing.Size(154, 24);
            this.cmbOpTypes.TabIndex = 55;
            this.cmbOpTypes.SelectedIndexChanged += new System.EventHandler(this.cmbOpTypesSelectedIndexChanged);
            // 
            // InputBankOperation
            // 
            this.ClientSize = new System.Drawing.Size(365, 192);
            this.Controls.Add(this.cmbOpTypes);
            this.Controls.Add(this.numerAmount);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.txtReferenceNo);
            this.Controls.Add(this.lblReferenceNo);
            this.Controls.Add(this.lblBankId);
            this.Controls.Add(this.numerBankId);
            this.Controls.Add(this.lblOperationType);
            this.Name = "InputBankOperation";
            this.Controls.SetChildIndex(this.lblOperationType, 0);
            this.Controls.SetChildIndex(this.numerBankId, 0);
            this.Controls.SetChildIndex(this.lblBankId, 0);
            this.Controls.SetChildIndex(this.lblReferenceNo, 0);
            this.Controls.SetChildIndex(this.txtReferenceNo, 0);
            this.Controls.SetChildIndex(this.btnSubmit, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblAmount, 0);
            this.Controls.SetChildIndex(this.numerAmount, 0);
            this.Controls.SetChildIndex(this.cmbOpTypes, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The comparison uses the exact item text, so renaming that item in InitializeComponent
        /// also needs this string changed, or closing falls back to the 0.01 minimum.
        /// </summary>
        private void cmbOpTypesSelectedIndexChanged(object sender, EventArgs e)
        {
            // Closing allows 0.00 as the amount, while every other type keeps a minimum of 0.01.
            // Scale 131072 means 2 decimal places, so 1 represents 0.01.
            if( cmbOpTypes.SelectedItem.Equals("7-Ön Provizyon Kapama") )
            {
                numerAmount.Minimum = new decimal(new int[] { 0, 0, 0, 131072 });
            }
            else
            {
                numerAmount.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            }
        }

        public BankRequest GetValue()
        {
            BankRequest bankRequest = new BankRequest();
            // The control allows only whole values from 1 to 50, so the cast keeps the value as
            // shown.
            bankRequest.AcquirerId = (int)numerBankId.Value;
            // The operation type is the first character of the item text as a digit. For example,
            // "6-Ön Provizyon" gives '6' - 48 = 6. A new item must keep a single leading digit.
            bankRequest.OperationType = Convert.ToString(cmbOpTypes.SelectedItem)[0] - 48;
            // A type with no case here leaves ReferenceNr and Amount unassigned on the returned
            // request.
            switch( bankRequest.OperationType )
            {
                case 4:
                    bankRequest.ReferenceNr = txtReferenceNo.Text;
                    bankRequest.Amount = numerAmount.Value;
                    break;
                case 6:
                    bankRequest.Amount = numerAmount.Value;
                    break;
                // Closing sends the reference and the amount. Opening (6) sends only the amount.
                case 7:
                    bankRequest.ReferenceNr = txtReferenceNo.Text;
                    bankRequest.Amount = numerAmount.Value;
                    break;
            }

            return bankRequest;
        }

    }
}
