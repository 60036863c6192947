/*
 * Provides the panel of miscellaneous operations: each button or checkbox handler gathers any
 * needed input through modal dialogs, calls the shared CoreApi instance, and writes any output
 * into the rtbResult text box. Intance lazily creates one static panel and returns it on later
 * calls. The X, Z and Z-detail handlers build a fresh HeadBlock from the VendorInfo singleton on
 * every click. The Z detail view is laid out in fixed-width columns that rely on the monospaced
 * Courier New font given to rtbResult.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    public class DetCntrlOther : DetailControl
    {
        private Button btnFiscalRef, btnOpenKeyLock, btnLockKeys;
        private Label lblResultDetail;
        /// <summary>
        /// Shared output pane: the fiscal reference, Z detail, transaction file and bank operation
        /// handlers each overwrite its text rather than add to earlier results.
        /// </summary>
        private RichTextBox rtbResult;
        private Button btnXReport, btnZReport, btnZDetail;
        private Button btnLogin, btnLogout, btnPrintSlip, btnGraphicLogo, btnTranFile;
        private CheckBox chkOldCr;
        private Button btnOpenDrawer, btnBankOpts;

        /// <summary>
        /// Holds the single panel handed out by Intance and stays null until the first call.
        /// </summary>
        private static DetCntrlOther thisIntance = null;
        public DetCntrlOther()
        {
            this.SetTitle("Diğer İşlemler");
            InitializeComponent();

            // Styling must come after InitializeComponent, because the button fields are null
            // until it creates them and SetOtherButtonStyle dereferences its argument.
            this.SetOtherButtonStyle(btnFiscalRef); this.SetOtherButtonStyle(btnOpenKeyLock); this.SetOtherButtonStyle(btnLockKeys);
            this.SetOtherButtonStyle(btnXReport); this.SetOtherButtonStyle(btnZReport); this.SetOtherButtonStyle(btnZDetail);
            this.SetOtherButtonStyle(btnLogin); this.SetOtherButtonStyle(btnLogout); this.SetOtherButtonStyle(btnPrintSlip);
            this.SetOtherButtonStyle(btnGraphicLogo); this.SetOtherButtonStyle(btnTranFile); this.SetOtherButtonStyle(btnOpenDrawer);
            this.SetOtherButtonStyle(btnBankOpts);
        }

        /// <summary>
        /// First gives the button a 14-point font, then calls the inherited SetButtonStyle.
        /// </summary>
        private void SetOtherButtonStyle(Button btnOther)
        {
            btnOther.Font = new Font("Microsoft Sans Serif", 14);
            SetButtonStyle(btnOther);
        }

        /// <summary>
        /// Creates the panel on the first call and returns that same object on every later call, so
        /// state such as the rtbResult contents carries over between uses.
        /// </summary>
        public static DetCntrlOther Intance()
        {
            if (thisIntance == null)
                thisIntance = new DetCntrlOther();
            return thisIntance;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnFiscalRef = new System.Windows.Forms.Button();
            this.btnOpenKeyLock = new System.Windows.Forms.Button();
            this.btnLockKeys = new System.Windows.Forms.Button();
            this.lblResultDetail = new System.Windows.Forms.Label();
            this.rtbResult = new System.Windows.Forms.RichTextBox();
            this.btnXReport = new System.Windows.Forms.Button();
            this.btnZReport = new System.Windows.Forms.Button();
            this.btnZDetail = new System.Windows.Forms.Button();
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnLogout = new System.Windows.Forms.Button();
            this.btnPrintSlip = new System.Windows.Forms.Button();
            this.btnGraphicLogo = new System.Windows.Forms.Button();
            this.btnTranFile = new System.Windows.Forms.Button();
            this.chkOldCr = new System.Windows.Forms.CheckBox();
            this.btnOpenDrawer = new System.Windows.Forms.Button();
            this.btnBankOpts = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // btnFiscalRef
            this.btnFiscalRef.Location = new System.Drawing.Point(13, 6);
            this.btnFiscalRef.Name = "btnFiscalRef";
            this.btnFiscalRef.Size = new System.Drawing.Size(128, 61);
            this.btnFiscalRef.TabIndex = 9;
            this.btnFiscalRef.Text = "Mali Referans";
            this.btnFiscalRef.UseVisualStyleBackColor = true;
            this.btnFiscalRef.Click += new System.EventHandler(this.btnFiscalRef_Click);

            // btnOpenKeyLock
            this.btnOpenKeyLock.Location = new System.Drawing.Point(308, 5);
            this.btnOpenKeyLock.Name = "btnOpenKeyLock";
            this.btnOpenKeyLock.Size = new System.Drawing.Size(128, 62);
            this.btnOpenKeyLock.TabIndex = 13;
            this.btnOpenKeyLock.Text = "Tuş Kilidi Aç";
            this.btnOpenKeyLock.UseVisualStyleBackColor = true;
            this.btnOpenKeyLock.Click += new System.EventHandler(this.btnOpenKeyLock_Click);

            // btnLockKeys
            this.btnLockKeys.Location = new System.Drawing.Point(161, 6);
            this.btnLockKeys.Name = "btnLockKeys";
            this.btnLockKeys.Size = new System.Drawing.Size(128, 62);
            this.btnLockKeys.TabIndex = 12;
            this.btnLockKeys.Text = "Tuşları Kilitle";
            this.btnLockKeys.UseVisualStyleBackColor = true;
            this.btnLockKeys.Click += new System.EventHandler(this.btnLockKeys_Click);

            // lblResultDetail
            this.lblResultDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblResultDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9);
            this.lblResultDetail.Location = new System.Drawing.Point(558, 6);
            this.lblResultDetail.Name = "lblResultDetail";
            this.lblResultDetail.Size = new System.Drawing.Size(384, 23);
            this.lblResultDetail.TabIndex = 14;
            this.lblResultDetail.Text = "Sonuç Detayı:";

            // rtbResult
            this.rtbResult.BackColor = System.Drawing.Color.RosyBrown;
            this.rtbResult.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.rtbResult.Location = new System.Drawing.Point(459, 34);
            this.rtbResult.Name = "rtbResult";
            this.rtbResult.Size = new System.Drawing.Size(483, 548);
            this.rtbResult.TabIndex = 15;
            this.rtbResult.Text = "";

            // btnXReport
            this.btnXReport.Location = new System.Drawing.Point(161, 73);
            this.btnXReport.Name = "btnXReport";
            this.btnXReport.Size = new System.Drawing.Size(128, 64);
            this.btnXReport.TabIndex = 16;
            this.btnXReport.Text = "X Raporu";
            this.btnXReport.UseVisualStyleBackColor = true;
            this.btnXReport.Click += new System.EventHandler(this.btnXReport_Click);

            // btnZReport
            this.btnZReport.Location = new System.Drawing.Point(308, 73);
            this.btnZReport.Name = "btnZReport";
            this.btnZReport.Size = new System.Drawing.Size(128, 64);
            this.btnZReport.TabIndex = 17;
            this.btnZReport.Text = "Z Raporu";
            this.btnZReport.UseVisualStyleBackColor = true;
            this.btnZReport.Click += new System.EventHandler(this.btnZReport_Click);

            // btnZDetail
            this.btnZDetail.Location = new System.Drawing.Point(13, 73);
            this.btnZDetail.Name = "btnZDetail";
            this.btnZDetail.Size = new System.Drawing.Size(128, 64);
            this.btnZDetail.TabIndex = 18;
            this.btnZDetail.Text = "Z Detayı";
            this.btnZDetail.UseVisualStyleBackColor = true;
            this.btnZDetail.Click += new System.EventHandler(this.btnZDetail_Click);

            // btnLogin
            this.btnLogin.Location = new System.Drawing.Point(13, 143);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(128, 62);
            this.btnLogin.TabIndex = 19;
            this.btnLogin.Text = "Kasiyer Girişi";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);

            // btnLogout
            this.btnLogout.Location = new System.Drawing.Point(161, 143);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(128, 62);
            this.btnLogout.TabIndex = 20;
            this.btnLogout.Text = "Kasiyer Çıkışı";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);

            // btnPrintSlip
            this.btnPrintSlip.Location = new System.Drawing.Point(308, 143);
            this.btnPrintSlip.Name = "btnPrintSlip";
            this.btnPrintSlip.Size = new System.Drawing.Size(128, 62);
            this.btnPrintSlip.TabIndex = 21;
            this.btnPrintSlip.Text = "Slip Yazdır";
            this.btnPrintSlip.UseVisualStyleBackColor = true;
            this.btnPrintSlip.Click += new System.EventHandler(this.btnPrintSlip_Click);

            // btnGraphicLogo
            this.btnGraphicLogo.Location = new System.Drawing.Point(13, 211);
            this.btnGraphicLogo.Name = "btnGraphicLogo";
            this.btnGraphicLogo.Size = new System.Drawing.Size(128, 62);
            this.btnGraphicLogo.TabIndex = 23;
            this.btnGraphicLogo.Text = "Grafik Logo";
            this.btnGraphicLogo.UseVisualStyleBackColor = true;
            this.btnGraphicLogo.Click += new System.EventHandler(this.btnGraphicLogo_Click);

            // btnTranFile
            this.btnTranFile.Location = new System.Drawing.Point(161, 211);
            this.btnTranFile.Name = "btnTranFile";
            this.btnTranFile.Size = new System.Drawing.Size(128, 64);
            this.btnTranFile.TabIndex = 24;
            this.btnTranFile.Text = "Hareket Dosyası";
            this.btnTranFile.UseVisualStyleBackColor = true;
            this.btnTranFile.Click += new System.EventHandler(this.btnTranFile_Click);

            // chkOldCr
            this.chkOldCr.AutoSize = true;
            this.chkOldCr.Location = new System.Drawing.Point(13, 556);
            this.chkOldCr.Name = "chkOldCr";
            this.chkOldCr.Size = new System.Drawing.Size(100, 17);
            this.chkOldCr.TabIndex = 26;
            this.chkOldCr.Text = "CashReg Modu";
            this.chkOldCr.UseVisualStyleBackColor = true;
            this.chkOldCr.CheckedChanged += new System.EventHandler(this.chkOldCr_CheckedChanged);

            // btnOpenDrawer
            this.btnOpenDrawer.Location = new System.Drawing.Point(308, 211);
            this.btnOpenDrawer.Name = "btnOpenDrawer";
            this.btnOpenDrawer.Size = new System.Drawing.Size(128, 64);
            this.btnOpenDrawer.TabIndex = 28;
            this.btnOpenDrawer.Text = "Çekmeceyi Aç";
            this.btnOpenDrawer.UseVisualStyleBackColor = true;
            this.btnOpenDrawer.Click += new System.EventHandler(this.btnOpenDrawer_Click);

            // btnBankOpts
            this.btnBankOpts.Location = new System.Drawing.Point(13, 281);
            this.btnBankOpts.Name = "btnBankOpts";
            this.btnBankOpts.Size = new System.Drawing.Size(128, 64);
            this.btnBankOpts.TabIndex = 29;
            this.btnBankOpts.Text = "Banka İşlemleri";
            this.btnBankOpts.UseVisualStyleBackColor = true;
            this.btnBankOpts.Click += new System.EventHandler(this.btnBankOpts_Click);

            // DetCntrlOther
            this.Controls.Add(this.btnBankOpts);
            this.Controls.Add(this.btnOpenDrawer);
            this.Controls.Add(this.chkOldCr);
            this.Controls.Add(this.btnTranFile);
            this.Controls.Add(this.btnGraphicLogo);
            this.Controls.Add(this.btnPrintSlip);
            this.Controls.Add(this.btnLogout);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnZDetail);
            this.Controls.Add(this.btnZReport);
            this.Controls.Add(this.btnXReport);
            this.Controls.Add(this.rtbResult);
            this.Controls.Add(this.lblResultDetail);
            this.Controls.Add(this.btnOpenKeyLock);
            this.Controls.Add(this.btnLockKeys);
            this.Controls.Add(this.btnFiscalRef);
            this.Name = "DetCntrlOther";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void btnFiscalRef_Click(object sender, EventArgs e)
        {
            var fiscal = CoreApi.GetInstance().GetFiscalReference();
            // If fiscal is null, the first property read throws and the box ends as "Mali
            // Bilgiler: " followed by the error line; text already written stays visible.
            try
            {
                rtbResult.Text = "";
                rtbResult.Text += "Mali Bilgiler: \n";
                rtbResult.Text += "Seri No: "     + fiscal.FiscalId + "\n";
                rtbResult.Text += "Z No   : "     + fiscal.LastZNo  + "\n";
                rtbResult.Text += "Fiş No : "     + fiscal.LastDocNo + "\n";
                rtbResult.Text += "\n";
                rtbResult.Text += "Version Bilgileri: \n";
                rtbResult.Text += "Kdv Versiyon   : "    + fiscal.VatGrpVersion  + "\n";
                rtbResult.Text += "Kısım Versiyon : "    + fiscal.SectionVersion + "\n";
                rtbResult.Text += "Ürün Versiyon  : "    + fiscal.ProductVersion + "\n";
                rtbResult.Text += "\n";
                rtbResult.Text += 
                    "Satış Referans Numarası: " + fiscal.SaleReferenceNr    + "\n";
                rtbResult.Text += "\n";

                rtbResult.Text += "Banka Bilgileri: \n";
                // Each bank entry gets its name, a blank line, then the acquirer id followed by
                // two newlines, so entries are separated by an empty line.
                for (int i = 0; i < fiscal.BankInfo.Count; i++)
                {
                    rtbResult.Text += "Banka Adı: "    + fiscal.BankInfo[i].BankName   + "\n";
                    rtbResult.Text += "\n";
                    rtbResult.Text += "Acquirer Id: "  + fiscal.BankInfo[i].AcqId      + "\n\n";
                }
            }
            catch
            {
                rtbResult.Text += "\n Hata Oluştu";
            }
        }

        private void btnLockKeys_Click(object sender, EventArgs e)
        {
            // Passing true locks the keys; the open-lock handler below makes the same call with
            // false.
            CoreApi.GetInstance().KeyLock(true);
        }

        private void btnOpenKeyLock_Click(object sender, EventArgs e)
        {
            CoreApi.GetInstance().KeyLock(false);
        }

        /// <summary>
        /// Builds the header for the X, Z and Z-detail requests from the VendorInfo singleton; a
        /// merchant or terminal code that Convert.ToInt32 cannot convert throws here, and the
        /// exception reaches the calling click handler.
        /// </summary>
        private HeadBlock GetHeadItems()
        {
            var vendor	= VendorInfo.Instance();
            var head	= new HeadBlock();
            head.RegisterNumber	= vendor.CashierCode;
            head.MerchantCode	= Convert.ToInt32(vendor.MerchantCode);
            head.TerminalCode	= Convert.ToInt32(vendor.TerminalCode);
            return head;
        }

        private void btnXReport_Click(object sender, EventArgs e)
        {
            // The header is rebuilt on every click, so vendor changes made elsewhere apply to the
            // next report.
            HeadBlock head	= GetHeadItems();
            CoreApi.GetInstance().PrintXReport(head);
        }

        private void btnZReport_Click(object sender, EventArgs e)
        {
            HeadBlock head = GetHeadItems();
            CoreApi.GetInstance().PrintZReport(head);
        }

        private void btnZDetail_Click(object sender, EventArgs e)
        {
            InputNumeric nmInput = new InputNumeric();
            nmInput.SetCustoms("Z Numarası", -1, 4000, 0);
            // Cancelling the dialog skips the request; the dialog is disposed in either case.
            if (nmInput.ShowDialog() == DialogResult.OK)
            {
                HeadBlock head	    = GetHeadItems();
                int zNo             = (int)nmInput.GetValue();
                ZResponse response  = CoreApi.GetInstance().GetZDetail(zNo, head, zNo);
                ZDetail zDetail     = response.ZBlock;
                // Any exception while formatting is swallowed silently, leaving whatever text was
                // already written in the box.
                try
                {
                    rtbResult.Text  = " Z DETAYI\n";
                    // Dates print as day.month.year hour:minute; D4 pads a count to four digits,
                    // so receipt 27 shows as 0027.
                    rtbResult.Text += string.Format("Z Tarihi : {0:dd.MM.yyyy HH:mm}\n", zDetail.ZDate);
                    rtbResult.Text += string.Format("Fiş No   : {0:D4}     Z No    : {1:D4}\n", zDetail.ReceiptNo, zDetail.ZNo);
                    rtbResult.Text += string.Format("İndirim  : {0:D4}     Tutar   : {1:0.00}\n", zDetail.DiscountEntry, zDetail.DiscountTotal);
                    rtbResult.Text += string.Format("Arttırım : {0:D4}     Tutar   : {1:0.00}\n", zDetail.SurchargeEntry, zDetail.SurchargeTotal);

                    rtbResult.Text += "KISIM SATIŞLARI\n";
                    // The loop count comes from SectionTotals and the same index reads
                    // SectionNames, so the names list must be at least as long; otherwise the
                    // index error is swallowed below and the output stops at this section.
                    for (int i = 0; i < zDetail.SectionTotals.Count; i++)
                        rtbResult.Text += string.Format("  {0,-20} : {1:0.00}\n", zDetail.SectionNames[i], zDetail.SectionTotals[i]);

                    rtbResult.Text += "KDV DAĞILIMI\n";
                    // The header row also goes through GetVatLine, so titles and values share the
                    // same column widths.
                    rtbResult.Text += GetVatLine("KDV Grubu", "Satış", "KDV");
                    // VatRates and Vats are read at each VatTotals index; rates print as two-digit
                    // percentages, so 8 becomes %08, and amounts get a leading * and two decimals,
                    // so 1234.5 becomes *1234.50.
                    for (int i = 0; i < zDetail.VatTotals.Count; i++)
                        rtbResult.Text += GetVatLine(
                            string.Format("%{0:D2}", zDetail.VatRates[i]),
                            string.Format("*{0:0.00}", zDetail.VatTotals[i]),
                            string.Format("*{0:0.00}", zDetail.Vats[i]));

                    rtbResult.Text += "\nÖDEMELER\n";
                    rtbResult.Text += string.Format("Nakit   : {0:0.00}   Kredi   : {1:0.00}\n", zDetail.CashPayment, zDetail.CreditPayment);

                    // The foreign-currency section is printed only when at least one exchange
                    // payment exists.
                    if (zDetail.ExchangePayments.Count > 0)
                    {
                        rtbResult.Text += "\nDÖVİZ ÖDEMELERİ\n";
                        rtbResult.Text += GetExchangeLine("Döviz Adı", "Dvz Ödeme", "TL Karşılığı");
                        for (int i = 0; i < zDetail.ExchangePayments.Count; i++)
                            rtbResult.Text += GetExchangeLine(
                                zDetail.ExchangeNames[i],
                                string.Format("*{0:0.00}", zDetail.ExchangePayments[i]),
                                string.Format("*{0:0.00}", zDetail.ExchangeInCash[i]));
                    }
                }
                catch
                {
                }
            }
            nmInput.Dispose();
        }

        /// <summary>
        /// Builds one fixed-width row: a leading space, the group left-aligned in 10 characters,
        /// then sale and VAT right-aligned in 20 and 10, giving 41 characters before the newline;
        /// longer values are not cut and push the later columns right.
        /// </summary>
        private string GetVatLine(string strVatGrp, string strSale, string strVat)
        {
            return string.Format(" {0,-10}{1,20}{2,10}\n", strVatGrp, strSale, strVat);
        }

        private string GetExchangeLine(string strName, string strExcAmount, string strCashAmount)
        {
            // Uses the same scheme as GetVatLine with widths of 20 left-aligned, then 15 and 10
            // right-aligned, giving 46 characters per row.
            return string.Format(" {0,-20}{1,15}{2,10}\n", strName, strExcAmount, strCashAmount);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            InputNumeric nmInput = new InputNumeric();
            nmInput.SetCustoms("Kasiyer No", 1, 128, 0);
            // The password dialog opens only after the cashier number is confirmed; cancelling
            // either dialog means LogIn is never called.
            if (nmInput.ShowDialog() == DialogResult.OK)
            {
                InputText passwInput = new InputText();
                passwInput.SetCustoms("Şifre", 10, true);
                if (passwInput.ShowDialog() == DialogResult.OK)
                {
                    string passw = passwInput.GetValue();
                    int cashierCode = (int)nmInput.GetValue();
                    CoreApi.GetInstance().LogIn(cashierCode, passw);
                }
                passwInput.Dispose();
            }
            nmInput.Dispose();
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            CoreApi.GetInstance().LogOut();
        }

        private void btnPrintSlip_Click(object sender, EventArgs e)
        {
            // An empty list goes to the dialog; after OK, the list returned by GetMessages
            // replaces it.
            List<string> lines                      = new List<string>();
            InputLines slipInput                    = new InputLines();
            slipInput.SetMessages(lines, 10, true);
            // Cancelling the dialog sends nothing.
            if (slipInput.ShowDialog() == DialogResult.OK)
            {
                lines                               = slipInput.GetMessages();
                List<LineStyle> formats             = slipInput.GetFormats();
                SlipInfo slipInfo                   = new SlipInfo();

                // formats is indexed by the position in lines. Both skip the empty rows, so each
                // line keeps its own row's style.
                for (int i = 0; i < lines.Count; i++)
                {
                    var line = lines[i];
                    if (line.Length > 0)
                    {
                        // Lines over 24 characters are cut to their first 24, so a 30-character
                        // line loses its last 6; empty lines are skipped and never sent.
                        if (line.Length > 24)
                            line                    = line.Substring(0, 24);
                        slipInfo.Lines.Add(new SlipLine(line, formats[i]));
                    }
                }

                CoreApi.GetInstance().SendSlip(slipInfo);
            }
        }

        private void btnGraphicLogo_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDlg              = new OpenFileDialog();
            // DefaultExt does not filter the file list; it is only added when a typed name has no
            // extension, so any file can be chosen and its path is passed on unchanged.
            openDlg.DefaultExt                  = ".bmp";
            openDlg.InitialDirectory            = AppDomain.CurrentDomain.BaseDirectory;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                string filePath                 = openDlg.FileName;
                CoreApi.GetInstance().SendGraphicsLogo(filePath);
            }
        }

        private void btnTranFile_Click(object sender, EventArgs e)
        {
            InputNumeric nInput                 = new InputNumeric();
            nInput.SetCustoms("Z Numarası", -1, 4000, 0);
            if (nInput.ShowDialog() == DialogResult.OK)
            {
                int zNo                         = (int)nInput.GetValue();
                // The returned text replaces the whole contents of the box.
                rtbResult.Text                  = CoreApi.GetInstance().GetTranFile(zNo);
            }
            nInput.Dispose();
        }

        private void btnBankOpts_Click(object sender, EventArgs e)
        {
            InputBankOperation bankInput        = new InputBankOperation();
            if (bankInput.ShowDialog() == DialogResult.OK)
            {
                BankRequest request             = bankInput.GetValue();
                var response                    = CoreApi.GetInstance().SendBankOpts(request);
                rtbResult.Text                  = "";
                // A ResponseError of 0 is reported as success, and any other value as failure.
                rtbResult.Text                  = string.Format("İşlem sonucu: {0}\n", response.ResponseError == 0 ? "Başarılı" : "Başarısız");
                // The provision code is added only for a successful request whose OperationType
                // equals 6.
                if (response.ResponseError == 0 && request.OperationType == 6)
                    rtbResult.Text              += "Provizyon Kodu : " + response.ReferenceNr;
            }
        }

        private void chkOldCr_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on every change, so both checking and unchecking are forwarded; the initial
            // unchecked state is not sent until the box is first toggled.
            CoreApi.GetInstance().SetOldCrSale(chkOldCr.Checked);
        }

        private void btnOpenDrawer_Click(object sender, EventArgs e)
        {
            CoreApi.GetInstance().OpenDrawer();
        }
    }
}
