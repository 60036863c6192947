namespace NorvoDor
{
    partial class DetCntrlPair
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetCntrlPair));
            this.pnlQuickStart = new System.Windows.Forms.Panel();
            this.btnRemoveSettings = new System.Windows.Forms.Button();
            this.btnGetSaleResult = new System.Windows.Forms.Button();
            this.btnClearBasket = new System.Windows.Forms.Button();
            this.pnlOthSet = new System.Windows.Forms.Panel();
            this.btnTranFile = new System.Windows.Forms.Button();
            this.btnGraphicLogo = new System.Windows.Forms.Button();
            this.btnBankOpts = new System.Windows.Forms.Button();
            this.lblOtherSettings = new System.Windows.Forms.Label();
            this.btnReturnReceipt = new System.Windows.Forms.Button();
            this.btnZReport = new System.Windows.Forms.Button();
            this.btnXReport = new System.Windows.Forms.Button();
            this.btnLogout = new System.Windows.Forms.Button();
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnOpenKeyLock = new System.Windows.Forms.Button();
            this.btnKeyLock = new System.Windows.Forms.Button();
            this.btnInvoice = new System.Windows.Forms.Button();
            this.btnSale = new System.Windows.Forms.Button();
            this.btnTrySetting = new System.Windows.Forms.Button();
            this.btnPairWithDevice = new System.Windows.Forms.Button();
            this.btnInstance = new System.Windows.Forms.Button();
            this.rtbQuickStart = new System.Windows.Forms.RichTextBox();
            this.rtbResult = new System.Windows.Forms.RichTextBox();
            this.listViewResult = new System.Windows.Forms.ListView();
            this.pnlQuickStart.SuspendLayout();
            this.pnlOthSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlQuickStart
            // 
            this.pnlQuickStart.Controls.Add(this.listViewResult);
            this.pnlQuickStart.Controls.Add(this.rtbResult);
            this.pnlQuickStart.Controls.Add(this.btnRemoveSettings);
            this.pnlQuickStart.Controls.Add(this.btnGetSaleResult);
            this.pnlQuickStart.Controls.Add(this.btnClearBasket);
            this.pnlQuickStart.Controls.Add(this.pnlOthSet);
            this.pnlQuickStart.Controls.Add(this.btnInvoice);
            this.pnlQuickStart.Controls.Add(this.btnSale);
            this.pnlQuickStart.Controls.Add(this.btnTrySetting);
            this.pnlQuickStart.Controls.Add(this.btnPairWithDevice);
            this.pnlQuickStart.Controls.Add(this.btnInstance);
            this.pnlQuickStart.Controls.Add(this.rtbQuickStart);
            this.pnlQuickStart.Location = new System.Drawing.Point(17, 21);
            this.pnlQuickStart.Name = "pnlQuickStart";
            this.pnlQuickStart.Size = new System.Drawing.Size(938, 546);
            this.pnlQuickStart.TabIndex = 1;
            // 
            // btnRemoveSettings
            // 
            this.btnRemoveSettings.Location = new System.Drawing.Point(801, 100);
            this.btnRemoveSettings.Name = "btnRemoveSettings";
            this.btnRemoveSettings.Size = new System.Drawing.Size(122, 23);
            this.btnRemoveSettings.TabIndex = 9;
            this.btnRemoveSettings.Text = "Kasadan Sil";
            this.btnRemoveSettings.UseVisualStyleBackColor = true;
            this.btnRemoveSettings.Click += new System.EventHandler(this.btnRemoveSettings_Click);
            // 
            // btnGetSaleResult
            // 
            this.btnGetSaleResult.Location = new System.Drawing.Point(801, 187);
            this.btnGetSaleResult.Name = "btnGetSaleResult";
            this.btnGetSaleResult.Size = new System.Drawing.Size(122, 23);
            this.btnGetSaleResult.TabIndex = 8;
            this.btnGetSaleResult.Text = "Sonuç Al";
            this.btnGetSaleResult.UseVisualStyleBackColor = true;
            this.btnGetSaleResult.Click += new System.EventHandler(this.btnGetSaleResult_Click);
            // 
            // btnClearBasket
            // 
            this.btnClearBasket.Location = new System.Drawing.Point(801, 216);
            this.btnClearBasket.Name = "btnClearBasket";
            this.btnClearBasket.Size = new System.Drawing.Size(122, 23);
            this.btnClearBasket.TabIndex = 7;
            this.btnClearBasket.Text = "Sepeti Boşalt";
            this.btnClearBasket.UseVisualStyleBackColor = true;
            this.btnClearBasket.Click += new System.EventHandler(this.btnClearBasket_Click);
            // 
            // pnlOthSet
            // 
            this.pnlOthSet.BackColor = System.Drawing.Color.MistyRose;
            this.pnlOthSet.Controls.Add(this.btnTranFile);
            this.pnlOthSet.Controls.Add(this.btnGraphicLogo);
            this.pnlOthSet.Controls.Add(this.btnBankOpts);
            this.pnlOthSet.Controls.Add(this.lblOtherSettings);
            this.pnlOthSet.Controls.Add(this.btnReturnReceipt);
            this.pnlOthSet.Controls.Add(this.btnZReport);
            this.pnlOthSet.Controls.Add(this.btnXReport);
            this.pnlOthSet.Controls.Add(this.btnLogout);
            this.pnlOthSet.Controls.Add(this.btnLogin);
            this.pnlOthSet.Controls.Add(this.btnOpenKeyLock);
            this.pnlOthSet.Controls.Add(this.btnKeyLock);
            this.pnlOthSet.Location = new System.Drawing.Point(786, 245);
            this.pnlOthSet.Name = "pnlOthSet";
            this.pnlOthSet.Size = new System.Drawing.Size(137, 311);
            this.pnlOthSet.TabIndex = 6;
            // 
            // btnTranFile
            // 
            this.btnTranFile.Location = new System.Drawing.Point(12, 220);
            this.btnTranFile.Name = "btnTranFile";
            this.btnTranFile.Size = new System.Drawing.Size(122, 23);
            this.btnTranFile.TabIndex = 10;
            this.btnTranFile.Text = "Hareket Dosyası";
            this.btnTranFile.UseVisualStyleBackColor = true;
            this.btnTranFile.Click += new System.EventHandler(this.btnTranFile_Click);
            // 
            // btnGraphicLogo
            // 
            this.btnGraphicLogo.Location = new System.Drawing.Point(12, 191);
            this.btnGraphicLogo.Name = "btnGraphicLogo";
            this.btnGraphicLogo.Size = new System.Drawing.Size(122, 23);
            this.btnGraphicLogo.TabIndex = 9;
            this.btnGraphicLogo.Text = "Grafik Logo";
            this.btnGraphicLogo.UseVisualStyleBackColor = true;
            this.btnGraphicLogo.Click += new System.EventHandler(this.btnGraphicLogo_Click);
            // 
            // btnBankOpts
            // 
            this.btnBankOpts.Location = new System.Drawing.Point(12, 249);
            this.btnBankOpts.Name = "btnBankOpts";
            this.btnBankOpts.Size = new System.Drawing.Size(122, 23);
            this.btnBankOpts.TabIndex = 8;
            this.btnBankOpts.Text = "Banka İşlemleri";
            this.btnBankOpts.UseVisualStyleBackColor = true;
            this.btnBankOpts.Click += new System.EventHandler(this.btnBankOpts_Click);
            // 
            // lblOtherSettings
            // 
            this.lblOtherSettings.AutoSize = true;
            this.lblOtherSettings.BackColor = System.Drawing.Color.MistyRose;
            this.lblOtherSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lblOtherSettings.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblOtherSettings.Location = new System.Drawing.Point(20, 2);
            this.lblOtherSettings.Name = "lblOtherSettings";
            this.lblOtherSettings.Size = new System.Drawing.Size(90, 15);
            this.lblOtherSettings.TabIndex = 7;
            this.lblOtherSettings.Text = "Diğer Ayarlar";
            // 
            // btnReturnReceipt
            // 
            this.btnReturnReceipt.Location = new System.Drawing.Point(12, 275);
            this.btnReturnReceipt.Name = "btnReturnReceipt";
            this.btnReturnReceipt.Size = new System.Drawing.Size(122, 23);
            this.btnReturnReceipt.TabIndex = 6;
            this.btnReturnReceipt.Text = "İade Fişi";
            this.btnReturnReceipt.UseVisualStyleBackColor = true;
            this.btnReturnReceipt.Click += new System.EventHandler(this.btnReturnReceipt_Click);
            // 
            // btnZReport
            // 
            this.btnZReport.Location = new System.Drawing.Point(12, 108);
            this.btnZReport.Name = "btnZReport";
            this.btnZReport.Size = new System.Drawing.Size(122, 23);
            this.btnZReport.TabIndex = 5;
            this.btnZReport.Text = "Z Raporu";
            this.btnZReport.UseVisualStyleBackColor = true;
            this.btnZReport.Click += new System.EventHandler(this.btnZReport_Click);
            // 
            // btnXReport
            // 
            this.btnXReport.Location = new System.Drawing.Point(12, 79);
            this.btnXReport.Name = "btnXReport";
            this.btnXReport.Size = new System.Drawing.Size(122, 23);
            this.btnXReport.TabIndex = 4;
            this.btnXReport.Text = "X Raporu";
            this.btnXReport.UseVisualStyleBackColor = true;
            this.btnXReport.Click += new System.EventHandler(this.btnXReport_Click);
            // 
            // btnLogout
            // 
            this.btnLogout.Location = new System.Drawing.Point(12, 166);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(122, 23);
            this.btnLogout.TabIndex = 3;
            this.btnLogout.Text = "Kasiyer Çıkışı";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(12, 137);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(122, 23);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "Kasiyer Girişi";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnOpenKeyLock
            // 
            this.btnOpenKeyLock.Location = new System.Drawing.Point(12, 50);
            this.btnOpenKeyLock.Name = "btnOpenKeyLock";
            this.btnOpenKeyLock.Size = new System.Drawing.Size(122, 23);
            this.btnOpenKeyLock.TabIndex = 1;
            this.btnOpenKeyLock.Text = "Tuş Kilidi Aç";
            this.btnOpenKeyLock.UseVisualStyleBackColor = true;
            this.btnOpenKeyLock.Click += new System.EventHandler(this.btnOpenKeyLock_Click);
            // 
            // btnKeyLock
            // 
            this.btnKeyLock.Location = new System.Drawing.Point(12, 21);
            this.btnKeyLock.Name = "btnKeyLock";
            this.btnKeyLock.Size = new System.Drawing.Size(122, 23);
            this.btnKeyLock.TabIndex = 0;
            this.btnKeyLock.Text = "Tuşları Kilitle";
            this.btnKeyLock.UseVisualStyleBackColor = true;
            this.btnKeyLock.Click += new System.EventHandler(this.btnKeyLock_Click);
            // 
            // btnInvoice
            // 
            this.btnInvoice.Location = new System.Drawing.Point(801, 158);
            this.btnInvoice.Name = "btnInvoice";
            this.btnInvoice.Size = new System.Drawing.Size(122, 23);
            this.btnInvoice.TabIndex = 5;
            this.btnInvoice.Text = "Faturalı Satış";
            this.btnInvoice.UseVisualStyleBackColor = true;
            this.btnInvoice.Click += new System.EventHandler(this.btnInvoice_Click);
            // 
            // btnSale
            // 
            this.btnSale.Location = new System.Drawing.Point(801, 129);
            this.btnSale.Name = "btnSale";
            this.btnSale.Size = new System.Drawing.Size(122, 23);
            this.btnSale.TabIndex = 4;
            this.btnSale.Text = "Satış İşlemi";
            this.btnSale.UseVisualStyleBackColor = true;
            this.btnSale.Click += new System.EventHandler(this.btnSale_Click);
            // 
            // btnTrySetting
            // 
            this.btnTrySetting.Location = new System.Drawing.Point(801, 71);
            this.btnTrySetting.Name = "btnTrySetting";
            this.btnTrySetting.Size = new System.Drawing.Size(122, 23);
            this.btnTrySetting.TabIndex = 3;
            this.btnTrySetting.Text = "Ürün Yükleme";
            this.btnTrySetting.UseVisualStyleBackColor = true;
            this.btnTrySetting.Click += new System.EventHandler(this.btnTrySetting_Click);
            // 
            // btnPairWithDevice
            // 
            this.btnPairWithDevice.Location = new System.Drawing.Point(801, 42);
            this.btnPairWithDevice.Name = "btnPairWithDevice";
            this.btnPairWithDevice.Size = new System.Drawing.Size(122, 23);
            this.btnPairWithDevice.TabIndex = 2;
            this.btnPairWithDevice.Text = "Cihaz Eşleme";
            this.btnPairWithDevice.UseVisualStyleBackColor = true;
            this.btnPairWithDevice.Click += new System.EventHandler(this.btnPairWithDevice_Click);
            // 
            // btnInstance
            // 
            this.btnInstance.Location = new System.Drawing.Point(801, 13);
            this.btnInstance.Name = "btnInstance";
            this.btnInstance.Size = new System.Drawing.Size(122, 23);
            this.btnInstance.TabIndex = 1;
            this.btnInstance.Text = "Başlangıç";
            this.btnInstance.UseVisualStyleBackColor = true;
            this.btnInstance.Click += new System.EventHandler(this.btnInstance_Click);
            // 
            // rtbQuickStart
            // 
            this.rtbQuickStart.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.rtbQuickStart.HideSelection = false;
            this.rtbQuickStart.Location = new System.Drawing.Point(14, 13);
            this.rtbQuickStart.Name = "rtbQuickStart";
            this.rtbQuickStart.Size = new System.Drawing.Size(760, 519);
            this.rtbQuickStart.TabIndex = 0;
            this.rtbQuickStart.Text = resources.GetString("rtbQuickStart.Text");
            this.rtbQuickStart.WordWrap = false;
            // 
            // rtbResult
            // 
            this.rtbResult.Location = new System.Drawing.Point(462, 15);
            this.rtbResult.Name = "rtbResult";
            this.rtbResult.Size = new System.Drawing.Size(312, 292);
            this.rtbResult.TabIndex = 10;
            this.rtbResult.Text = "";
            this.rtbResult.Visible = false;
            // 
            // listViewResult
            // 
            this.listViewResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewResult.Location = new System.Drawing.Point(462, 13);
            this.listViewResult.Name = "listViewResult";
            this.listViewResult.Size = new System.Drawing.Size(312, 294);
            this.listViewResult.TabIndex = 11;
            this.listViewResult.UseCompatibleStateImageBehavior = false;
            this.listViewResult.Visible = false;
            // 
            // DetCntrlPair
            // 
            this.Controls.Add(this.pnlQuickStart);
            this.Name = "DetCntrlPair";
            this.pnlQuickStart.ResumeLayout(false);
            this.pnlOthSet.ResumeLayout(false);
            this.pnlOthSet.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlQuickStart;
        private System.Windows.Forms.RichTextBox rtbQuickStart;
        private System.Windows.Forms.Button btnInstance;
        private System.Windows.Forms.Button btnPairWithDevice;
        private System.Windows.Forms.Button btnTrySetting;
        private System.Windows.Forms.Button btnSale;
        private System.Windows.Forms.Button btnInvoice;
        private System.Windows.Forms.Panel pnlOthSet;
        private System.Windows.Forms.Button btnLogout;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button btnOpenKeyLock;
        private System.Windows.Forms.Button btnKeyLock;
        private System.Windows.Forms.Button btnZReport;
        private System.Windows.Forms.Button btnXReport;
        private System.Windows.Forms.Button btnClearBasket;
        private System.Windows.Forms.Button btnReturnReceipt;
        private System.Windows.Forms.Label lblOtherSettings;
        private System.Windows.Forms.Button btnGetSaleResult;
        private System.Windows.Forms.Button btnBankOpts;
        private System.Windows.Forms.Button btnGraphicLogo;
        private System.Windows.Forms.Button btnRemoveSettings;
        private System.Windows.Forms.Button btnTranFile;
        private System.Windows.Forms.RichTextBox rtbResult;
        private System.Windows.Forms.ListView listViewResult;
    }
}
