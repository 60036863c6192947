using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IntegrationCore;
using Settings;

namespace NorvoDor
{
    /// <summary>
    /// Form uygulama ana penceresi
    /// </summary>
    public partial class MainForm : Form
    {
        //Buton boyutları
        private const int BTN_WIDTH = 190;
        private const int BTN_HEIGHT = 30;        
        
        //Ana form başlığı
        private string MAIN_TITLE = "MireTro Integration - 2016-01-25 V13 - ";
        
        //Menu butonları
        private List<Button> menuBtns;
        private DetailControl currentDetailControl;
        private int selectedButtonIndex;
        

        /// <summary>
        /// Yapıcı metot
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            //set'e ait nesnenin yaratılması
            SetApi.Instance();

            // Subscribe before InitializeVendorInfo so that a vendor-info change raised during
            // initialization reaches this handler and the core API gets created.
            InputService.Intance().OnVendorInfoChanged += vendorCntrl_OnVendorInfoSelected;
            InputService.Intance().InitializeVendorInfo();
            // Built after the vendor setup, because LoadMenu ends by selecting the first panel and
            // calling its OnSelected.
            LoadMenu();
        }

        /// <summary>
        /// Menü elemanlarının ekranda gösterilmesi
        /// </summary>
        private void LoadMenu()
        {
            menuBtns = new List<Button>();
                        
            //Satış Menüsü
            Button defaultBtn = CreateMenuButton("Satış", "btnSaleOperations", DetCntrlSales.Intance());
            
            //İade Menüsü
            CreateMenuButton("İade İşlemleri", "btnReturnOperations", DetCntrlReturn.Intance());

            //Programlama Menüsü
            CreateMenuButton("Programlama", "btnProgram", DetCntrlProgram.Intance());

            //Eşleme Menüsü
            CreateMenuButton("Eşleme ve Başlangıç", "btnPair", DetCntrlPair.Intance());
            
            //Diğer İşlemler Menüsü
            CreateMenuButton("Diğer İşlemler", "btnOther", DetCntrlOther.Intance());

            //Preview detail page.
            btnMenu_Click(defaultBtn, new EventArgs());
        }

        /// <summary>
        /// Writes the description, then the bytes as two-digit hex values separated by spaces,
        /// breaking the line once its length reaches 2 * byteInLine characters.
        /// </summary>
        internal void DebugBytes(string desc, byte[] bytes, int byteInLine)
        {
            string newLine = null;
            rtbDebug.Text += "\n" + desc + "\n";
            foreach (byte b in bytes)
            {
                newLine += string.Format("{0:X2}", b) + " ";
                if (newLine.Length >= 2* byteInLine)
                {
                    rtbDebug.Text += newLine + "\n";
                    newLine = "";
                }
            }

            // Flushes the last, partial line; skipped when the byte count ended exactly on a line
            // break or the array was empty.
            if (!string.IsNullOrEmpty(newLine))
                rtbDebug.Text += newLine + "\n";

            
        }
        
        /// <summary>
        /// Form constructor metodu içinde çağırılan metot.
        /// Menü seçeneklerini oluşturur ve sakleler.
        /// Her bir menü elemanının bir detail pane'i vardır.
        /// Bu elemanlar aynı thread üzerinde yükledikleri için, 
        /// FirstTime nesneyi yarat ve hep aynı nesneyi kullan diye, 
        /// Singleton pattern kullanıyorlar.
        /// </summary>
        /// <param name="text">Menü butonunun yazısı.</param>
        /// <param name="name">Butonun name property'sinin alacağı değer.</param>
        /// <param name="detControl">Detail panel olarak gösterilecek nesne.</param>
        private Button CreateMenuButton(string text, string name, DetailControl detControl)
        {
            Button btn = new Button();
            
            btn.Font = new Font("Microsoft Sans Serif", 12F);
            // Buttons stack top to bottom with a 2-pixel gap, so the y position is count * 32; the
            // third button (count 2) lands at y = 64.
            btn.Location = new Point(3, menuBtns.Count * (BTN_HEIGHT + 2));
            btn.Name = name;
            btn.Size = new Size(BTN_WIDTH, BTN_HEIGHT);            
            // TabIndex equals the button's position in menuBtns and doubles as its identity;
            // btnMenu_Paint compares it with selectedButtonIndex to pick the highlighted colours.
            btn.TabIndex = menuBtns.Count;
            btn.Text = text;
            btn.UseVisualStyleBackColor = true;
            // The Tag carries the detail panel that btnMenu_Click casts back and shows, so every
            // menu button needs a DetailControl here.
            btn.Tag = detControl;
            btn.Click += new EventHandler(btnMenu_Click);
            btn.Paint += new PaintEventHandler(btnMenu_Paint);
            // Tab focus is off, so the menu changes only by clicking.
            btn.TabStop = false;

            //Menü üzerinde yönetmek için listeye ekle
            menuBtns.Add(btn);

            //Panel'e ekle
            pnlMenu.Controls.Add(btn);

            return btn;            
        }

