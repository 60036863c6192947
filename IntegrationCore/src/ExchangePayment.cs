/*
 * Pairs a currency id with an amount for one exchange payment; both default to zero.
 */
namespace IntegrationCore
{
    public class ExchangePayment
    {
        public ExchangePayment()
        { }

        /// <summary>
        /// The index argument is stored as CurrencyId.
        /// </summary>
        public ExchangePayment(int index, decimal amount)
        {
            currencyId = index;
            this.amount = amount;
        }

        private int currencyId = 0;

        public int CurrencyId
        {
            get { return currencyId; }
            set { currencyId = value; }
        }

        private decimal amount = 0.0M;

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }
    }
}
