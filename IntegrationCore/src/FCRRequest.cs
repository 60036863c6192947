using System;
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Builds the request messages sent to the register. A request is the 3-byte message id, a BER
    /// length and a flat list of data TLVs (no group tags). Numbers are packed BCD, amounts 6 bytes
    /// with 2 decimals, text is DefaultEncoding padded with 0x00 to its width; a negative number is
    /// sent as 0 and one too wide for its field keeps its low digits.
    ///
    /// Every message starts with DF8208 sequence (3), DF8210 system date YYMMDD (3) and DF8211
    /// system time HHMMSS (3). Where a head block is taken it follows: DFE001 merchant (4), DFE002
    /// terminal (4), DFE003 register number (2), DFE004 / DFE005 / DFE006 product / section / VAT
    /// group version (3 each). The rest, by message:
    /// - FF8A06 sale: DFE008 reference (3); DFE02E parameters (2): first byte bit 0 old-CR sale mode,
    ///   second byte one bit per flag that is Active: bit 0 CancelRcpt (cancel the receipt), 1
    ///   CashierStatus, 2 VoidOnPayFail, 3 VoidOnPowerFail, 4 PluBarcode; DFE025 provision code (12,
    ///   only when set); DFE02B custom messages (5 x 48, only when one is set); DFE02C invoice (SSN 6
    ///   BCD, serial 6, number 13); DFE02D service (amount 6, serial 11, firm 20); DFE060 tax free
    ///   (name 20, surname 20, address 40, country 20, passport 20); DFE031 advance sale (name 20,
    ///   surname 20, title 20, SSN 6 BCD, amount 6); the blocks only when set. Then DFE02A sale block:
    ///   fiscal id 11, Z 2, doc 3, item count 1, items, subtotal discount 6, subtotal surcharge 6,
    ///   cash 6, card total 6, other total 6, wallet 6, exchange total code 2 + amount 6, bank count
    ///   1 + 18 each (acquirer 2, operation 1, installment 1, points 6, currency 2, amount 6),
    ///   exchange count 1 + 7 each (currency 1, amount 6), other count 1 + 7 each (id 1, amount 6).
    ///   An item is type 1, PLU 3, section 1, name 20, quantity 3 (3 decimals), unit price 6, then
    ///   adjustment count 1 (0 or 1) and per adjustment its AdjustmentType 1 + value 6 (a percent
    ///   as 2 decimals).
    /// - FF8A06 sale result: head and DFE008 only; the missing DFE02A tells it from a sale.
    /// - FF8A08 X / Z / Z detail: head, DFE02E (00, report type: 1 X, 2 Z, 0 Z detail), DF820B Z
    ///   number (2; below 0 goes as 0, meaning the last Z).
    /// - FF8A02 settings download: head, DFE019 block count (2), DFE01A block number (2), DFE01B the
    ///   block's products (count 1 + at most 25 product records); block 1 also carries the lists
    ///   that are not empty: DFE01D sections, DFE01F VAT groups, DFE04A headers, DFE04B cashiers,
    ///   DFE04C exchanges, DFE05E other payment types, and DFE04D other settings when set (limit 6,
    ///   discount rate 2, surcharge rate 2, stock control 1, printer quality 2). The list records
    ///   are those ParseSettingUpload reads: section 1 (id*10 + VAT group) + 17 name area (name in
    ///   the first 11) + price 6; VAT no 1 + rate*100 2; header no 1 + text 24; cashier (count 2)
    ///   id 2 + name 16 + password 10; exchange id 1 + name 6 + rate 6 (4 decimals); other payment
    ///   type id 1 + name 15. Lists have a 1-byte count (cashiers 2), so at most 99 (9999) go out.
    /// - Product record: barcode 7 BCD, PLU 3, section 1, sub-category 2, stock 4 (3 decimals),
    ///   name length 1 (00 = fixed 11-byte name for PluNameConstant / old CR, else 0x20), the name,
    ///   price 6. GetProductBlock gives a 3-byte count and the records; SendBulk puts FF8A0A and the
    ///   3-byte version in front of it.
    /// - FF8A09 settings upload: head, DFE01A block number (2).
    /// - FF8A0C cashier: DFE05B cashier no 2 + password 10 (log-out is 0 and empty).
    /// - FF8A0D slip: one DFE05C per line: the LineStyle value (1 byte) then the text (at most 48).
    /// - FF8A0E remove settings: DFE02E the SettingItem mask, 4 bytes big-endian binary.
    /// - FF8A0F logo: DFE019 block count (2), DFE01A block number (2), DFE05C the 1024-byte chunk.
    /// - FF8A03 transaction file: DF820B Z number (2; below 0 goes as 0, meaning the last Z).
    /// - FF8A11 bank operation: DFE021 operation 1, DFE024 acquirer 2, DFE023 batch 3, DFE022 STAN
    ///   3, DFE025 reference 12, DFE027 amount 6.
    /// - FF8A12 return receipt: DFE029 (fiscal id 11, Z 2, receipt 3, EKU 2), DFE027 amount 6,
    ///   DFE028 VAT 6, DFE02B custom messages (5 x 48, only when one is set).
    /// </summary>
    internal class FCRRequest
    {
        private const int PRODUCTS_PER_BLOCK = 25;
        private const int CNT_CUSTOM_MESSAGE = 5;
        private const int LEN_CUSTOM_MESSAGE = 48;
        private const int LEN_PLUNAME_LONG = 20;
        private const int LEN_SECTION_NAME_AREA = 17;
        private const int LEN_SERVICE_FIRM = 20;
        private const int LEN_SLIP_LINE = 48;
        private const int LEN_REMOVE_MASK = 4;
        private const int MAX_LIST_COUNT = 99;
        private const int MAX_CASHIER_COUNT = 9999;

        private static bool oldCrSaleMode = false;
        private int sequence;
        private DateTime systemDate = DateTime.Now;

        /// <summary>
        /// Sequence number stamped into the request (DF8208).
        /// </summary>
        internal int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        /// <summary>
        /// Date and time of the computer, sent as DF8210 / DF8211.
        /// </summary>
        internal DateTime SystemDate
        {
            get { return systemDate; }
            set { systemDate = value; }
        }

        /// <summary>
        /// Old registered-CR interface: fixed 11-byte PLU names.
        /// </summary>
        internal static bool OldCrSaleMode
        {
            get { return oldCrSaleMode; }
            set { oldCrSaleMode = value; }
        }

        internal List<byte> PrepareSaleRequest(SaleData saleData)
        {
            List<byte> body = CommonFields();
            AddHead(body, saleData.HeadItems);
            body.AddRange(Number(CrTag.TAG_SALEREF_NUMBER, CrLength.LEN_REFERANS_NR, saleData.RefNumber));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_SALE_PARAMETERS, SaleParameters(saleData)));

            if (!String.IsNullOrEmpty(saleData.ProvisionCode))
            {
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_BANK_REF_NO, Text(saleData.ProvisionCode, CrLength.LEN_BANK_ASC_REF_NO)));
            }
            AddCustomMessages(body, saleData.CustomMessages);

            if (saleData.InvoiceBlock != null)
            {
                InvoiceDetails invoice = saleData.InvoiceBlock;
                List<byte> block = Digits(invoice.SsnNumber, CrLength.LEN_INVOICE_SSN);
                block.AddRange(Text(invoice.InvoiceSerial, CrLength.LEN_INVOICE_SERIAL_NR));
                block.AddRange(Text(invoice.InvoiceNr, CrLength.LEN_INVOICE_SEQUENCE_NR));
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_OLD_INVOICE_BLOCK, block));
            }
            if (saleData.ServiceBlock != null)
            {
                ServiceDetails service = saleData.ServiceBlock;
                List<byte> block = Amount(service.TransferringAmount);
                block.AddRange(Text(service.SerialNumber, CrLength.LEN_SERIAL));
                block.AddRange(Text(service.FirmName, LEN_SERVICE_FIRM));
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_SERVICE_BLOCK, block));
            }
            if (saleData.TaxFreeBlock != null)
            {
                TaxFreeDetails taxFree = saleData.TaxFreeBlock;
                List<byte> block = Text(taxFree.PassengerName, CrLength.LEN_NAME_OR_SURNAME);
                block.AddRange(Text(taxFree.PassengerSurname, CrLength.LEN_NAME_OR_SURNAME));
                block.AddRange(Text(taxFree.PassengerAddress, CrLength.LEN_TAXFREE_PASSENGER_ADDRESS));
                block.AddRange(Text(taxFree.PassengerCountry, CrLength.LEN_TAXFREE_PASSENGER_COUNTRY));
                block.AddRange(Text(taxFree.PasswordNo, CrLength.LEN_TAXFREE_PASSWORD_NO));
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_TAXFREE_BLOCK, block));
            }
            if (saleData.AdvanceSaleBlock != null)
            {
                AdvanceSaleDetails advance = saleData.AdvanceSaleBlock;
                List<byte> block = Text(advance.CustomerName, CrLength.LEN_NAME_OR_SURNAME);
                block.AddRange(Text(advance.CustomerSurname, CrLength.LEN_NAME_OR_SURNAME));
                block.AddRange(Text(advance.Title, CrLength.LEN_ADVANCE_SALE_TITLE));
                block.AddRange(Digits(advance.SSNNumber, CrLength.LEN_INVOICE_SSN));
                block.AddRange(Amount(advance.Amount));
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_ADVANCE_SALE, block));
            }

            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_SALE_BLOCK, SaleBlock(saleData.SaleBlock)));
            return Message(ReqMsgToFCR.REQ_SALE, body);
        }

        internal List<byte> PrepareSaleResult(HeadBlock headItems, int refNumber)
        {
            List<byte> body = CommonFields();
            AddHead(body, headItems);
            body.AddRange(Number(CrTag.TAG_SALEREF_NUMBER, CrLength.LEN_REFERANS_NR, refNumber));
            return Message(ReqMsgToFCR.REQ_SALE, body);
        }

        internal List<byte> PrepareXZReport(HeadBlock headItems, int reportType, int zNumber)
        {
            List<byte> body = CommonFields();
            AddHead(body, headItems);
            List<byte> parameters = new List<byte>();
            parameters.Add(0x00);
            parameters.Add((byte)reportType);
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_SALE_PARAMETERS, parameters));
            body.AddRange(Number(CrTag.TAG_ZNUMBER, CrLength.LEN_ZNO, zNumber));
            return Message(ReqMsgToFCR.REQ_Z_DATA, body);
        }

        internal List<byte> PrepareSettingsDownloadRequest(SettingData settingData)
        {
            List<byte> body = CommonFields();
            AddHead(body, settingData.HeadItems);
            body.AddRange(Number(CrTag.TAG_BLOCK_COUNT, CrLength.LEN_BLOCK_COUNT, settingData.BlockCount));
            body.AddRange(Number(CrTag.TAG_BLOCK_NR, CrLength.LEN_BLOCK_NUMBER, settingData.BlockNumber));

            // This block's slice of the products, 25 a block.
            int blockNumber = Math.Max(settingData.BlockNumber, 1);
            int first = (blockNumber - 1) * PRODUCTS_PER_BLOCK + 1;
            int last = Math.Min(blockNumber * PRODUCTS_PER_BLOCK, settingData.Products.Count);
            List<CrProduct> slice = ProductRange(settingData.Products, first, last);
            if (slice.Count > 0)
            {
                List<byte> block = Bcd(slice.Count, 1);
                foreach (CrProduct product in slice)
                {
                    block.AddRange(ProductRecord(product, settingData.PluNameConstant));
                }
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_PRODUCT_BLOCK, block));
            }

            // The other lists travel once, with block 1.
            if (blockNumber == 1)
            {
                AddList(body, CrTag.TAG_SECTION_BLOCK, settingData.Sections, 1, MAX_LIST_COUNT, (block, section) =>
                {
                    block.AddRange(Bcd((section.SectionId % 10) * 10 + section.VatGroup % 10, 1));
                    block.AddRange(Text(section.Name, CrLength.LEN_SECTIONNAME_PRG));
                    block.AddRange(new byte[LEN_SECTION_NAME_AREA - CrLength.LEN_SECTIONNAME_PRG]);
                    block.AddRange(Amount(section.Price));
                });
                AddList(body, CrTag.TAG_VATGRP_BLOCK, settingData.VatGroups, 1, MAX_LIST_COUNT, (block, vatGroup) =>
                {
                    block.AddRange(Bcd(vatGroup.No, CrLength.LEN_VATGRP_NO));
                    block.AddRange(Bcd((long)vatGroup.VatRate * 100, CrLength.LEN_VATRATE));
                });
                AddList(body, CrTag.TAG_RCPT_HEADER_BLOCK, settingData.ReceipHeaders, 1, MAX_LIST_COUNT, (block, header) =>
                {
                    block.AddRange(Bcd(header.LineNo, CrLength.LEN_RCPT_HEAD_NO));
                    block.AddRange(Text(header.LineText, CrLength.LEN_RCPT_HEAD_TEXT));
                });
                AddList(body, CrTag.TAG_CASHIER_BLOCK, settingData.Cashiers, 2, MAX_CASHIER_COUNT, (block, cashier) =>
                {
                    block.AddRange(Bcd(cashier.Id, CrLength.LEN_CASHIER_NO));
                    block.AddRange(Text(cashier.Name, CrLength.LEN_CASHIER_NAME));
                    block.AddRange(Text(cashier.Password, CrLength.LEN_CASHIER_PWD));
                });
                AddList(body, CrTag.TAG_EXCHANGE_BLOCK, settingData.Exchanges, 1, MAX_LIST_COUNT, (block, exchange) =>
                {
                    block.AddRange(Bcd(exchange.Id, CrLength.LEN_EXCHANGE_NO));
                    block.AddRange(Text(exchange.Name, CrLength.LEN_EXCHANGE_NAME));
                    block.AddRange(Scaled(exchange.Rate, 4, CrLength.LEN_EXCHANGE_RATE));
                });
                AddList(body, CrTag.TAG_OTHER_PAY_BLOCK, settingData.OtherPayTypes, 1, MAX_LIST_COUNT, (block, payType) =>
                {
                    block.AddRange(Bcd(payType.Id, CrLength.LEN_OTHERPAY_ID));
                    block.AddRange(Text(payType.Name, CrLength.LEN_OTHERPAY_NAME));
                });
                if (settingData.OtherSettings != null)
                {
                    CROtherSettings other = settingData.OtherSettings;
                    List<byte> block = Amount(other.ReceiptLimit);
                    block.AddRange(Bcd(other.DiscountRate, 2));
                    block.AddRange(Bcd(other.SurchargeRate, 2));
                    block.AddRange(Bcd(other.StockControl ? 1 : 0, 1));
                    block.AddRange(Bcd(other.PrinterQuality, 2));
                    body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_OTHER_SETTING_BLOCK, block));
                }
            }
            return Message(ReqMsgToFCR.REQ_DOWNLOAD_SETTINGS, body);
        }

        internal List<byte> PrepareSettingUploadRequest(int blockNumber, HeadBlock headItems)
        {
            List<byte> body = CommonFields();
            AddHead(body, headItems);
            body.AddRange(Number(CrTag.TAG_BLOCK_NR, CrLength.LEN_BLOCK_NUMBER, blockNumber));
            return Message(ReqMsgToFCR.REQ_UPLOAD_SETTINGS, body);
        }

        /// <summary>
        /// Products first..last (1-based, inclusive) as a 3-byte BCD count and the product records.
        /// </summary>
        internal List<byte> GetProductBlock(List<CrProduct> products, int first, int last, bool oldCr)
        {
            List<CrProduct> range = ProductRange(products, first, last);
            List<byte> block = Bcd(range.Count, 3);
            foreach (CrProduct product in range)
            {
                block.AddRange(ProductRecord(product, oldCr));
            }
            return block;
        }

        internal List<byte> PrepareCashierOps(int userId, string password)
        {
            List<byte> body = CommonFields();
            List<byte> login = Bcd(userId, CrLength.LEN_CASHIER_NO);
            login.AddRange(Text(password, CrLength.LEN_CASHIER_PWD));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_CASHIER_LOGIN, login));
            return Message(ReqMsgToFCR.REQ_USER_LOGIN, body);
        }

        internal List<byte> PrepareSlipMessage(SlipInfo slipInfo)
        {
            List<byte> body = CommonFields();
            if (slipInfo != null && slipInfo.Lines != null)
            {
                foreach (SlipLine line in slipInfo.Lines)
                {
                    List<byte> data = new List<byte>();
                    data.Add((byte)line.TextStyle);
                    byte[] text = UtilGMP.DefaultEncoding.GetBytes(line.LineText ?? "");
                    for (int i = 0; i < text.Length && i < LEN_SLIP_LINE; i++) data.Add(text[i]);
                    body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_RAWDATA_BLOCK, data));
                }
            }
            return Message(ReqMsgToFCR.REQ_PRINT_SLIP, body);
        }

        internal List<byte> PrepareRemoveSettings(int mask)
        {
            List<byte> body = CommonFields();
            List<byte> data = new List<byte>();
            for (int shift = (LEN_REMOVE_MASK - 1) * 8; shift >= 0; shift -= 8)
            {
                data.Add((byte)(mask >> shift));
            }
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_SALE_PARAMETERS, data));
            return Message(ReqMsgToFCR.REQ_REMOVE_SETTINGS, body);
        }

        /// <summary>
        /// Block blockNo (1-based) of blockCount: the logo bytes from (blockNo - 1) * 1024, at most 1024.
        /// </summary>
        internal List<byte> PrepareSendBitmap(int blockNo, int blockCount, byte[] logo)
        {
            List<byte> body = CommonFields();
            body.AddRange(Number(CrTag.TAG_BLOCK_COUNT, CrLength.LEN_BLOCK_COUNT, blockCount));
            body.AddRange(Number(CrTag.TAG_BLOCK_NR, CrLength.LEN_BLOCK_NUMBER, blockNo));
            List<byte> chunk = new List<byte>();
            if (logo != null)
            {
                int start = Math.Max(blockNo - 1, 0) * CrLength.BMP_BLOCK_SIZE;
                for (int i = start; i < logo.Length && i < start + CrLength.BMP_BLOCK_SIZE; i++) chunk.Add(logo[i]);
            }
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_RAWDATA_BLOCK, chunk));
            return Message(ReqMsgToFCR.REQ_PROG_BITMAP_LOGO, body);
        }

        internal List<byte> PrepareTranFileRequest(int zNumber)
        {
            List<byte> body = CommonFields();
            body.AddRange(Number(CrTag.TAG_ZNUMBER, CrLength.LEN_ZNO, zNumber));
            return Message(ReqMsgToFCR.REQ_TRANSACTION_FILE, body);
        }

        internal List<byte> PrepareSendBankOperations(BankRequest bankRequest)
        {
            List<byte> body = CommonFields();
            body.AddRange(Number(CrTag.TAG_BANK_OP_TYPE, CrLength.LEN_BANK_OP_TYPE, bankRequest.OperationType));
            body.AddRange(Number(CrTag.TAG_BANK_ACQ_ID, CrLength.LEN_ACQUIRE_ID, bankRequest.AcquirerId));
            body.AddRange(Number(CrTag.TAG_BANK_BATCH_NO, CrLength.LEN_BANK_BATCH_NO, bankRequest.BatchNo));
            body.AddRange(Number(CrTag.TAG_BANK_STAN_NO, CrLength.LEN_BANK_STAN_NO, bankRequest.StanNo));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_BANK_REF_NO, Text(bankRequest.ReferenceNr, CrLength.LEN_BANK_ASC_REF_NO)));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_BANK_AMOUNT, Amount(bankRequest.Amount)));
            return Message(ReqMsgToFCR.REQ_BANK_OPTIONS, body);
        }

        internal List<byte> PrepareSendReturnReceipt(ReturnReceipt returnReceipt)
        {
            List<byte> body = CommonFields();
            ReturnReceiptBlock receipt = returnReceipt.ReturnReceiptBlock;
            List<byte> block = Text(receipt.TermSerialNo, CrLength.LEN_SERIAL);
            block.AddRange(Bcd(receipt.ZNo, CrLength.LEN_ZNO));
            block.AddRange(Bcd(receipt.ReceiptNo, CrLength.LEN_DOC_NO));
            block.AddRange(Bcd(receipt.EruNo, CrLength.LEN_ERUNO));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_RETURN_RCPT_BLOCK, block));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_BANK_AMOUNT, Amount(returnReceipt.ReceiptAmount)));
            body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_BANK_VAT, Amount(returnReceipt.ReceiptVat)));
            AddCustomMessages(body, returnReceipt.CustomMessages);
            return Message(ReqMsgToFCR.REQ_RETURN_RECEIPT, body);
        }

        /// <summary>
        /// Sequence, system date and system time.
        /// </summary>
        private List<byte> CommonFields()
        {
            List<byte> body = new List<byte>();
            body.AddRange(Number(TransactDataTag.TAG_SEQUENCE, GMPConstants.LEN_SEQUENCE, sequence));
            body.AddRange(Number(TransactDataTag.TAG_SYSDATE, GMPConstants.LEN_DATE,
                (systemDate.Year % 100) * 10000 + systemDate.Month * 100 + systemDate.Day));
            body.AddRange(Number(TransactDataTag.TAG_SYSTIME, GMPConstants.LEN_TIME,
                systemDate.Hour * 10000 + systemDate.Minute * 100 + systemDate.Second));
            return body;
        }

        private static void AddHead(List<byte> body, HeadBlock headItems)
        {
            body.AddRange(Number(CrTag.TAG_MERCHANT_CODE, CrLength.LEN_MERCHANT_CODE, headItems.MerchantCode));
            body.AddRange(Number(CrTag.TAG_TERMINAL_CODE, CrLength.LEN_TERMINAL_CODE, headItems.TerminalCode));
            body.AddRange(Number(CrTag.TAG_CASHIER_CODE, CrLength.LEN_CASHIER_CODE, headItems.RegisterNumber));
            body.AddRange(Number(CrTag.TAG_PRODUCT_VERSION, CrLength.LEN_VERSION, headItems.ProductVersion));
            body.AddRange(Number(CrTag.TAG_SECTION_VERSION, CrLength.LEN_VERSION, headItems.SectionVersion));
            body.AddRange(Number(CrTag.TAG_VATGRUP_VERSION, CrLength.LEN_VERSION, headItems.VatGrpVersion));
        }

        private static List<byte> SaleParameters(SaleData saleData)
        {
            int flags = 0;
            if (saleData.CancelRcpt == ActivePassive.Active) flags |= 0x01;
            if (saleData.CashierStatus == ActivePassive.Active) flags |= 0x02;
            if (saleData.VoidOnPayFail == ActivePassive.Active) flags |= 0x04;
            if (saleData.VoidOnPowerFail == ActivePassive.Active) flags |= 0x08;
            if (saleData.PluBarcode == ActivePassive.Active) flags |= 0x10;
            List<byte> parameters = new List<byte>();
            parameters.Add((byte)(oldCrSaleMode ? 0x01 : 0x00));
            parameters.Add((byte)flags);
            return parameters;
        }

        /// <summary>
        /// Five 48-byte lines in one DFE02B, sent only when a line has text.
        /// </summary>
        private static void AddCustomMessages(List<byte> body, string[] messages)
        {
            if (messages == null) return;
            bool any = false;
            List<byte> block = new List<byte>();
            for (int i = 0; i < CNT_CUSTOM_MESSAGE; i++)
            {
                string line = i < messages.Length ? messages[i] : null;
                if (!String.IsNullOrEmpty(line)) any = true;
                block.AddRange(Text(line, LEN_CUSTOM_MESSAGE));
            }
            if (any)
            {
                body.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_CUSTOM_MESSAGE, block));
            }
        }

        private static List<byte> SaleBlock(SaleDetails sale)
        {
            List<byte> block = Text(sale.FiscalId, CrLength.LEN_SERIAL);
            block.AddRange(Bcd(sale.ZNo, CrLength.LEN_ZNO));
            block.AddRange(Bcd(sale.DocNo, CrLength.LEN_DOC_NO));

            List<TransactionItem> items = UpTo(sale.TransactionItems, MAX_LIST_COUNT);
            block.AddRange(Bcd(items.Count, CrLength.LEN_CNT_TRNS_ITEMS));
            foreach (TransactionItem item in items)
            {
                block.AddRange(Bcd((int)item.ItemType, 1));
                block.AddRange(Bcd(item.PluNo, CrLength.LEN_PLU_NO));
                block.AddRange(Bcd(item.SectionId, CrLength.LEN_SEC_NO));
                block.AddRange(Text(item.ProductName, CrLength.LEN_PLUNAME_SALE));
                block.AddRange(Scaled(item.Quantity, 3, CrLength.LEN_QUANTITY));
                block.AddRange(Amount(item.UnitPrice));
                Adjustment adjustment = item.ItemAdjustment;
                if (adjustment != null && adjustment.AdjustmentValue != 0)
                {
                    block.AddRange(Bcd(1, CrLength.LEN_CNT_ADJUSTMENT));
                    block.AddRange(Bcd((int)adjustment.AdjType, CrLength.LEN_ADJUSTMENT_TYPE));
                    block.AddRange(Amount(adjustment.AdjustmentValue));
                }
                else
                {
                    block.AddRange(Bcd(0, CrLength.LEN_CNT_ADJUSTMENT));
                }
            }

            block.AddRange(Amount(sale.SubtotalDiscount));
            block.AddRange(Amount(sale.SubtotalSurcharge));
            block.AddRange(Amount(sale.CashPayment));
            block.AddRange(Amount(sale.CardTotalPayment));
            block.AddRange(Amount(sale.OtherPayTotal));
            block.AddRange(Amount(sale.WalletPayment));
            ExchangePayment exchangeTotal = sale.ExchangeTotalPayInTL ?? new ExchangePayment();
            block.AddRange(Bcd(exchangeTotal.CurrencyId, CrLength.LEN_EXCHANGE_CODE));
            block.AddRange(Amount(exchangeTotal.Amount));

            List<BankPayment> banks = UpTo(sale.BankPayments, MAX_LIST_COUNT);
            block.AddRange(Bcd(banks.Count, CrLength.LEN_CNT_BANK_PAYMENT));
            foreach (BankPayment bank in banks)
            {
                block.AddRange(Bcd(bank.AcquirerId, CrLength.LEN_ACQUIRE_ID));
                block.AddRange(Bcd(bank.OperationType, CrLength.LEN_BANK_OP_TYPE));
                block.AddRange(Bcd(bank.Installment, CrLength.LEN_INSTALLMENT));
                block.AddRange(Amount(bank.PointsToUse));
                block.AddRange(Bcd(bank.CurrencyCode, CrLength.LEN_EXCHANGE_CODE));
                block.AddRange(Amount(bank.Amount));
            }

            List<ExchangePayment> exchanges = UpTo(sale.ExchangePayments, MAX_LIST_COUNT);
            block.AddRange(Bcd(exchanges.Count, CrLength.LEN_CNT_EXCHANGE));
            foreach (ExchangePayment exchange in exchanges)
            {
                block.AddRange(Bcd(exchange.CurrencyId, CrLength.LEN_EXCHANGE_INDEX));
                block.AddRange(Amount(exchange.Amount));
            }

            List<OtherPayment> others = UpTo(sale.OtherPayments, MAX_LIST_COUNT);
            block.AddRange(Bcd(others.Count, 1));
            foreach (OtherPayment other in others)
            {
                block.AddRange(Bcd(other.Id, CrLength.LEN_OTHERPAY_ID));
                block.AddRange(Amount(other.Amount));
            }
            return block;
        }

        /// <summary>
        /// Products first..last (1-based, inclusive, cut to the list).
        /// </summary>
        private static List<CrProduct> ProductRange(List<CrProduct> products, int first, int last)
        {
            List<CrProduct> range = new List<CrProduct>();
            if (products == null) return range;
            for (int i = Math.Max(first, 1); i <= last && i <= products.Count; i++)
            {
                range.Add(products[i - 1]);
            }
            return range;
        }

        private static List<byte> ProductRecord(CrProduct product, bool fixedName)
        {
            List<byte> record = Digits(product.Barcode, CrLength.LEN_BCD_BARCODE);
            record.AddRange(Bcd(product.PluNo, CrLength.LEN_PLU_NO));
            record.AddRange(Bcd(product.Section, CrLength.LEN_SEC_NO));
            record.AddRange(Bcd(product.SubCategory, CrLength.LEN_SUB_CATEGORY));
            record.AddRange(Scaled(product.Stock, 3, CrLength.LEN_STOCK));
            if (fixedName)
            {
                record.Add(0x00);
                record.AddRange(Text(product.ProductName, CrLength.LEN_PLUNAME_PRG));
            }
            else
            {
                record.AddRange(Bcd(LEN_PLUNAME_LONG, 1));
                record.AddRange(Text(product.ProductName, LEN_PLUNAME_LONG));
            }
            record.AddRange(Amount(product.Price));
            return record;
        }

        /// <summary>
        /// A list as one TLV: its count (countLen bytes, at most maxCount entries) and its records.
        /// Nothing is written for an empty list.
        /// </summary>
        private static void AddList<T>(List<byte> body, int tag, List<T> items, int countLen, int maxCount, Action<List<byte>, T> writeRecord)
        {
            List<T> list = UpTo(items, maxCount);
            if (list.Count == 0) return;
            List<byte> block = Bcd(list.Count, countLen);
            foreach (T item in list)
            {
                writeRecord(block, item);
            }
            body.AddRange(UtilGMP.GetDataInTLV(tag, block));
        }

        /// <summary>
        /// The first maxCount entries of items, as many as a list's count field holds.
        /// </summary>
        private static List<T> UpTo<T>(List<T> items, int maxCount)
        {
            if (items == null) return new List<T>();
            return items.GetRange(0, Math.Min(items.Count, maxCount));
        }

        private static List<byte> Message(int messageId, List<byte> body)
        {
            return UtilGMP.GetDataInTLV(messageId, body);
        }

        private static List<byte> Number(int tag, int len, long value)
        {
            return UtilGMP.GetDataInTLV(tag, Bcd(value, len));
        }

        /// <summary>
        /// value as len bytes of packed BCD; below 0 gives 0.
        /// </summary>
        private static List<byte> Bcd(long value, int len)
        {
            if (value < 0) value = 0;
            return UtilGMP.ConvertIntToBCD(value, len);
        }

        /// <summary>
        /// value with decimals implied digits as len bytes of BCD.
        /// </summary>
        private static List<byte> Scaled(decimal value, int decimals, int len)
        {
            for (int i = 0; i < decimals; i++) value *= 10;
            value = Math.Round(value, 0, MidpointRounding.AwayFromZero);
            return Bcd((long)value, len);
        }

        /// <summary>
        /// An amount: 6 bytes with 2 decimals.
        /// </summary>
        private static List<byte> Amount(decimal value)
        {
            return Scaled(value, 2, CrLength.LEN_AMOUNT);
        }

        /// <summary>
        /// The digits of text (other characters dropped, the last len * 2 kept) as len bytes of BCD.
        /// </summary>
        private static List<byte> Digits(string text, int len)
        {
            string digits = "";
            foreach (char c in text ?? "")
            {
                if (c >= '0' && c <= '9') digits += c;
            }
            if (digits.Length > len * 2) digits = digits.Substring(digits.Length - len * 2);
            return Bcd(digits.Length == 0 ? 0 : Int64.Parse(digits), len);
        }

        /// <summary>
        /// text in DefaultEncoding, cut to width bytes and padded with 0x00.
        /// </summary>
        private static List<byte> Text(string text, int width)
        {
            byte[] bytes = UtilGMP.DefaultEncoding.GetBytes(text ?? "");
            List<byte> field = new List<byte>(width);
            for (int i = 0; i < width; i++)
            {
                field.Add(i < bytes.Length ? bytes[i] : (byte)0);
            }
            return field;
        }
    }
}
