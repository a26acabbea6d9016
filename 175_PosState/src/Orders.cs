using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.State
{
    /// <summary>
    /// The orders of the state (or of one party), keyed by order id.
    /// </summary>
    public class Orders : Dictionary<long, Order>, ISerialize
    {
        public Orders()
        {
        }

        /// <summary>The given orders, keyed by order id.</summary>
        public Orders(IDictionary<long, Order> orders) : base(orders)
        {
        }

        public void Add(Order order)
        {
            Add(order.Id, order);
        }

        /// <summary>The order with this id, or null.</summary>
        public Order GetById(long orderId)
        {
            Order order;
            TryGetValue(orderId, out order);
            return order;
        }

        public OrderList GetOrdersByCreatedTime()
        {
            return new OrderList(Values.OrderBy(o => o.OpenTime));
        }

        public OrderList GetOrdersByClosedTime()
        {
            return new OrderList(Values.OrderBy(o => o.CloseTime));
        }

        /// <summary>How many orders the customer is assigned to.</summary>
        public int GetOrderCountByCustomer(System.Guid customerId)
        {
            return Values.Count(o => o.CustomerAssigned && o.CustomerId == customerId);
        }

        public bool HasCreditCardPayment()
        {
            return Values.Any(o => o.GetActivePayments().Any(p => p.Type == PaymentType.CreditCard));
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var index = 0; index < count; ++index)
            {
                var order = reader.ReadObject<Order>();
                Add(order.Id, order);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var order in Values)
            {
                writer.WriteObject(order);
            }
        }
    }
}
