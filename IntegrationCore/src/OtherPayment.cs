/*
 * Records a payment by some other method as an id and amount pair, both zero until set through the
 * properties or the two-argument constructor.
 */
namespace IntegrationCore
{
    public class OtherPayment
    {
        private int id = 0;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private decimal amount = 0.00M;

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public OtherPayment()
        { }

        public OtherPayment(int id, decimal amount)
        {
            this.id = id;
            this.amount = amount;
        }
    }
}
