/*
 * Read-only yes/no reply that is set only by the constructor; the empty constructor leaves it
 * false.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    public class OrderIdExistsReply
    {
        private bool _orderIdExists;

        public OrderIdExistsReply()
        {
        }

        public OrderIdExistsReply(bool orderIdExists)
        {
            _orderIdExists = orderIdExists;
        }

        public bool OrderIdExists
        {
            get { return _orderIdExists; }
        }
    }
}
