/*
 * Plain data holders that carry requests to the CoreApi calls and results back from them:
 * BankRequest feeds SendBankOpts, ReturnReceipt with its ReturnReceiptBlock feeds
 * SendReturnReceipt, and SlipInfo with its SlipLine entries feeds SendSlip. The response types
 * expose their error only through a read-only property. CoreApi calls the internal
 * SetResponseError with CommError when the device sends no bytes; otherwise the object built by
 * the parser is returned. A BankResponse reference number received without error is kept by
 * CoreApi as the provision code, copied into the next TrySale, and then cleared.
 */
using System;
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Passed whole to SendBankOpts, which builds its request from these values together with the
    /// current sequence number and system date.
    /// </summary>
    public class BankRequest
    {

        private int operationType;       // 1 sale, 2 sale cancel, 3 return
        private int acquirerId;          // Acq Id sale and return
        private int batchNo;             // bank batch
        private int stanNo;              // bank operation id
        private string referenceNr = ""; // transaction id
        private Decimal amount;          // amount

        public int OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }

        public int AcquirerId
        {
            get { return acquirerId; }
            set { acquirerId = value; }
        }

        public int BatchNo
        {
            get { return batchNo; }
            set { batchNo = value; }
        }

        public int StanNo
        {
            get { return stanNo; }
            set { stanNo = value; }
        }


        public String ReferenceNr
        {
            get { return referenceNr; }
            set { referenceNr = value; }
        }

        public Decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

    }

    /// <summary>
    /// ReferenceNr starts empty and SendBankOpts copies it to the provision code only when
    /// ResponseError is None, so an empty number with no error makes the next TrySale keep the
    /// sale's own ProvisionCode.
    /// </summary>
    public class BankResponse
    {
        private FcrError responseError;
        private String referenceNr = "";

        public String ReferenceNr
        {
            get { return referenceNr; }
            set { referenceNr = value; }
        }

        public FcrError ResponseError
        {
            get { return responseError; }
        }

        /// <summary>
        /// Internal so that only library code can set the error; SendBankOpts uses it to set
        /// CommError when SendRecv returns no bytes.
        /// </summary>
        internal void SetResponseError(FcrError fcrError)
        {
            responseError = fcrError;
        }
    }
    public class ReturnReceipt
    {
        private Decimal receiptVat;                   // Fiþ için KDV Tutarý
        private Decimal receiptAmount;                // Fiþ için toplam tutar
        /// <summary>
        /// Created together with the receipt, so a new ReturnReceipt already has a block to fill.
        /// </summary>
        private ReturnReceiptBlock returnReceiptBlock = new ReturnReceiptBlock();  // Fiþin ilgili alanlarý
        /// <summary>
        /// Five slots, one for each message line; a line never given text stays null.
        /// </summary>
        private String[] customMessage = new String[5] ; // Fiþin Ýade Alan kýsmýndaki Müþteri Gönderilmesi Mesajlarý

        public ReturnReceipt()
        {

        }

        public ReturnReceiptBlock ReturnReceiptBlock
        {
            get { return returnReceiptBlock; }
            set { returnReceiptBlock = value; }
        }

        public Decimal ReceiptAmount
        {
            get { return this.receiptAmount;}
            set { this.receiptAmount = value; }
        }

        public Decimal ReceiptVat
        {
            get { return this.receiptVat; }
            set { this.receiptVat = value; }
        }

        public int PutCustomMessage(int line, String message )
        {
            if (line <= 0 || line > 5) return -1;

            if (message.Length > 48)
            {
                message = message.Substring(0, 48);
            }

            customMessage[line - 1] = message;

            return 0;
        }

        /// <summary>
        /// Returns the array itself rather than a copy, so writes through it skip the line check
        /// and the 48-character cut.
        /// </summary>
        public String[] CustomMessages
        {
            get { return this.customMessage; }
        }
    }
    public class ReturnReceiptResponse
    {
        private FcrError responseError;
        
        public FcrError ResponseError
        {
            get { return responseError; }
        }

        /// <summary>
        /// SendReturnReceipt sets CommError through this when no reply arrives.
        /// </summary>
        internal void SetResponseError(FcrError fcrError)
        {
            responseError = fcrError;
        }
    }
    public class ReturnReceiptBlock
    {
        private String termSerialNo = "";    // okc serial no
        private int zNo;                     // z no
        private int receiptNo;               // iade referans
        private int eruNo;

        public String TermSerialNo
        {
            get { return termSerialNo; }
            set { termSerialNo = value; }
        }

        public int ZNo
        {
            get { return zNo; }
            set { zNo = value; }
        }

        public int ReceiptNo
        {
            get { return receiptNo; }
            set { receiptNo = value; }
        }

        public int EruNo
        {
            get { return eruNo; }
            set { eruNo = value; }
        }
    }
    public class SlipInfo
    {
        private List<SlipLine> lines;

        public List<SlipLine> Lines
        {
            get { return this.lines; }
            set { this.lines = value; }
        }

        /// <summary>
        /// Starts with an empty list, so Lines is never null unless a caller assigns null.
        /// </summary>
        public SlipInfo()
        {
            lines = new List<SlipLine>();
        }
    }

    public class SlipLine
    {
        private LineStyle textStyle = LineStyle.Normal;
        private String lineText = "";

        public LineStyle TextStyle
        {
            get { return this.textStyle; }
            set { this.textStyle = value; }
        }

        public String LineText
        {
            get { return this.lineText; }
            set { this.lineText = value; }
        }

        public SlipLine()
        {
        }

        public SlipLine(String text, LineStyle style)
        {
            this.lineText = text;
            this.textStyle = style;
        }
    }
    public class ResultReqData
    {
        private HeadBlock headItems;
        private int saleRefNumber;

        public HeadBlock HeadItems
        {
            get { return this.headItems; }
            set { this.headItems = value; }
        }

        public int SaleRefNumber
        {
            get { return this.saleRefNumber; }
            set { this.saleRefNumber = value; }
        }
    }
    public class InitValues
    {
        private String vendorSerial = "";
        private String vendorName = "";
        private String vendorModel = "";

        public String VendorSerial
        {
            get { return this.vendorSerial; }
            set { this.vendorSerial = value; }
        }

        public String VendorName
        {
            get { return this.vendorName; }
            set { this.vendorName = value; }
        }

        public String VendorModel
        {
            get { return this.vendorModel; }
            set { this.vendorModel = value; }
        }


    }

    /// <summary>
    /// Entry type of the FiscalReference bank list; the parameterless constructor leaves AcqId at 0
    /// and BankName empty.
    /// </summary>
    public class BankInfo
    {
        private int acqId = 0;
        private String bankName = "";

        public int AcqId
        {
            get { return acqId; }
            set { acqId = value; }
        }

        public String BankName
        {
            get { return bankName; }
            set { bankName = value; }
        }

        public BankInfo()
        {

        }

        public BankInfo(int acqId, String bankName)
        {
            this.acqId = acqId;
            this.bankName = bankName;
        }
    }
}
