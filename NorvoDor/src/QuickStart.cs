/*
 * Drives the IntegrationCore CoreApi singleton with fixed sample data to exercise pairing,
 * settings download, sales, reports, login, logo, bank and return operations. The constructor
 * creates the singleton, routes its debug text to a message box and builds one HeadBlock that the
 * settings, sale, result and report calls all reuse. Pair, TryDownloadSetting, Login and LogOut
 * reduce the outcome to a bool, TranFile and getSaleResult pass the library's value back, and the
 * remaining methods return nothing.
 */
using System;
using IntegrationCore;

namespace NorvoDor
{
    public class QuickStart
    {
        /// <summary>
        /// Created once in the constructor and shared by reference, so changing any of its fields
        /// changes every later request built from it.
        /// </summary>
        private HeadBlock headItems = null;

        public QuickStart()
        {
            CoreApi.CreateInstance("VA123456", "VendorName", "ModelY");
            // Subscribed right after creation, so any debug text the library raises later is shown
            // through InputConfirm.ShowMessage.
            CoreApi.GetInstance().OnDebugText += new DebugEventHandler(QuickStart_OnDebugText);
            headItems = new HeadBlock();
            headItems.MerchantCode = 12345678;
            headItems.TerminalCode = 1234;
            headItems.RegisterNumber = 1;
            headItems.ProductVersion = 1;
            headItems.SectionVersion = 1;
            headItems.VatGrpVersion = 1;
        }

        private void QuickStart_OnDebugText(string debugData)
        {
            InputConfirm.ShowMessage("", debugData);
        }

        /// <summary>
        /// Success needs both an error code of None and a non-empty fiscal id; either one alone
        /// gives false.
        /// </summary>
        public bool Pair(string ip, int port)
        {
            bool ret = false;
            CoreApi capi = CoreApi.GetInstance();
            PairResult result = capi.PairWithCr(ip, port, false);
            if (result.ErrorCode == (int)FcrError.None && 0 < result.FiscalId.Length)
            {
                ret = true;
            }

            return ret;
        }

        public bool TryDownloadSetting()
        {
            bool ret = false;
            CoreApi capi = CoreApi.GetInstance();

            // Block 1 of 1 with two receipt headers, four VAT groups, four sections and two
            // products, all under the shared header.
            SettingData settings = new SettingData();
            settings.HeadItems = headItems;
            settings.BlockCount = 1;
            settings.BlockNumber = 1;
            settings.ReceipHeaders.Add(new CrReceiptHeader(1, "FİŞ BAŞLIĞI 1"));
            settings.ReceipHeaders.Add(new CrReceiptHeader(2, "FİŞ BAŞLIĞI 2"));
            settings.VatGroups.Add(new CrVatGroup(1, 0));
            settings.VatGroups.Add(new CrVatGroup(2, 1));
            settings.VatGroups.Add(new CrVatGroup(3, 8));
            settings.VatGroups.Add(new CrVatGroup(4, 18));
            settings.Sections.Add(new CrSection(1, 2, "EKMEK", 1.25m));
            settings.Sections.Add(new CrSection(2, 3, "MANAV", 2.25m));
            settings.Sections.Add(new CrSection(3, 3, "T.GIDA", 2.45m));
            settings.Sections.Add(new CrSection(4, 4, "A.İCECEK", 4.15m));
            settings.Products.Add(new CrProduct(1, "ELMA", 2.25m, 2, "1234"));
            settings.Products.Add(new CrProduct(2, "ARMUT", 3.50m, 2, "5678"));

            // Only FcrError.None gives true; any other error code is reduced to false.
            FcrError error = capi.TrySettingDownload(settings);
            if (error == FcrError.None)
                ret = true;
            return ret;
        }

