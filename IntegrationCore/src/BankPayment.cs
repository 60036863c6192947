/*
 * Describes one card payment line. Acquirer, operation type, installment count, points, currency
 * code and amount are public read/write values. The card number and issuer discount are read-only
 * to outside callers and are filled from inside the assembly. For XML, each of those two fields is
 * written and read back through its Serilization property, and its plain getter is marked
 * XmlIgnore so the field appears only once.
 */
namespace IntegrationCore
{
    using System.Xml.Serialization;

    public class BankPayment
    {
        private int acquirerId = 0;
        /// <summary>
        /// With the parameterless constructor, operation type and installment count default to 1
        /// and the other numbers default to zero.
        /// </summary>
        private int operationType = 1;
        private int installment = 1;
        private decimal pointsToUse = 0.0M;
        private int currencyCode = 0;

        private decimal amount = 0.0M;
        private string cardNo = "";

        public BankPayment()
        { }

        /// <summary>
        /// Leaves cardNo empty and issuerDiscount zero; those two are set later through SetCardNo
        /// and SetIssuerDiscount, or by the serializer through the Serilization properties.
        /// </summary>
        public BankPayment(int acquirerId, int operationType, int installment, 
                            decimal pointsToUse, int currencyCode, decimal amount)
        {
            this.acquirerId = acquirerId;
            this.operationType = operationType;
            this.installment = installment;
            this.pointsToUse = pointsToUse;
            this.currencyCode = currencyCode;
            this.amount = amount;
        }

        public int AcquirerId
        {
            get { return acquirerId; }
            set { acquirerId = value; }
        }

        public int OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }

        public int Installment
        {
            get { return installment; }
            set { installment = value; }
        }

        public decimal PointsToUse
        {
            get { return pointsToUse; }
            set { pointsToUse = value; }
        }

        public int CurrencyCode
        {
            get { return currencyCode; }
            set { currencyCode = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        
        [XmlIgnore]
        public string CardNo
        {
            get { return cardNo; }
        }

        internal void SetCardNo(string cardNo)
        {
            this.cardNo = cardNo;
        }
        

        private decimal issuerDiscount;
        
        [XmlIgnore]
        public decimal IssuerDiscount
        {
            get { return issuerDiscount; }
        }

        internal void SetIssuerDiscount(decimal discount)
        {
            issuerDiscount = discount;
        }

        public string SerilizationCardNo
        {
            get { return cardNo; }
            set { cardNo = value; }
        }

        public decimal SerilizationIssuerDiscount
        {
            get { return issuerDiscount; }
            set { issuerDiscount = value; }
        }
    }
}
