/*
 * Shows a pairing dialog that holds vendor details, merchant, terminal and register numbers, and
 * the register's IP and port, and pairs the program with that register. The constructor fills the
 * vendor fields from the shared VendorInfo, and loading the form fills IP and port from the last
 * pairing kept by CoreApi. On submit, CheckInputs checks the codes, writes the form back into
 * VendorInfo, saves it and passes it to SetVendorInfo, which either raises OnVendorInfoChanged or
 * creates CoreApi itself. Only when all of that returns 0 does PairWithDevice call PairWithCr and
 * show the result in a modal InputConfirm dialog. Intance keeps one shared form in a static field.
 */
using System;
using IntegrationCore;
using System.Windows.Forms;

namespace NorvoDor
{
    public class InputService : InputAbsParent
    {
        private TextBox txtVendorName;
        private Label lblSerial;
        private Label lblVendorName;
        private TextBox txtSerial;
        private TextBox txtModel;
        private Label lblModel;
        private Label lblMerchantId;
        private Label lblTerminalNumber;
        private TextBox txtMerchantNr;
        private TextBox txtTerminalCode;
        private NumericUpDown numerRegisterNr;
        private Label lblRegisterNr;
        private NumericUpDown numerDevicePort;
        private TextBox txtDeviceIp;
        private Label lblPort;
        private Label lblDeviceIp;
        private CheckBox chkOldGMP;
        /// <summary>
        /// Holds the one form that Intance hands out; it is set on first use and never cleared
        /// here.
        /// </summary>
        private static InputService thisIntance = null;
        /// <summary>
        /// Raised by SetVendorInfo in place of creating CoreApi directly, so a subscriber takes
        /// over that step.
        /// </summary>
        public event VendorEventHandler OnVendorInfoChanged;

        /// <summary>
        /// These values from VendorInfo replace the designer's sample texts. CashierCode must be at
        /// least 1, the control's Minimum, or the assignment throws.
        /// </summary>
        public InputService()
        {
            // Must run first, since it creates the controls that the following lines fill in and
            // that the designer gave sample texts.
            InitializeComponent();
            VendorInfo vendorInfo = VendorInfo.Instance();
            txtSerial.Text = vendorInfo.ExtDevSerial;
            txtModel.Text = vendorInfo.ExtDevModel;
            txtVendorName.Text = vendorInfo.VendorName;
            txtTerminalCode.Text = vendorInfo.TerminalCode;
            txtMerchantNr.Text = vendorInfo.MerchantCode;
            // The designer sets no Maximum here, so the control keeps its default upper bound of
            // 100, and a larger CashierCode also throws.
            numerRegisterNr.Value = vendorInfo.CashierCode;

            ToolTip toolTips = new ToolTip();
            toolTips.SetToolTip(lblDeviceIp, "Yazarkasanın IP numarası");
            toolTips.SetToolTip(txtDeviceIp, "Yazarkasanın IP numarası");
            toolTips.SetToolTip(lblPort, "Yazarkasa üzerinde eşleşme anında girilen port numarası");
            toolTips.SetToolTip(numerDevicePort, "Yazarkasa üzerinde eşleşme anında girilen port numarası");
        }

        /// <summary>
        /// Lazy single instance with no locking, so create it from the UI thread.
        /// </summary>
        public static InputService Intance()
        {
            if (thisIntance == null)
            {
                thisIntance = new InputService();
            }
            return thisIntance;
        }

        /// <summary>
        /// Publishes the current VendorInfo without reading the form, so a handler attached after
        /// construction can receive it.
        /// </summary>
        public void InitializeVendorInfo()
        {
            VendorInfo vendorInfo = VendorInfo.Instance();
            SetVendorInfo(vendorInfo);
        }