        /// <summary>
        /// Sums ten RemoveSelections values into one int so a single RemoveSettings call covers
        /// products, variations, sections, CAT0 to CAT2, macros, coupons, departments and services.
        /// </summary>
        public void RemoveSettings()
        {
            int removedSelections = 0;
            removedSelections += (int)RemoveSelections.RMV_SLC_PRODUCTS;
            removedSelections += (int)RemoveSelections.RMV_SLC_VARIATIONS;
            removedSelections += (int)RemoveSelections.RMV_SLC_SECTIONS;
            removedSelections += (int)RemoveSelections.RMV_SLC_CAT0;
            removedSelections += (int)RemoveSelections.RMV_SLC_CAT1;
            removedSelections += (int)RemoveSelections.RMV_SLC_CAT2;
            removedSelections += (int)RemoveSelections.RMV_SLC_MACROS;
            removedSelections += (int)RemoveSelections.RMV_SLC_COUPONS;
            removedSelections += (int)RemoveSelections.RMV_SLC_DEPARTMENTS;
            removedSelections += (int)RemoveSelections.RMV_SLC_SERVICES;

            CoreApi capi = CoreApi.GetInstance();
            capi.RemoveSettings(removedSelections);
        }

        /// <summary>
        /// Sends a fixed three-item sale under the caller's reference number, with 4.05 as card
        /// total and 2.30 cash, five bank entries built from all-zero arguments and two receipt-end
        /// messages.
        /// </summary>
        internal void TrySale(int refNum)
        {
            SaleData data = new SaleData();
            data.HeadItems = headItems;
            data.RefNumber = refNum;

            SaleDetails sale = new SaleDetails();

            sale.TransactionItems.Add(new TransactionItem(1, 2m, 1.20m));
            sale.TransactionItems.Add(new TransactionItem(1, 1, (1.245m), 2.30m));
            sale.TransactionItems.Add(new TransactionItem(0, 1, (1.245m), 2.30m, "KAYISI"));
            sale.CardTotalPayment = 4.05m;
            sale.CashPayment = 2.30m;
            data.SaleBlock = sale;

            for (var i = 0; i < 5; i++)
            {
                BankPayment payment = new BankPayment(0, 0, 0, 0, 0, 0);

                sale.BankPayments.Add(payment);
            }

            data.PutCustomMessage(1, "FİŞ SONU MESAJI 1");
            data.PutCustomMessage(2, "FİŞ SONU MESAJI 2");
            CoreApi capi = CoreApi.GetInstance();
            capi.TrySale(data, false);
        }

        /// <summary>
        /// Items, bank entries and receipt-end messages match TrySale, so the two requests differ
        /// only in the cancel flag and the absent payments.
        /// </summary>
        internal void TryClearBasket(int refNum)
        {
            SaleData data = new SaleData();
            // Unlike TrySale, this sets CancelRcpt to Active and sets no cash or card payment.
            data.CancelRcpt = ActivePassive.Active;
            data.HeadItems = headItems;
            data.RefNumber = refNum;

            SaleDetails sale = new SaleDetails();

            sale.TransactionItems.Add(new TransactionItem(1, 2m, 1.20m));
            sale.TransactionItems.Add(new TransactionItem(1, 1, (1.245m), 2.30m));
            sale.TransactionItems.Add(new TransactionItem(0, 1, (1.245m), 2.30m, "KAYISI"));
            data.SaleBlock = sale;

            for (var i = 0; i < 5; i++)
            {
                BankPayment payment = new BankPayment(0, 0, 0, 0, 0, 0);

                sale.BankPayments.Add(payment);
            }

            data.PutCustomMessage(1, "FİŞ SONU MESAJI 1");
            data.PutCustomMessage(2, "FİŞ SONU MESAJI 2");
            CoreApi capi = CoreApi.GetInstance();
            capi.TrySale(data, false);
        }

        /// <summary>
        /// Same items, payments, bank entries and messages as TrySale plus an InvoiceDetails block;
        /// the cash and card totals are set on either side of the bank loop but end with the same
        /// values.
        /// </summary>
        internal void TryInvoiceSale(int refNum)
        {
            SaleData data = new SaleData();
            data.HeadItems = headItems;
            data.RefNumber = refNum;

            SaleDetails sale = new SaleDetails();

            sale.TransactionItems.Add(new TransactionItem(1, 2m, 1.20m));
            sale.TransactionItems.Add(new TransactionItem(1, 1, (1.245m), 2.30m));
            sale.TransactionItems.Add(new TransactionItem(0, 1, (1.245m), 2.30m, "KAYISI"));
            sale.CashPayment = 2.30m;
            for (var i = 0; i < 5; i++)
            {
                BankPayment payment = new BankPayment(0, 0, 0, 0, 0, 0);

                sale.BankPayments.Add(payment);
            }
            sale.CardTotalPayment = 4.05m;
            data.SaleBlock = sale;

            data.InvoiceBlock = new InvoiceDetails("11111111110", "AB", "123456");

            data.PutCustomMessage(1, "FİŞ SONU MESAJI 1");
            data.PutCustomMessage(2, "FİŞ SONU MESAJI 2");
            CoreApi capi = CoreApi.GetInstance();
            capi.TrySale(data,false);
        }

