/*
 * Holds the customer name, surname, title, SSNNumber and amount for an advance sale as plain
 * read/write values. The empty constructor leaves every text field null and Amount at zero. The
 * second constructor fills all five in one call.
 */
namespace IntegrationCore
{
    public class AdvanceSaleDetails
    {
        private string customerName;
        private string customerSurname;
        private string title;
        private string ssnNumber;
        private decimal amount = 0.0M;
        
        public AdvanceSaleDetails()
        { }

        /// <summary>
        /// Copies each argument as given with no checks, so null or empty strings pass straight
        /// through.
        /// </summary>
        public AdvanceSaleDetails(string customerName, string customerSurname, string title, 
                                  string ssnNumber, decimal amount)
        {
            this.customerName = customerName;
            this.customerSurname = customerSurname;
            this.title = title;
            this.ssnNumber = ssnNumber;
            this.amount = amount;
        }

        public string CustomerName
        {
            get { return customerName; }
            set { customerName = value; }
        }

        public string CustomerSurname
        {
            get { return customerSurname; }
            set { customerSurname = value; }
        }
        
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string SSNNumber
        {
            get { return ssnNumber; }
            set { ssnNumber = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }
    }
}
