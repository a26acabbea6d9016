/*
 * Holds one Order, set only through the constructor and read-only afterwards.
 */
using Par.Banzai.DalneTo.Contracts;

namespace Pos.Register.DataPublisher.Data.Models
{
    public class OrderDataEntryModel
    {
        public Order Order { get; }

        public OrderDataEntryModel(Order order)
        {
            Order = order;
        }
    }
}