        /// <summary>
        /// Looks up the outcome of a request sent earlier with this reference number, using the
        /// shared header; the local variable is that same object, not a copy.
        /// </summary>
        internal ResultDetails getSaleResult(int refNum)
        {
            HeadBlock headItems = this.headItems;
            CoreApi capi = CoreApi.GetInstance();
            ResultDetails resultData = capi.TrySaleResult(headItems, refNum);
            return resultData;
        }

        /// <summary>
        /// Locks with true; OpenKeyLock is identical except that it passes false.
        /// </summary>
        internal void KeyLock()
        {
            CoreApi capi = CoreApi.GetInstance();
            capi.KeyLock(true);
        }

        internal void OpenKeyLock()
        {
            CoreApi capi = CoreApi.GetInstance();
            capi.KeyLock(false);
        }

        /// <summary>
        /// Like PrintZReport, this sends only the shared header and hands nothing back to the
        /// caller.
        /// </summary>
        internal void PrintXReport()
        {
            HeadBlock headItems = this.headItems;
            CoreApi capi = CoreApi.GetInstance();
            capi.PrintXReport(headItems);
        }

        internal void PrintZReport()
        {
            HeadBlock headItems = this.headItems;
            CoreApi capi = CoreApi.GetInstance();
            capi.PrintZReport(headItems);
        }

        /// <summary>
        /// As in LogOut, any error other than None becomes false and the error code itself is not
        /// passed on.
        /// </summary>
        internal bool Login(int userId, string strPassword)
        {
            bool ret = false;
            CoreApi capi = CoreApi.GetInstance();
            FcrError fcrErr = capi.LogIn(userId, strPassword);
            if (fcrErr == FcrError.None)
            {
                ret = true;
            }
            return ret;
        }

        internal bool LogOut()
        {
            bool ret = false;
            CoreApi capi = CoreApi.GetInstance();
            FcrError fcrErr = capi.LogOut();
            if (fcrErr == FcrError.None)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// The path goes to SendGraphicsLogo unchanged and any result is not returned.
        /// </summary>
        internal void GraphicLogo(String path)
        {
            /*
             * Try To Send Graphic Logo To CR
             */
            CoreApi capi = CoreApi.GetInstance();
            capi.SendGraphicsLogo(path);
        }

        /// <summary>
        /// Returns the library's path string for the given Z number as is, without further
        /// handling.
        /// </summary>
        internal string TranFile(int zNum)
        {
            CoreApi capi = CoreApi.GetInstance();
            string filePath = capi.GetTranFile(zNum);
            return filePath;
        }

        /// <summary>
        /// Only the operation type comes from the caller; acquirer, batch, reference, StanNo and
        /// the amount of 25 are fixed.
        /// </summary>
        internal void BankOpts(int operationType)
        {
            CoreApi capi = CoreApi.GetInstance();
            BankRequest request = new BankRequest();
            request.OperationType = operationType;
            request.AcquirerId = 1;
            request.BatchNo = 1;
            request.Amount = 25m;
            request.ReferenceNr = "1";
            request.StanNo = 1;
            capi.SendBankOpts(request);
        }

        /// <summary>
        /// Sends a return request for a fixed receipt: ZNo, ReceiptNo and EruNo of 1, a fixed
        /// terminal serial, VAT 2.5 and amount 25.
        /// </summary>
        internal void ReturnReceipt()
        {
            CoreApi capi = CoreApi.GetInstance();
            ReturnReceipt request = new ReturnReceipt();
            request.ReturnReceiptBlock.ZNo = 1;
            request.ReturnReceiptBlock.ReceiptNo = 1;
            request.ReturnReceiptBlock.EruNo = 1;
            request.ReturnReceiptBlock.TermSerialNo = "RG 11163973";
            request.ReceiptVat = 2.5m;
            request.ReceiptAmount = 25;
            capi.SendReturnReceipt(request);
        }
    }
}