        private void InitializeComponent()
        {
            this.txtVendorName = new System.Windows.Forms.TextBox();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblVendorName = new System.Windows.Forms.Label();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblMerchantId = new System.Windows.Forms.Label();
            this.lblTerminalNumber = new System.Windows.Forms.Label();
            this.txtMerchantNr = new System.Windows.Forms.TextBox();
            this.txtTerminalCode = new System.Windows.Forms.TextBox();
            this.numerRegisterNr = new System.Windows.Forms.NumericUpDown();
            this.lblRegisterNr = new System.Windows.Forms.Label();
            this.numerDevicePort = new System.Windows.Forms.NumericUpDown();
            this.txtDeviceIp = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblDeviceIp = new System.Windows.Forms.Label();
            this.chkOldGMP = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numerRegisterNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerDevicePort)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(114, 249);
            this.btnCancel.Text = "Kapat";
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(195, 249);
            this.btnSubmit.Text = "Eşleştir";
            // 
            // txtVendorName
            // 
            this.txtVendorName.Location = new System.Drawing.Point(147, 83);
            this.txtVendorName.Name = "txtVendorName";
            this.txtVendorName.Size = new System.Drawing.Size(120, 21);
            this.txtVendorName.TabIndex = 9;
            this.txtVendorName.Text = "Alrelix - Test";
            // 
            // lblSerial
            // 
            this.lblSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblSerial.Location = new System.Drawing.Point(7, 108);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(120, 20);
            this.lblSerial.TabIndex = 8;
            this.lblSerial.Text = "Harici Cihaz Seri No";
            // 
            // lblVendorName
            // 
            this.lblVendorName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblVendorName.Location = new System.Drawing.Point(7, 85);
            this.lblVendorName.Name = "lblVendorName";
            this.lblVendorName.Size = new System.Drawing.Size(120, 20);
            this.lblVendorName.TabIndex = 7;
            this.lblVendorName.Text = "Firma Adı";
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(147, 105);
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.Size = new System.Drawing.Size(120, 21);
            this.txtSerial.TabIndex = 12;
            this.txtSerial.Text = "12345678";
            // 
            // txtModel
            // 
            this.txtModel.Location = new System.Drawing.Point(147, 127);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(120, 21);
            this.txtModel.TabIndex = 14;
            this.txtModel.Text = "Test-001";
            // 
            // lblModel
            // 
            this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblModel.Location = new System.Drawing.Point(7, 130);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(120, 20);
            this.lblModel.TabIndex = 13;
            this.lblModel.Text = "Harici Cihaz Modeli";
            // 
            // lblMerchantId
            // 
            this.lblMerchantId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblMerchantId.Location = new System.Drawing.Point(7, 171);
            this.lblMerchantId.Name = "lblMerchantId";
            this.lblMerchantId.Size = new System.Drawing.Size(120, 20);
            this.lblMerchantId.TabIndex = 15;
            this.lblMerchantId.Text = "İşyeri No:";
            // 
            // lblTerminalNumber
            // 
            this.lblTerminalNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblTerminalNumber.Location = new System.Drawing.Point(7, 193);
            this.lblTerminalNumber.Name = "lblTerminalNumber";
            this.lblTerminalNumber.Size = new System.Drawing.Size(120, 20);
            this.lblTerminalNumber.TabIndex = 16;
            this.lblTerminalNumber.Text = "Terminal No:";
            // 
            // txtMerchantNr
            // 
            this.txtMerchantNr.Location = new System.Drawing.Point(147, 167);
            this.txtMerchantNr.MaxLength = 8;
            this.txtMerchantNr.Name = "txtMerchantNr";
            this.txtMerchantNr.Size = new System.Drawing.Size(120, 21);
            this.txtMerchantNr.TabIndex = 17;
            this.txtMerchantNr.Text = "12345678";
            // 
            // txtTerminalCode
            // 
            this.txtTerminalCode.Location = new System.Drawing.Point(147, 190);
            this.txtTerminalCode.MaxLength = 8;
            this.txtTerminalCode.Name = "txtTerminalCode";
            this.txtTerminalCode.Size = new System.Drawing.Size(120, 21);
            this.txtTerminalCode.TabIndex = 18;
            this.txtTerminalCode.Text = "12345678";
            // 
            // numerRegisterNr
            // 
            this.numerRegisterNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.numerRegisterNr.Location = new System.Drawing.Point(147, 213);
            this.numerRegisterNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numerRegisterNr.Name = "numerRegisterNr";
            this.numerRegisterNr.Size = new System.Drawing.Size(120, 21);
            this.numerRegisterNr.TabIndex = 22;
            this.numerRegisterNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblRegisterNr
            // 
            this.lblRegisterNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblRegisterNr.Location = new System.Drawing.Point(7, 211);
            this.lblRegisterNr.Name = "lblRegisterNr";
            this.lblRegisterNr.Size = new System.Drawing.Size(120, 20);
            this.lblRegisterNr.TabIndex = 21;
            this.lblRegisterNr.Text = "Kasa No:";
            this.lblRegisterNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numerDevicePort
            // 
            this.numerDevicePort.Location = new System.Drawing.Point(147, 35);
            this.numerDevicePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numerDevicePort.Name = "numerDevicePort";
            this.numerDevicePort.Size = new System.Drawing.Size(120, 21);
            this.numerDevicePort.TabIndex = 30;
            // 
            // txtDeviceIp
            // 
            this.txtDeviceIp.Location = new System.Drawing.Point(147, 12);
            this.txtDeviceIp.Name = "txtDeviceIp";
            this.txtDeviceIp.Size = new System.Drawing.Size(120, 21);
            this.txtDeviceIp.TabIndex = 29;
            // 
            // lblPort
            // 
            this.lblPort.Location = new System.Drawing.Point(5, 37);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(120, 20);
            this.lblPort.TabIndex = 28;
            this.lblPort.Text = "Sunucu Port";
            // 
            // lblDeviceIp
            // 
            this.lblDeviceIp.Location = new System.Drawing.Point(5, 14);
            this.lblDeviceIp.Name = "lblDeviceIp";
            this.lblDeviceIp.Size = new System.Drawing.Size(120, 20);
            this.lblDeviceIp.TabIndex = 27;
            this.lblDeviceIp.Text = "Sunucu IP";
            // 
            // chkOldGMP
            // 
            this.chkOldGMP.AutoSize = true;
            this.chkOldGMP.Location = new System.Drawing.Point(8, 252);
            this.chkOldGMP.Name = "chkOldGMP";
            this.chkOldGMP.Size = new System.Drawing.Size(80, 19);
            this.chkOldGMP.TabIndex = 31;
            this.chkOldGMP.Text = "Eski GMP";
            this.chkOldGMP.UseVisualStyleBackColor = true;
            // 
            // InputService
            // 
            this.ClientSize = new System.Drawing.Size(283, 284);
            this.Controls.Add(this.chkOldGMP);
            this.Controls.Add(this.numerDevicePort);
            this.Controls.Add(this.txtDeviceIp);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblDeviceIp);
            this.Controls.Add(this.numerRegisterNr);
            this.Controls.Add(this.lblRegisterNr);
            this.Controls.Add(this.txtTerminalCode);
            this.Controls.Add(this.txtMerchantNr);
            this.Controls.Add(this.lblTerminalNumber);
            this.Controls.Add(this.lblMerchantId);
            this.Controls.Add(this.txtModel);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.txtVendorName);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.lblVendorName);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "InputService";
            this.Load += new System.EventHandler(this.InputService_Load);
            this.Controls.SetChildIndex(this.lblVendorName, 0);
            this.Controls.SetChildIndex(this.lblSerial, 0);
            this.Controls.SetChildIndex(this.txtVendorName, 0);
            this.Controls.SetChildIndex(this.txtSerial, 0);
            this.Controls.SetChildIndex(this.lblModel, 0);
            this.Controls.SetChildIndex(this.txtModel, 0);
            this.Controls.SetChildIndex(this.lblMerchantId, 0);
            this.Controls.SetChildIndex(this.lblTerminalNumber, 0);
            this.Controls.SetChildIndex(this.txtMerchantNr, 0);
            this.Controls.SetChildIndex(this.txtTerminalCode, 0);
            this.Controls.SetChildIndex(this.lblRegisterNr, 0);
            this.Controls.SetChildIndex(this.numerRegisterNr, 0);
            this.Controls.SetChildIndex(this.btnSubmit, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblDeviceIp, 0);
            this.Controls.SetChildIndex(this.lblPort, 0);
            this.Controls.SetChildIndex(this.txtDeviceIp, 0);
            this.Controls.SetChildIndex(this.numerDevicePort, 0);
            this.Controls.SetChildIndex(this.chkOldGMP, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numerRegisterNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numerDevicePort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Runs the two digit checks, copies the form into the shared VendorInfo, saves it and
        /// republishes it. Each step runs only while ret is still 0. Returns 0 on success, -1 from
        /// a failed check, a failed save or any exception.
        /// </summary>
        private int CheckInputs()
        {
            int ret = 0;
            try
            {
                VendorInfo vendorInfo = VendorInfo.Instance();

                // Once one check fails, the later ones are skipped, so the user sees at most one
                // error dialog per submit.
                ret = (ret == 0) ? CheckAllNumeric(txtMerchantNr.Text, "İşyeri No rakamlardan oluşmalı") : ret;
                // Runs only if the merchant number passed, for example "12a45678" stops at the
                // first check and this line keeps -1.
                ret = (ret == 0) ? CheckAllNumeric(txtTerminalCode.Text, "Terminal No rakamlardan oluşmalı") : ret;

                if (ret == 0)
                {
                    vendorInfo.ExtDevSerial = txtSerial.Text;
                    vendorInfo.ExtDevModel = txtModel.Text;
                    vendorInfo.VendorName = txtVendorName.Text;
                    // Only the codes are trimmed, and the digit check ran on the untrimmed text.
                    // So a code with spaces, such as " 123", is rejected before the trim is ever
                    // reached.
                    vendorInfo.MerchantCode = txtMerchantNr.Text.Trim();
                    vendorInfo.TerminalCode = txtTerminalCode.Text.Trim();
                    // The control has no decimal places and a range of 1 to 100, so the cast keeps
                    // the number shown.
                    vendorInfo.CashierCode = (int)numerRegisterNr.Value;
                }

                if (ret == 0)
                {
                    // A nonzero result from Save skips SetVendorInfo and goes back to
                    // OnSubmitForm, which then does not pair.
                    ret = vendorInfo.Save();
                }

                if (ret == 0)
                {
                    // Publishing comes before pairing, so with no subscriber CoreApi is recreated
                    // from the saved values before PairWithDevice fetches it.
                    SetVendorInfo(vendorInfo);
                }
            }
            catch { ret = -1; }

            return ret;
        }

        private void InputService_Load(object sender, EventArgs e)
        {
            // Prefills IP and port from the last pairing. Assigning Value throws if the stored
            // port is outside 0..65535.
            PairData lastPair = CoreApi.GetInstance().GetLastPairInfo();
            // Null means no earlier pairing, so the IP stays empty and the port keeps its initial
            // value of 0.
            if( lastPair != null )
            {
                txtDeviceIp.Text = lastPair.DeviceIp;
                numerDevicePort.Value = lastPair.Port;
            }
        }

        protected override void OnSubmitForm()
        {
            if (CheckInputs() == 0)
            {
                PairWithDevice();
            }
        }

        private void PairWithDevice()
        {
            PairResult pairResult;
            CoreApi coreApi = CoreApi.GetInstance();
            // The IP text is passed as typed, with no format check here, and the checkbox picks
            // the older protocol mode by its third argument.
            pairResult = coreApi.PairWithCr(txtDeviceIp.Text, (int)numerDevicePort.Value, chkOldGMP.Checked);
            // An error code of 0 still counts as a failure when no fiscal id comes back. FiscalId
            // must be non-null here.
            if( pairResult.ErrorCode != 0 || pairResult.FiscalId.Length == 0 )
            {
                // When the error code is 0 but no fiscal id came back, this message still reports
                // code 0.
                ShowMessage("Sonuç", "Eşleşme başarısız, hata kodu : " + pairResult.ErrorCode);
                return;
            }

            ShowMessage("Sonuç", pairResult.FiscalId + " seri nolu cihazla eşleşme tamamlanmıştır");
        }

        /// <summary>
        /// Accepts only ASCII '0'..'9'. An empty string passes and returns 0. On the first bad
        /// character it shows a dialog and returns -1.
        /// </summary>
        private int CheckAllNumeric(string strToBeChecked, string errorMessage)
        {
            int ret = 0;

            // Scans left to right and stops at the first bad character, for example "12a45678"
            // fails at index 2 and shows one dialog.
            for (int index = 0; index < strToBeChecked.Length; index++)
            {
                if (strToBeChecked[index] < '0' || strToBeChecked[index] > '9')
                {
                    ShowMessage("Hata", errorMessage);
                    ret = -1;
                    break;
                }
            }

            return ret;
        }

        private void ShowMessage(string caption, string message)
        {
            // ShowDialog blocks until the user closes the dialog, and using disposes it
            // afterwards.
            using (InputConfirm form = new InputConfirm())
            {
                form.SetCustoms(caption, message);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// With no subscriber, CoreApi is created directly from serial, vendor name and model. With
        /// a subscriber attached, creating it is left to that handler.
        /// </summary>
        private void SetVendorInfo(VendorInfo vendorInfo)
        {
            // Every handler attached to the event receives the same VendorInfo instance, not a
            // copy made here.
            if( OnVendorInfoChanged != null )
            {
                OnVendorInfoChanged(vendorInfo);
            }
            else
            {
                CoreApi.CreateInstance(vendorInfo.ExtDevSerial, vendorInfo.VendorName, vendorInfo.ExtDevModel);
            }
        }

    }
}
