/*
 * Pairs an order item with its Item so both can be passed around together.
 */
namespace Pos.State
{
    using State.Ordering;

    public class OrderDeferredItemStatus
    {
        #region Public Properties

        public Item Item { get; set; }

        public OrderItemBase OrderItem { get; set; }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Both references are stored as given, without null checks.
        /// </summary>
        public OrderDeferredItemStatus(OrderItemBase orderItem, Item item)
        {
            this.Item = item;
            this.OrderItem = orderItem;
        }
        #endregion
    }
}
