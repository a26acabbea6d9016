/*
 * Pairs an order item with how many times it was ordered, fixed at construction; the
 * key-ingredient task multiplies ingredient quantities by this count.
 */
using Pos.State.Ordering;

namespace Pos.Windows.Tasks
{
    public class OrderItemCount
    {
        private readonly int _count;
        private readonly OrderItem _orderItem;

        public OrderItemCount(OrderItem orderItem, int count)
        {
            _orderItem = orderItem;
            _count = count;
        }

        public int Count
        {
            get { return _count; }
        }

        public OrderItem OrderItem
        {
            get { return _orderItem; }
        }
    }
}
