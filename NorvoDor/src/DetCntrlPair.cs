/*
 * Runs a guided quick-start demo in a panel. The code text in rtbQuickStart is loaded from the
 * form's resources. Each button highlights the matching `#region` block in that text and then
 * calls the matching `QuickStart` method, usually after reading its inputs through modal dialogs.
 * The `quickStart` field is the only shared state. It is set by the Başlangıç button, and every
 * other handler checks it through `createInstanceBefore` before doing any work. Results appear in
 * one of two views that share the same spot: `listViewResult` for sale results and `rtbResult` for
 * transaction-file text. Both views are hidden again at the start of every guarded click.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    public partial class DetCntrlPair : DetailControl
    {
        /// <summary>
        /// Pairs of marker strings that `SelectIndexToChngBgClr` searches for with `MatchCase`.
        /// Each one must match the text in the `rtbQuickStart` resource exactly, including case and
        /// spacing, or the wrong span gets highlighted.
        /// </summary>
        public static class SelecetedFunction
        {
            public static string startInstance = "#region Instance";
            public static string endInstance = "#endregion Instance";
            public static string startPair = "#region Pair";
            public static string endPair = "#endregion Pair";
            public static string startTryDownloadSetting = "#region TryDownloadSetting";
            public static string endTryDownloadSetting = "#endregion TryDownloadSetting";
            public static string startRemoveSettings = "#region RemoveSettings";
            public static string endRemoveSettings = "#endregion RemoveSettings";
            public static string startTrySale = "#region TrySale";
            public static string endTrySale = "#endregion TrySale";
            public static string startGetSaleResult = " #region getSaleResult";
            public static string endGetSaleResult = "#endregion getSaleResult";
            public static string startTryClearBasket = "#region TryClearBasket";
            public static string endTryClearBasket = "#endregion TryClearBasket";
            public static string startTryInvoiceSale = "#region TryInvoiceSale";
            public static string endTryInvoiceSale = "#endregion TryInvoiceSale";
            public static string startKeyLock = "#region KeyLock";
            public static string endKeyLock = "#endregion KeyLock";
            public static string startOpenKeyLock = "#region OpenKeyLock";
            public static string endOpenKeyLock = "#endregion OpenKeyLock";
            public static string startXReport = "#region xReport";
            public static string endXReport = "#endregion xReport";
            public static string startZReport = "#region zReport";
            public static string endZReport = "#endregion zReport";
            public static string startLogin = "#region Login";
            public static string endLogin = "#endregion Login";
            public static string startLogout = "#region LogOut";
            public static string endLogout = "#endregion LogOut";
            public static string startGraphicLogo = "#region GraphicLogo";
            public static string endGraphicLogo = "#endregion GraphicLogo";
            public static string startTranFile = "#region TranFile";
            public static string endTranFile = "#endregion TranFile";
            public static string startBankOpts = "#region BankOpts";
            public static string endBankOpts = "#endregion BankOpts";
            public static string startReturnReceipt = "#region ReturnReceipt";
            public static string endReturnReceipt = "#endregion ReturnReceipt";
        }
        /// <summary>
        /// Cache used by `Intance`. The constructor stays public, so instances created with `new`
        /// are not stored here.
        /// </summary>
        static DetCntrlPair thisIntance;
        QuickStart quickStart;
        /// <summary>
        /// `InitializeComponent` must run first, because it builds the controls that the rest of
        /// the class touches.
        /// </summary>
        public DetCntrlPair() {
			InitializeComponent();
            SetTitle("Hızlı Başlangıç");
        }

        /// <summary>
        /// The first call creates the control and caches it. Later calls return that same object,
        /// so its `quickStart` state and text highlight carry over between uses.
        /// </summary>
        public static DetCntrlPair Intance() {
            if(thisIntance == null)
                thisIntance = new DetCntrlPair();
            return thisIntance;
        }
        /// <summary>
        /// Opens the `InputService` dialog modally each time this detail is selected. The dialog
        /// result is not used.
        /// </summary>
        public override void OnSelected()
        {
            InputService inputService = InputService.Intance();
            inputService.ShowDialog();
        }     
        
        /// <summary>
        /// Hides both result views even when the check fails, so the previous action's output never
        /// stays next to a new highlight. It returns false and shows a message while no
        /// `QuickStart` exists. `btnInstance_Click` does not call it, so the views keep their state
        /// after Başlangıç.
        /// </summary>
        bool createInstanceBefore(QuickStart quickStart)
        {
            rtbResult.Visible = false;
            listViewResult.Visible = false;
            if(quickStart == null)
            {
                InputConfirm.ShowMessage("BAŞARISIZ", "ÖNCE INSTANCE OLUŞTURMALISINIZ");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Highlights the text between a start marker and an end marker, leaving out the start
        /// marker itself. Example: if the start marker "#region Pair" (12 chars) is found at 100
        /// and the end marker at 300, then start becomes 112 and the selection covers 188
        /// characters, up to the end marker.
        /// </summary>
        void SelectIndexToChngBgClr(string strStart, string strEnd)
        {
            int start = 0;
            int end = 0;

            // Undo reverts the last back-color change, which is the previous highlight. Without
            // it, blocks from earlier clicks would stay blue and pile up.
            rtbQuickStart.Undo();
            rtbQuickStart.DeselectAll();  

            // Both searches begin at index 1, because `start` and `end` are 0 here. They find the
            // first occurrence of each marker in the whole text.
            start = rtbQuickStart.Find(strStart, start + 1, RichTextBoxFinds.MatchCase);
            start += strStart.Length;
            end = rtbQuickStart.Find(strEnd, end + 1, RichTextBoxFinds.MatchCase);
            rtbQuickStart.Select(start, end - start);
            rtbQuickStart.SelectionBackColor = Color.LightBlue;

            // Scrolls the highlighted block into view, since the code text is longer than the box.
            rtbQuickStart.ScrollToCaret();
        }

        #region QuickStart
        /// <summary>
        /// Each click makes a fresh `QuickStart` and drops the earlier one, along with any pairing
        /// or state it held.
        /// </summary>
        private void btnInstance_Click(object sender, EventArgs e)
        {
            quickStart = new QuickStart();
            SelectIndexToChngBgClr(SelecetedFunction.startInstance, SelecetedFunction.endInstance);
        }

        /// <summary>
        /// Asks for the register's IP as text and then for a port. Cancelling either dialog skips
        /// `Pair`, but the Pair block stays highlighted because that step runs first.
        /// </summary>
        private void btnPairWithDevice_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startPair, SelecetedFunction.endPair);

            InputText inputText = new InputText();
            inputText.SetCustoms("Yazarkasa IP", 18, false);
            if (inputText.ShowDialog() == DialogResult.OK)
            {
                string fcrIP = inputText.GetValue();
                InputNumeric inputPort = new InputNumeric();
                // The bounds given run from 1001 to 65535. 65535 is the highest TCP port number.
                inputPort.SetCustoms("Haberleşme Portu", 1001, 65535, 0);
                if (inputPort.ShowDialog() == DialogResult.OK)
                {
                    int fcrPort = (int)inputPort.GetValue();
                    quickStart.Pair(fcrIP, fcrPort);
                }
            }
        }
        
        private void btnTrySetting_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startTryDownloadSetting, SelecetedFunction.endTryDownloadSetting);
            quickStart.TryDownloadSetting();
        }

        private void btnRemoveSettings_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startRemoveSettings, SelecetedFunction.endRemoveSettings);
            quickStart.RemoveSettings();
        }
        #endregion

        /// <summary>
        /// The reference number given here identifies the sale. The same number can later be typed
        /// into Sonuç Al, which passes it to `getSaleResult` to read the receipt back.
        /// </summary>
        private void btnSale_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startTrySale, SelecetedFunction.endTrySale);
            InputNumeric inputRefNo = new InputNumeric();
            inputRefNo.SetCustoms("Satış Referans No", 1, 65535, 0);
            if (inputRefNo.ShowDialog() == DialogResult.OK)
            {
                int refNo = (int)inputRefNo.GetValue();
                quickStart.TrySale(refNo);

            }
        }

        /// <summary>
        /// Lists the receipt fields for a sale. A null result or a nonzero ResponseError returns
        /// before the list is made visible, so an earlier sale's receipt is not shown for it.
        /// </summary>
        void ShowResult(IntegrationCore.ResultDetails resultDetails)
        {
            if (resultDetails == null || resultDetails.ResponseError != 0)
                return;
            // Columns and groups are cleared along with the items and then rebuilt. Without this,
            // repeated results would stack extra "Sonuç" columns.
            listViewResult.Visible = true;
            listViewResult.Items.Clear();
            listViewResult.Columns.Clear();
            listViewResult.Groups.Clear();
            listViewResult.Columns.Add("Sonuç");
            // Details view is needed for the single column to show and for each `AddToResult` call
            // to appear as its own row.
            listViewResult.View = View.Details;
            // `ReceiptDate` is formatted twice, once as day.month.year and once as hours:minutes.
            // `DocNo` is padded to four digits, so 42 shows as "0042".
            AddToResult(string.Format("TARİH       : {0:dd.MM.yyyy}\n", resultDetails.ReceiptDate));
            AddToResult(string.Format("SAAT        : {0:HH:mm}\n", resultDetails.ReceiptDate));
            AddToResult(string.Format("FİŞ NO      : {0:D4}\n", resultDetails.DocNo));
            AddToResult(string.Format("\n"));
            // Amounts use "0.00", so 12.5 prints as "12.50" and 3 as "3.00".
            AddToResult(string.Format("ARA. İNDİRİM: {0:0.00}\n", resultDetails.SubtotalDiscount));
            AddToResult(string.Format("TOPLAM      : {0:0.00}\n", resultDetails.SaleAmount));
            AddToResult(string.Format("KDV         : {0:0.00}\n", resultDetails.VatAmount));
            AddToResult(string.Format("NAKİT       : {0:0.00}\n", resultDetails.CashPayment));
            AddToResult(string.Format("KART        : {0:0.00}\n", resultDetails.CardTotalPayment));
            // Adds four indented rows for each bank payment. The acquirer id is padded to three
            // digits, so 7 shows as "007". An empty list adds no rows.
            for (int i = 0; i < resultDetails.BankPayments.Count; i++)
            {
                BankPayment payment = resultDetails.BankPayments[i];
                AddToResult(string.Format("   Banka Id      : {0:D3}\n", payment.AcquirerId)); 
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", payment.Amount));
                AddToResult(string.Format("   Kart No       : {0}\n", payment.CardNo)); 
                AddToResult(string.Format("   Taksit        : {0}\n", payment.Installment));
            }
            // The TL total of all foreign-currency payments comes first, followed by one id row
            // and one amount row per currency payment.
            AddToResult(string.Format("DÖVİZ       : {0:0.00}\n", resultDetails.ExchangeTotalPayInTL.Amount)); 
            for (int i = 0; i < resultDetails.ExchangePayments.Count; i++)
            {
                ExchangePayment payment = resultDetails.ExchangePayments[i];
                AddToResult(string.Format("   Döviz Id      : {0:D3}\n", payment.CurrencyId));
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", payment.Amount));
            }
            AddToResult(string.Format("\nDİĞER ÖDEME : {0:0.00}\n", resultDetails.OtherPayTotal)); 
            for (int i = 0; i < resultDetails.OtherPayments.Count; i++)
            {
                OtherPayment payment = resultDetails.OtherPayments[i];
                AddToResult(string.Format("   Diğer Ödeme Id : {0:D3}\n", payment.Id)); 
                AddToResult(string.Format("   Tutar         : {0:0.00}\n", payment.Amount));
            }
            AddToResult(string.Format("\n", ""));
            AddToResult(string.Format("Z NO        : {0:D4}\n", resultDetails.ZNo)); 
            AddToResult(string.Format("EKÜ NO      : {0:D4}\n", resultDetails.EruNo)); 
            // Width is set after the rows are filled, so the single column spans the list's width
            // less one pixel.
            listViewResult.Columns[0].Width = listViewResult.Width - 1;
        }

        private void btnGetSaleResult_Click(object sender, EventArgs e)
        {
            DetCntrlSales detCntrlSales = new DetCntrlSales();
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startGetSaleResult, SelecetedFunction.endGetSaleResult);
            InputNumeric inputRefNo = new InputNumeric();
            inputRefNo.SetCustoms("Satış Referans No", 1, 65535, 0);
            if (inputRefNo.ShowDialog() == DialogResult.OK)
            {
                int refNo = (int)inputRefNo.GetValue();
                // A null or failed result is dropped inside `ShowResult`. In that case the list
                // stays hidden, since `createInstanceBefore` just hid it.
                IntegrationCore.ResultDetails resultDetails = quickStart.getSaleResult(refNo);
                ShowResult(resultDetails);
            }
        }

        private void btnClearBasket_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startTryClearBasket, SelecetedFunction.endTryClearBasket);
            InputNumeric inputRefNo= new InputNumeric();
            inputRefNo.SetCustoms("Referans No", 1, 65535, 0);
            if (inputRefNo.ShowDialog() == DialogResult.OK)
            {
                int refNo = (int)inputRefNo.GetValue();
                quickStart.TryClearBasket(refNo);
            }
        }

        /// <summary>
        /// Unlike Satış İşlemi, this handler highlights only after the user confirms. Cancelling
        /// leaves the previous block highlighted.
        /// </summary>
        private void btnInvoice_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            InputNumeric inputRefNo = new InputNumeric();
            inputRefNo.SetCustoms("Satış Referans No", 1, 65535, 0);
            if (inputRefNo.ShowDialog() == DialogResult.OK)
            {
                SelectIndexToChngBgClr(SelecetedFunction.startTryInvoiceSale, SelecetedFunction.endTryInvoiceSale);
                int refNo = (int)inputRefNo.GetValue();
                quickStart.TryInvoiceSale(refNo);
            }
        }

        #region OtherSettings
        private void btnKeyLock_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startKeyLock, SelecetedFunction.endKeyLock);
            quickStart.KeyLock();
        }

        private void btnOpenKeyLock_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startOpenKeyLock, SelecetedFunction.endOpenKeyLock);
            quickStart.OpenKeyLock();
        }

        /// <summary>
        /// Needs a cashier number in the given bounds of 1 to 128, then a password. `Login` runs
        /// only if both dialogs return OK. The highlight is done before either dialog opens.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            InputNumeric inputCashier = new InputNumeric();

            inputCashier.SetCustoms("Kasiyer No", 1, 128, 0);
            SelectIndexToChngBgClr(SelecetedFunction.startLogin, SelecetedFunction.endLogin);
            if (inputCashier.ShowDialog() == DialogResult.OK)
            {
                InputText inputText = new InputText();
                inputText.SetCustoms("Şifre", 10, true);
                if (inputText.ShowDialog() == DialogResult.OK)
                {
                    string passw = inputText.GetValue();
                    int cashierCode = (int)inputCashier.GetValue();
                    quickStart.Login(cashierCode, passw);
                }
            }
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startLogout, SelecetedFunction.endLogout);
            quickStart.LogOut();
        }

        private void btnXReport_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startXReport, SelecetedFunction.endXReport);
            quickStart.PrintXReport();
        }

        private void btnZReport_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startZReport, SelecetedFunction.endZReport);
            quickStart.PrintZReport();
        }

        private void btnGraphicLogo_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startGraphicLogo, SelecetedFunction.endGraphicLogo);
            // `DefaultExt` only adds ".bmp" to a typed name that has no extension. No filter is
            // set, so any file type can be picked and passed on.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".bmp";
            openFileDialog.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string graphicPath = openFileDialog.FileName;
                quickStart.GraphicLogo(graphicPath);
            }
        }

        /// <summary>
        /// Takes a Z number in the given bounds of 1 to 4000. The text it returns is appended, not
        /// assigned, so output from earlier requests builds up in `rtbResult` for as long as the
        /// control lives.
        /// </summary>
        private void btnTranFile_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startTranFile, SelecetedFunction.endTranFile);
            InputNumeric inputReportNo = new InputNumeric();
            inputReportNo.SetCustoms("Z No", 1, 4000, 0);
            if (inputReportNo.ShowDialog() == DialogResult.OK)
            {
                int reportNo = (int)inputReportNo.GetValue();
                String tranFileString = quickStart.TranFile(reportNo);

                rtbResult.Visible = true;
                rtbResult.Text += tranFileString;
            }
        }

        private void btnBankOpts_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            InputList inputOperationCode = new InputList();
            List<string> stringList = new List<string>();
            // Each entry starts with its operation code, and the leading digit of the chosen entry
            // is sent to BankOpts as the operation type.
            stringList.Add("2-Iptal");
            stringList.Add("4-İade");
            stringList.Add("6-Ön Provizyon");
            stringList.Add("7-Ön Provizyon Kapama");
            inputOperationCode.SetCustoms("Operasyon seçimi", stringList);
            SelectIndexToChngBgClr(SelecetedFunction.startBankOpts, SelecetedFunction.endBankOpts);
            if(inputOperationCode.ShowDialog() == DialogResult.OK)
            {
                // `GetValue` is used as the index of the chosen entry. Subtracting 48 turns its
                // first character into its digit: '6' is 54, and 54 − 48 gives 6. This works only
                // while every code is a single leading digit.
                quickStart.BankOpts(stringList[inputOperationCode.GetValue()][0] - 48);
            }
        }

        private void btnReturnReceipt_Click(object sender, EventArgs e)
        {
            if (!createInstanceBefore(quickStart))
                return;
            SelectIndexToChngBgClr(SelecetedFunction.startReturnReceipt, SelecetedFunction.endReturnReceipt);
            quickStart.ReturnReceipt();
        }

        #endregion

        #region ShowResult
        /// <summary>
        /// Adds one row to the result list. `ShowResult` is its only caller, once per formatted
        /// line.
        /// </summary>
        void AddToResult(string item)
        {
            listViewResult.Items.Add(item);
        }
        #endregion
    }
}
