/*
 * Collects everything about one sale: fiscal id, Z and document numbers, payment totals, subtotal
 * discount and surcharge, and an error recorded for the response. It also keeps capped lists of
 * bank, exchange and other payments and of transaction items. Items enter the lists through the
 * Add methods, which refuse entries past a fixed count and report this by return code. Each list
 * and each internally set number has an XmlIgnore getter for normal use and a read/write
 * Serilization property that XmlSerializer writes and reads, so each field is stored once under a
 * single name.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace IntegrationCore
{
    public class SaleDetails
    {
        /// <summary>
        /// These caps are enforced by the Add methods: 5 bank payments, 4 exchange payments, 4
        /// other payments and 99 transaction items per sale.
        /// </summary>
        private const int MAXCNT_BANK_PAY = 5;
        private const int MAXCNT_EXCHANGE_PAY = 4;
        private const int MAXCNT_OTHER_PAY = 4;
        private const int MAXCNT_TRANS_ITEM = 99;

        private string fiscalId = "";
        /// <summary>
        /// Z and document numbers start at 1 and change only through the internal setters or the
        /// Serilization properties.
        /// </summary>
        private int zNo = 1;
        private int docNo = 1;

        private decimal cashPayment = 0.0M;
        private decimal cardTotalPayment = 0.0M;
        private decimal otherPayTotal = 0.0M;
        private decimal walletPayment = 0.0M;
        private decimal subtotalDiscount = 0.0M;
        private decimal subtotalSurcharge = 0.0M;

        private ExchangePayment exchangePayTotalInTL;

        private List<BankPayment> bankPayments;
        private List<TransactionItem> transactionItems;
        private List<ExchangePayment> exchangePayments;
        private List<OtherPayment> otherPayments;

        private FcrError responseError;

        /// <summary>
        /// Creates the four lists empty, so the Add methods and getters work on a new object
        /// without null checks.
        /// </summary>
        public SaleDetails()
        {
            bankPayments = new List<BankPayment>();
            transactionItems = new List<TransactionItem>();
            exchangePayments = new List<ExchangePayment>();
            otherPayments = new List<OtherPayment>();
        }
        

        public string FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }

        [XmlIgnore]
        public int ZNo
        {
            get { return zNo; }
        }

        internal void SetZNo(int saleZNo)
        {
            zNo = saleZNo;
        }


        [XmlIgnore]
        public int DocNo
        {
            get { return docNo; }
        }

        internal void SetDocNo(int saleDocNo)
        {
            docNo = saleDocNo;
        }

        /// <summary>
        /// Returns 0 after adding, or -1 without adding when the list is already full. With the cap
        /// of 5, the fifth call on an empty sale sees a count of 4 and succeeds, while the sixth
        /// sees 5 and returns -1. The argument is not checked for null.
        /// </summary>
        public int AddBankPayment(BankPayment bankPayment)
        {
            if (bankPayments.Count >= MAXCNT_BANK_PAY)
                return -1;

            bankPayments.Add(bankPayment);

            return 0;
        }

        public int AddExchangePayment(ExchangePayment exchngePayment)
        {
            if (exchangePayments.Count >= MAXCNT_EXCHANGE_PAY)
                return -1;

            exchangePayments.Add(exchngePayment);

            return 0;
        }

        public int AddOtherPayment(OtherPayment otherPayment)
        {
            if (otherPayments.Count >= MAXCNT_OTHER_PAY)
                return -1;

            otherPayments.Add(otherPayment);

            return 0;
        }

        /// <summary>
        /// Follows the same pattern with a cap of 99, so the 100th item is refused with -1.
        /// </summary>
        public int AddTransactionItem(TransactionItem trnsItem)
        {
            if (transactionItems.Count >= MAXCNT_TRANS_ITEM)
                return -1;

            transactionItems.Add(trnsItem);

            return 0;
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it affect this sale and are
        /// not checked against the cap.
        /// </summary>
        [XmlIgnore]
        public List<BankPayment> BankPayments
        {
            get { return bankPayments; }
        }

        [XmlIgnore]
        public List<TransactionItem> TransactionItems
        {
            get { return transactionItems; }
        }

        [XmlIgnore]
        public List<ExchangePayment> ExchangePayments
        {
            get { return exchangePayments; }
        }

        [XmlIgnore]
        public List<OtherPayment> OtherPayments
        {
            get { return otherPayments; }
        }


        [XmlIgnore]
        public FcrError ResponseError
        {
            get { return responseError; }
        }

        internal void SetResponseError(FcrError errorCode)
        {
            responseError = errorCode;
        }



        /// <summary>
        /// Replaces the whole list when set, as the serializer does on read; the list assigned here
        /// is the same one TransactionItems and AddTransactionItem then use.
        /// </summary>
        public List<TransactionItem> SerilizationTransactionItems
        {
            get { return transactionItems; }
            set { transactionItems = value; }
        }

       
        
        public decimal SubtotalDiscount
        {
            get { return subtotalDiscount; }
            set { subtotalDiscount = value; }
        }

        public decimal SubtotalSurcharge
        {
            get { return subtotalSurcharge; }
            set { subtotalSurcharge = value; }
        }

        public decimal CashPayment
        {
            get { return cashPayment; }
            set { cashPayment = value; }
        }

        public decimal CardTotalPayment
        {
            get { return cardTotalPayment; }
            set { cardTotalPayment = value; }
        }

        public decimal OtherPayTotal
        {
            get { return otherPayTotal; }
            set { otherPayTotal = value; }
        }

        public decimal WalletPayment
        {
            get { return walletPayment; }
            set { walletPayment = value; }
        }

        /// <summary>
        /// Unlike the lists, this starts null, because the constructor does not create it.
        /// </summary>
        public ExchangePayment ExchangeTotalPayInTL
        {
            get { return exchangePayTotalInTL; }
            set { exchangePayTotalInTL = value; }
        }

        public List<BankPayment> SerilizationBankPayments
        {
            get { return bankPayments; }
            set { bankPayments = value; }
        }

        public List<ExchangePayment> SerilizationExchangePayments
        {
            get { return exchangePayments; }
            set { exchangePayments = value; }
        }

        public List<OtherPayment> SerilizationOtherPayments
        {
            get { return otherPayments; }
            set { otherPayments = value; }
        }


        public int SerilizationZNo
        {
            get { return zNo; }
            set { zNo = value; }
        }

        public int SerilizationDocNo
        {
            get { return docNo; }
            set { docNo = value; }
        }

        public FcrError SerilizationResponseError
        {
            get { return responseError; }
            set { responseError = value; }
        }
    }
}
