/*
 * Dialog that collects a bank payment request: an amount with two decimal places, plus a bank id,
 * currency code, installment count and operation type. Each optional field is paired with a
 * checkbox that starts checked. Editing a number unchecks its box, and GetValue copies only the
 * fields whose boxes are unchecked into a new BankPayment.
 */
using System;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    public class InputBank:InputAbsParent
    {
        private Label lblAmount;
        private NumericUpDown numerAmount;
        private Label lblBankId;
        private NumericUpDown numerBankId;
        private Label lblCurrencyCode;
        private NumericUpDown numerCurrencyCode;
        private CheckBox chkBankId;
        private CheckBox chkCurrenyCode;
        private CheckBox chkInstallment;
        private Label lblInstallment;
        private NumericUpDown numerInstallment;
        private CheckBox chkOpType;
        private Label lblOpType;
        private NumericUpDown numerOpType;

        public InputBank()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maximum is set before Value so that a default above the old limit is accepted.
        /// defaultValue must still lie between the 0.01 minimum and maxVal, or NumericUpDown
        /// throws.
        /// </summary>
        public void SetCustoms(decimal defaultValue, decimal maxVal)
        {
            numerAmount.Maximum = maxVal;
            numerAmount.Value = defaultValue;
        }


        public BankPayment GetValue()
        {
            BankPayment bc = new BankPayment();
            bc.Amount = this.numerAmount.Value;

            if (!this.chkBankId.Checked)
            {
                bc.AcquirerId = (int)this.numerBankId.Value;
            }
            if (!this.chkCurrenyCode.Checked)
            {
                bc.CurrencyCode = (int)this.numerCurrencyCode.Value;
            }

            if (!this.chkInstallment.Checked)
            {
                bc.Installment = (int)this.numerInstallment.Value;
            }

            if (!this.chkOpType.Checked)
            {
                bc.OperationType = (int)this.numerOpType.Value;
            }
            else
            {
                bc.OperationType = 0;
            }
           
            return bc;

        }

        private void InitializeComponent()
        {
            this.lblAmount = new System.Windows.Forms.Label();
            this.numerAmount = new System.Windows.Forms.NumericUpDown();
            this.lblBankId = new System.Windows.Forms.Label();
            this.numerBankId = new System.Windows.Forms.NumericUpDown();
            this.lblCurrencyCode = new System.Windows.Forms.Label();
            this.numerCurrencyCode = new System.Windows.Forms.NumericUpDown();
            this.chkBankId = new System.Windows.Forms.CheckBox();
            this.chkCurrenyCode = new System.Windows.Forms.CheckBox();
            this.chkInstallment = new System.Windows.Forms.CheckBox();
            this.lblInstallment = new System.Windows.Forms.Label();
            this.numerInstallment = new System.Windows.Forms.NumericUpDown();
            this.chkOpType = new System.Windows.Forms.CheckBox();
            this.lblOpType = new System.Windows.Forms.Label();
            this.numerOpType = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerCurrencyCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerInstallment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerOpType)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(202, 180);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(283, 180);
            // 
            // lblAmount
            // 
            this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblAmount.Location = new System.Drawing.Point(4, 9);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(128, 24);
            this.lblAmount.TabIndex = 22;
            this.lblAmount.Text = "Tutar";
            // 
            // numerAmount
            // 
            this.numerAmount.DecimalPlaces = 2;
            this.numerAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerAmount.Location = new System.Drawing.Point(138, 7);
            this.numerAmount.Maximum = new decimal(new int[] {
            40000,
            0,
            0,
            0});
            this.numerAmount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numerAmount.Name = "numerAmount";
            this.numerAmount.Size = new System.Drawing.Size(116, 26);
            this.numerAmount.TabIndex = 21;
            this.numerAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblBankId
            // 
            this.lblBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBankId.Location = new System.Drawing.Point(4, 41);
            this.lblBankId.Name = "lblBankId";
            this.lblBankId.Size = new System.Drawing.Size(128, 24);
            this.lblBankId.TabIndex = 26;
            this.lblBankId.Text = "Bank Id";
            // 
            // numerBankId
            // 
            this.numerBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerBankId.Location = new System.Drawing.Point(138, 39);
            this.numerBankId.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numerBankId.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerBankId.Name = "numerBankId";
            this.numerBankId.Size = new System.Drawing.Size(116, 26);
            this.numerBankId.TabIndex = 25;
            this.numerBankId.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerBankId.ValueChanged += new System.EventHandler(this.numerBankId_ValueChanged);
            // 
            // lblCurrencyCode
            // 
            this.lblCurrencyCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblCurrencyCode.Location = new System.Drawing.Point(3, 72);
            this.lblCurrencyCode.Name = "lblCurrencyCode";
            this.lblCurrencyCode.Size = new System.Drawing.Size(128, 24);
            this.lblCurrencyCode.TabIndex = 28;
            this.lblCurrencyCode.Text = "Döviz Kodu";
            // 
            // numerCurrencyCode
            // 
            this.numerCurrencyCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerCurrencyCode.Location = new System.Drawing.Point(137, 70);
            this.numerCurrencyCode.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numerCurrencyCode.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerCurrencyCode.Name = "numerCurrencyCode";
            this.numerCurrencyCode.Size = new System.Drawing.Size(116, 26);
            this.numerCurrencyCode.TabIndex = 27;
            this.numerCurrencyCode.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerCurrencyCode.ValueChanged += new System.EventHandler(this.numerCurrencyCode_ValueChanged);
            // 
            // chkBankId
            // 
            this.chkBankId.AutoSize = true;
            this.chkBankId.Checked = true;
            this.chkBankId.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBankId.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.chkBankId.Location = new System.Drawing.Point(261, 41);
            this.chkBankId.Name = "chkBankId";
            this.chkBankId.Size = new System.Drawing.Size(98, 22);
            this.chkBankId.TabIndex = 29;
            this.chkBankId.Text = "Farketmez";
            this.chkBankId.UseVisualStyleBackColor = true;
            // 
            // chkCurrenyCode
            // 
            this.chkCurrenyCode.AutoSize = true;
            this.chkCurrenyCode.Checked = true;
            this.chkCurrenyCode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCurrenyCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.chkCurrenyCode.Location = new System.Drawing.Point(259, 72);
            this.chkCurrenyCode.Name = "chkCurrenyCode";
            this.chkCurrenyCode.Size = new System.Drawing.Size(98, 22);
            this.chkCurrenyCode.TabIndex = 30;
            this.chkCurrenyCode.Text = "Farketmez";
            this.chkCurrenyCode.UseVisualStyleBackColor = true;
            // 
            // chkInstallment
            // 
            this.chkInstallment.AutoSize = true;
            this.chkInstallment.Checked = true;
            this.chkInstallment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInstallment.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.chkInstallment.Location = new System.Drawing.Point(260, 104);
            this.chkInstallment.Name = "chkInstallment";
            this.chkInstallment.Size = new System.Drawing.Size(98, 22);
            this.chkInstallment.TabIndex = 33;
            this.chkInstallment.Text = "Farketmez";
            this.chkInstallment.UseVisualStyleBackColor = true;
            // 
            // lblInstallment
            // 
            this.lblInstallment.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblInstallment.Location = new System.Drawing.Point(4, 104);
            this.lblInstallment.Name = "lblInstallment";
            this.lblInstallment.Size = new System.Drawing.Size(128, 24);
            this.lblInstallment.TabIndex = 32;
            this.lblInstallment.Text = "Taksit Sayısı";
            // 
            // numerInstallment
            // 
            this.numerInstallment.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerInstallment.Location = new System.Drawing.Point(138, 102);
            this.numerInstallment.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numerInstallment.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerInstallment.Name = "numerInstallment";
            this.numerInstallment.Size = new System.Drawing.Size(116, 26);
            this.numerInstallment.TabIndex = 31;
            this.numerInstallment.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerInstallment.ValueChanged += new System.EventHandler(this.numerInstallment_ValueChanged);
            // 
            // chkOpType
            // 
            this.chkOpType.AutoSize = true;
            this.chkOpType.Checked = true;
            this.chkOpType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.chkOpType.Location = new System.Drawing.Point(260, 134);
            this.chkOpType.Name = "chkOpType";
            this.chkOpType.Size = new System.Drawing.Size(98, 22);
            this.chkOpType.TabIndex = 36;
            this.chkOpType.Text = "Farketmez";
            this.chkOpType.UseVisualStyleBackColor = true;
            // 
            // lblOpType
            // 
            this.lblOpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblOpType.Location = new System.Drawing.Point(4, 134);
            this.lblOpType.Name = "lblOpType";
            this.lblOpType.Size = new System.Drawing.Size(128, 24);
            this.lblOpType.TabIndex = 35;
            this.lblOpType.Text = "İşlem Tipi";
            // 
            // numerOpType
            // 
            this.numerOpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.numerOpType.Location = new System.Drawing.Point(138, 132);
            this.numerOpType.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numerOpType.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerOpType.Name = "numerOpType";
            this.numerOpType.Size = new System.Drawing.Size(116, 26);
            this.numerOpType.TabIndex = 34;
            this.numerOpType.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerOpType.ValueChanged += new System.EventHandler(this.numerOpType_ValueChanged);
            // 
            // InputBank
            // 
            this.ClientSize = new System.Drawing.Size(373, 208);
            this.Controls.Add(this.chkOpType);
            this.Controls.Add(this.lblOpType);
            this.Controls.Add(this.numerOpType);
            this.Controls.Add(this.chkInstallment);
            this.Controls.Add(this.lblInstallment);
            this.Controls.Add(this.numerInstallment);
            this.Controls.Add(this.chkCurrenyCode);
            this.Controls.Add(this.chkBankId);
            this.Controls.Add(this.lblCurrencyCode);
            this.Controls.Add(this.numerCurrencyCode);
            this.Controls.Add(this.lblBankId);
            this.Controls.Add(this.numerBankId);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.numerAmount);
            this.Name = "InputBank";
            this.Controls.SetChildIndex(this.btnSubmit, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.numerAmount, 0);
            this.Controls.SetChildIndex(this.lblAmount, 0);
            this.Controls.SetChildIndex(this.numerBankId, 0);
            this.Controls.SetChildIndex(this.lblBankId, 0);
            this.Controls.SetChildIndex(this.numerCurrencyCode, 0);
            this.Controls.SetChildIndex(this.lblCurrencyCode, 0);
            this.Controls.SetChildIndex(this.chkBankId, 0);
            this.Controls.SetChildIndex(this.chkCurrenyCode, 0);
            this.Controls.SetChildIndex(this.numerInstallment, 0);
            this.Controls.SetChildIndex(this.lblInstallment, 0);
            this.Controls.SetChildIndex(this.chkInstallment, 0);
            this.Controls.SetChildIndex(this.numerOpType, 0);
            this.Controls.SetChildIndex(this.lblOpType, 0);
            this.Controls.SetChildIndex(this.chkOpType, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numerAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerBankId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerCurrencyCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerInstallment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerOpType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These handlers are attached after each initial Value is set, so construction leaves
        /// every box checked. Any later change, even back to 1, unchecks the box.
        /// </summary>
        private void numerBankId_ValueChanged(object sender, EventArgs e)
        {
            this.chkBankId.Checked = false;
        }

        private void numerCurrencyCode_ValueChanged(object sender, EventArgs e)
        {
            this.chkCurrenyCode.Checked = false;
        }

        private void numerInstallment_ValueChanged(object sender, EventArgs e)
        {
            this.chkInstallment.Checked = false;
            // Changing installments from 1 to 6 sets operation type to 3, and its handler then
            // unchecks chkOpType. If operation type already held 3, no event fires and its box
            // keeps its state.
            this.numerOpType.Value = 3;
        }

        private void numerOpType_ValueChanged(object sender, EventArgs e)
        {
            this.chkOpType.Checked = false;
        }



             
    }
}
