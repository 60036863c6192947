/*
 * Describes one sale line and its adjustment. Each public constructor fixes the SaleItemType from
 * the arguments given by chaining to simpler constructors and then overwriting the type, so the
 * last constructor in the chain decides it. Item fields are read-only to callers and round-trip
 * through the Serilization properties, while the XmlIgnore getters stay out of the XML. Adjustment
 * pairs an AdjustmentType with a value and is read/write.
 */
namespace IntegrationCore
{
    using System.Xml.Serialization;

    public class TransactionItem
    {
        private int pluNo = 0;
        private int sectionId = 0;
        private SaleItemType itemType;
        private string productName = "";
        private decimal quantity = 0.000M;
        private decimal unitPrice = 0.00M;

        /// <summary>
        /// Created up front so ItemAdjustment is not null on a new item; its value starts at zero.
        /// </summary>
        private Adjustment itemAdj = new Adjustment();

        /// <summary>
        /// Internal, so outside code must pick one of the typed constructors.
        /// </summary>
        internal TransactionItem()
        { }

        public SaleItemType SerilizationItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
    
        public int SerilizationPluNo
        {
            get { return pluNo; }
            set { pluNo = value; }
        }
    
        public int SerilizationSectionId
        {
            get { return sectionId; }
            set { sectionId = value; }
        }
        
        public string SerilizationProductName
        {
            get { return productName; }
            set { productName = value; }
        }
    
        public decimal SerilizationQuantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal SerilizationUnitPrice
        {
            get { return unitPrice; }
            set { unitPrice = value; }
        }



        /// <summary>
        /// A section sale has no PLU number and no product name, so these stay 0 and empty.
        /// </summary>
        public TransactionItem(int sectionNo, decimal quantity, decimal unitPrice)
        {
            sectionId = sectionNo; 
            this.quantity = quantity; 
            this.unitPrice = unitPrice;
            itemType = SaleItemType.SectionSale;
        }

        /// <summary>
        /// Runs the section constructor first, which sets SectionSale, then stores pluNo and
        /// switches the type to SaleByPluNo.
        /// </summary>
        public TransactionItem(int pluNo, int pluSection, decimal quantity, decimal unitPrice) :
            this(pluSection, quantity, unitPrice)
        {
            this.pluNo = pluNo;
            
            itemType = SaleItemType.SaleByPluNo;
        }

        /// <summary>
        /// Chains through the PLU constructor, so new TransactionItem(12, 3, 2M, 9.90M, "X") ends
        /// with section 3, pluNo 12, quantity 2, price 9.90, name X and type NewPluSale.
        /// </summary>
        public TransactionItem(int pluNo, int pluSection, decimal quantity, decimal unitPrice, string newPluName) :
            this(pluNo, pluSection, quantity, unitPrice)
        {
            productName = newPluName;
            itemType = SaleItemType.NewPluSale;
        }

        /// <summary>
        /// Section is passed as 0 and pluNo stays 0, so only the name identifies the product, with
        /// type SaleByPluName.
        /// </summary>
        public TransactionItem(string pluName, decimal quantity, decimal unitPrice) :
            this(0, quantity, unitPrice)
        {
            productName = pluName;
            itemType = SaleItemType.SaleByPluName;
        }


        [XmlIgnore]
        public SaleItemType ItemType
        {
            get { return itemType; }
        }

        [XmlIgnore]
        public int PluNo
        {
            get { return pluNo; }
        }

        [XmlIgnore]
        public int SectionId
        {
            get { return sectionId; }
        }

        [XmlIgnore]
        public string ProductName
        {
            get { return productName; }
        }

        [XmlIgnore]
        public decimal Quantity 
        {
            get { return quantity; }
        }
        [XmlIgnore]
        public decimal UnitPrice
        {
            get { return unitPrice; }
        }

        public Adjustment ItemAdjustment
        {
            get { return itemAdj; }
            set { itemAdj = value; }
        }
    }

    public class Adjustment
    {
        private decimal adjustmentValue;
        private AdjustmentType adjType;

        public decimal AdjustmentValue
        {
            get { return adjustmentValue; }
            set { adjustmentValue = value; }
        }

        public AdjustmentType AdjType
        {
            get { return adjType; }
            set { adjType = value; }
        }

        public Adjustment()
        { }

        public Adjustment(AdjustmentType type, decimal adjValue)
        {
            adjustmentValue = adjValue;
            adjType = type;
        }
    }
}
