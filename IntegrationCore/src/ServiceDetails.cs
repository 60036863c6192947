/*
 * Holds a transfer amount with a serial number and firm name. The amount is read/write, while
 * serial and firm are read-only to callers and travel through the XML as SerilizationSerialNumber
 * and SerilizationFirmName.
 */
namespace IntegrationCore
{
    using System.Xml.Serialization;

    public class ServiceDetails
    {
        private string serialNumber = "";
        private string firmName = "";
        private decimal transferAmount = 0.00M;

        /// <summary>
        /// Internal, so only code in this assembly can create an instance with the empty and zero
        /// defaults; other callers use the three-argument constructor.
        /// </summary>
        internal ServiceDetails()
        { }
        
        public ServiceDetails(decimal transferringAmount, string serial, string firm)
        {
            transferAmount = transferringAmount;
            serialNumber = serial;
            firmName = firm;
        }

        [XmlIgnore]
        public string SerialNumber
        {
            get { return serialNumber; }
        }

        [XmlIgnore]
        public string FirmName
        {
            get { return firmName; }
        }

        public decimal TransferringAmount
        {
            get { return transferAmount; }
            set { transferAmount = value; }
        }
        
        public string SerilizationSerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }
        
        public string SerilizationFirmName
        {
            get { return firmName; }
            set { firmName = value; }
        }
    }
}
