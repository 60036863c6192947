/*
 * Holds one sale's inputs, which FCRRequest.PrepareSaleRequest turns into an FF8A06 request: the
 * head, reference and provision code as their own tags, the five ActivePassive switches as bits of
 * DFE02E, and the message slots as one DFE02B. Every switch starts Passive, so a new instance
 * sends a zero flags byte, and ProvisionCode starts empty, so DFE025 is left out until it is set.
 * PutCustomMessage fills the message slots one line at a time.
 */
namespace IntegrationCore
{
    /// <summary>
    /// One sale request as TrySale sends it. XmlSerializer reads it in UnmanagedApi, so every
    /// member is a public get/set property and the blocks left null are simply not sent.
    /// </summary>
    public class SaleData
    {
        private const int MAXCNT_CUSTOM_MESSAGE = 5;
        private const int LEN_CUSTOM_MESSAGE = 48;

        /// <summary>
        /// Starts as a new HeadBlock, whose values go out as DFE001 to DFE006 ahead of the sale's
        /// own fields.
        /// </summary>
        private HeadBlock headItems = new HeadBlock();
        /// <summary>
        /// Sent as 3-byte BCD in DFE008; a negative value goes as 0, and 1234567 keeps its low
        /// digits as 234567.
        /// </summary>
        private int refNumber;
        private string provisionCode = "";
        /// <summary>
        /// Unlike the other blocks, this one is written as DFE02A in every sale request, so it must
        /// be set before the request is built.
        /// </summary>
        private SaleDetails saleBlock;
        /// <summary>
        /// Each switch that is Active sets one bit of DFE02E's second byte, CancelRcpt 0x01 up to
        /// PluBarcode 0x10; CancelRcpt and VoidOnPayFail Active give 0x05.
        /// </summary>
        private ActivePassive cancelRcpt = ActivePassive.Passive;
        private ActivePassive cashierStatus = ActivePassive.Passive;
        private ActivePassive voidOnPayFail = ActivePassive.Passive;
        private ActivePassive voidOnPowerFail = ActivePassive.Passive;
        private ActivePassive pluBarcode = ActivePassive.Passive;
        private string[] customMessages = new string[MAXCNT_CUSTOM_MESSAGE];
        private InvoiceDetails invoiceBlock;
        private ServiceDetails serviceBlock;
        private TaxFreeDetails taxFreeBlock;
        private AdvanceSaleDetails advanceSaleBlock;

        public HeadBlock HeadItems
        {
            get { return headItems; }
            set { headItems = value; }
        }

        public int RefNumber
        {
            get { return refNumber; }
            set { refNumber = value; }
        }

        public string ProvisionCode
        {
            get { return provisionCode; }
            set { provisionCode = value; }
        }

        public SaleDetails SaleBlock
        {
            get { return saleBlock; }
            set { saleBlock = value; }
        }

        public ActivePassive CancelRcpt
        {
            get { return cancelRcpt; }
            set { cancelRcpt = value; }
        }

        public ActivePassive CashierStatus
        {
            get { return cashierStatus; }
            set { cashierStatus = value; }
        }

        public ActivePassive VoidOnPayFail
        {
            get { return voidOnPayFail; }
            set { voidOnPayFail = value; }
        }

        public ActivePassive VoidOnPowerFail
        {
            get { return voidOnPowerFail; }
            set { voidOnPowerFail = value; }
        }

        public ActivePassive PluBarcode
        {
            get { return pluBarcode; }
            set { pluBarcode = value; }
        }

        /// <summary>
        /// Five receipt message slots; an empty or null slot is not printed.
        /// </summary>
        public string[] CustomMessages
        {
            get { return customMessages; }
            set { customMessages = value; }
        }

        public InvoiceDetails InvoiceBlock
        {
            get { return invoiceBlock; }
            set { invoiceBlock = value; }
        }

        public ServiceDetails ServiceBlock
        {
            get { return serviceBlock; }
            set { serviceBlock = value; }
        }

        public TaxFreeDetails TaxFreeBlock
        {
            get { return taxFreeBlock; }
            set { taxFreeBlock = value; }
        }

        public AdvanceSaleDetails AdvanceSaleBlock
        {
            get { return advanceSaleBlock; }
            set { advanceSaleBlock = value; }
        }

        /// <summary>
        /// line is 1-based, from 1 to 5, and returns -1 when out of range. Text longer than 48
        /// characters is cut to 48.
        /// </summary>
        public int PutCustomMessage(int line, string message)
        {
            if (line <= 0 || line > MAXCNT_CUSTOM_MESSAGE) return -1;

            // message must not be null, since its Length is read here. The cut counts characters,
            // while the request cuts again to 48 bytes of DefaultEncoding, so a character that
            // takes more than one byte can still lose the end.
            if (message.Length > LEN_CUSTOM_MESSAGE)
            {
                message = message.Substring(0, LEN_CUSTOM_MESSAGE);
            }

            customMessages[line - 1] = message;

            return 0;
        }
    }
}
