/*
 * Extends SaleDetails with what comes back after a sale: receipt date, EruNo, sale and VAT
 * amounts, bank discount and commission totals, and a sale reference number. EruNo is read-only to
 * outside code and is set through SetEruNo inside the assembly. It is serialized through
 * SerilizationEruNo while its plain getter is excluded from XML.
 */
using System;
using System.Xml.Serialization;

namespace IntegrationCore
{
    public class ResultDetails : SaleDetails
    {
        /// <summary>
        /// Defaults to the local time when the object is built; deserialization replaces it with
        /// the stored value when the XML carries one.
        /// </summary>
        private DateTime receiptDate = DateTime.Now;
        private int eruNo;
        private decimal saleAmount;
        private decimal vatAmount;
        private decimal bankTotalDiscount;
        private decimal bankTotalCommission;
        private int saleRefNr;

        public DateTime ReceiptDate
        {
            get { return receiptDate; }
            set { receiptDate = value; }
        }

        [XmlIgnore]
        public int EruNo
        {
            get { return eruNo; }
        }

        internal void SetEruNo(int eruNoOfReceipt)
        {
            eruNo = eruNoOfReceipt;
        }

        public decimal SaleAmount
        {
            get { return saleAmount; }
            set { saleAmount = value; }
        }

        public decimal VatAmount
        {
            get { return vatAmount; }
            set { vatAmount = value; }
        }

        public decimal BankTotalDiscount
        {
            get { return bankTotalDiscount; }
            set { bankTotalDiscount = value; }
        }

        public decimal BankTotalCommission
        {
            get { return bankTotalCommission; }
            set { bankTotalCommission = value; }
        }

        public int SaleRefNr
        {
            get { return saleRefNr; }
            set { saleRefNr = value; }
        }

        public int SerilizationEruNo
        {
            get { return eruNo; }
            set { eruNo = value; }
        }
    }
}
