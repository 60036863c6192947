/*
 * Holds the SsnNumber, serial and number of an invoice as read/write strings. Each starts as an
 * empty string rather than null, so a parameterless instance reads back empty values.
 */
namespace IntegrationCore
{
    public class InvoiceDetails
    {
        private string ssnNumber = "";

        private string invoiceSerial = "";

        private string invoiceNr = "";

        public InvoiceDetails()
        { }
        
        /// <summary>
        /// The invoiceNumber argument ends up in InvoiceNr; all arguments are copied without
        /// checks.
        /// </summary>
        public InvoiceDetails(string ssnNumber, string invoiceSerial, string invoiceNumber)
        {
            this.ssnNumber = ssnNumber;
            this.invoiceSerial = invoiceSerial;
            invoiceNr = invoiceNumber;
        }

        public string SsnNumber
        {
            get { return ssnNumber;}
            set { ssnNumber = value; }
        }

        public string InvoiceSerial
        {
            get { return invoiceSerial; }
            set { invoiceSerial = value; }
        }

        public string InvoiceNr
        {
            get { return invoiceNr; }
            set { invoiceNr = value; }
        }
    }

    
}
