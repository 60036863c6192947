/*
 * Holds a passenger's name, surname, address, country and PasswordNo as read/write strings that
 * start empty. The parameterless constructor is internal, so outside code creates an instance
 * through the five-argument constructor and can then change any field through the properties.
 */
namespace IntegrationCore
{
    public class TaxFreeDetails
    {
        private string passengerName = "";
        private string passengerSurname = "";
        private string passengerAddress = "";
        private string passengerCountry = "";
        private string passwordNo = "";

        internal TaxFreeDetails()
        { }

        /// <summary>
        /// Argument order differs from field order because surname comes last, after passwordNo. A
        /// call with ("A", "B", "C", "D", "E") therefore stores E as the surname and B as the
        /// address.
        /// </summary>
        public TaxFreeDetails(string passengerName, string passengerAddress, string passengerCountry,
                              string passwordNo, string passengerSurname)
        {
            this.passengerName = passengerName;
            this.passengerAddress = passengerAddress;
            this.passengerCountry = passengerCountry;
            this.passwordNo = passwordNo;
            this.passengerSurname = passengerSurname;
        }

        public string PassengerName
        {
            get { return passengerName; }
            set { passengerName = value; }
        }

        public string PassengerSurname
        {
            get { return passengerSurname; }
            set { passengerSurname = value; }
        }

        public string PassengerAddress
        {
            get { return passengerAddress; }
            set { passengerAddress = value; }
        }

        public string PassengerCountry
        {
            get { return passengerCountry; }
            set { passengerCountry = value; }
        }

        public string PasswordNo
        {
            get { return passwordNo; }
            set { passwordNo = value; }
        }
    }
}