        /// <summary>
        /// Menu butonlarının çizilmesinde kullanılan metot.
        /// Gradyan çizme işi de bu metotta yapılır.
        /// </summary>
        /// <param name="sender">Menü butonlarından biri.</param>
        /// <param name="e">Paint metot event'i.</param>
        private void btnMenu_Paint(object sender, PaintEventArgs e)
        {            
            //cast et
            Button btn = (Button)sender;

            //Seçiliye göre renk ve font ayarla.
            Color gradientStartColor = Color.FromArgb(255, 0, 0, 255);
            Color buttonTextColor = Color.FromArgb(255, 255, 0, 0);
            // Only the button whose TabIndex matches the last clicked one gets the alternate
            // gradient and colours.
            if (btn.TabIndex == selectedButtonIndex)
            {
                gradientStartColor = Color.FromArgb(255, 80, 20, 10);
                buttonTextColor = Color.FromArgb(255, 10, 20, 100);
            }
            
            //Gradient çizim
            using (LinearGradientBrush lgb = new LinearGradientBrush(btn.DisplayRectangle, gradientStartColor, buttonTextColor, 30, true))
                e.Graphics.FillRectangle(lgb, btn.DisplayRectangle);
            
            //Buton'un yazı çizimi
            e.Graphics.DrawString(btn.Text, btn.Font, Brushes.AntiqueWhite, new Point(10, 3));
        }

        /// <summary>
        /// Menüde bir butona tıklatıldığında çağırılan metot.
        /// Daha önce seçilmiş olan detail-content silinir.
        /// Sonra Button'un tag'inde saklanan Detail-content nesnesinin,
        /// detail-pane'de bir yere eklenir.
        /// Detail Content'in OnSelected metodu çağırılır.
        /// </summary>
        private void btnMenu_Click(object sender, EventArgs e)
        {            
            Button btn = (Button)sender;
            // Clear first so the detail pane holds only one panel at a time.
            pnlDetail.Controls.Clear();

            DetailControl detCntrl = (DetailControl)btn.Tag;
            currentDetailControl = detCntrl;
            pnlDetail.Controls.Add(detCntrl);
            this.Text = MAIN_TITLE + detCntrl.Title;
            // Set before Refresh so the repaint already highlights the newly selected button.
            selectedButtonIndex = btn.TabIndex;
            // Refresh forces every menu button to repaint, moving the highlight before the panel's
            // OnSelected runs.
            this.Refresh();

            // Runs last, once the panel is already in the pane and the title is updated.
            detCntrl.OnSelected();
        }


        /// <summary>
        /// Opsiyonel olarak başlangıcta seçilecek vendor bilgileri.
        /// Burada nesnelerin instance'lari yaratılmaktadır.
        /// </summary>
        private void vendorCntrl_OnVendorInfoSelected(VendorInfo vendorInfo)
        {
            CoreApi coreApi = CoreApi.CreateInstance( vendorInfo.ExtDevSerial, 
                                                      vendorInfo.VendorName, 
                                                      vendorInfo.ExtDevModel);

            // Debug events from the device connection feed the log at the bottom of the window.
            coreApi.OnDebugText += coreApi_OnDebugText;
            coreApi.OnDebugTlv += coreApi_OnDebugTlv;
        }

        /// <summary>
        /// TLV bilgisini debug ekranında göstermek için
        /// </summary>
        void coreApi_OnDebugTlv(List<string> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                rtbDebug.Text += lines[i] + "\n";                 
            }
            ScrollDown(rtbDebug);
        }
        
        /// <summary>
        /// Debug text'lerin debug ekranında gösterilmesi
        /// </summary>
        void coreApi_OnDebugText(string debugData)
        {
            rtbDebug.Text += debugData + "\n";
            ScrollDown(rtbDebug);
        }

        /// <summary>
        /// Rich Text Box'da en altta gösterilen bilgiyi, en üste getirmek için kullanılmıştır.
        /// </summary>
        void ScrollDown(RichTextBox richTextBox)
        {
            try
            {
                // Putting the caret at the end of the text and scrolling to it keeps the newest
                // log entry in view.
                richTextBox.SelectionStart = richTextBox.Text.Length;
                richTextBox.ScrollToCaret();
            }
            catch { }
        }
    }
}
