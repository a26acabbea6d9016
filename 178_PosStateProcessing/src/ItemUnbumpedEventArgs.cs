using System;

namespace Pos.State.Processing
{
    /// <summary>
    /// The event args for the Item Unbumped Event.
    /// </summary>
    public class ItemUnbumpedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether this instance is order closed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is order closed; otherwise, <c>false</c>.
        /// </value>
        public bool IsOrderClosed { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a training order.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a training order; otherwise, <c>false</c>.
        /// </value>
        public bool IsTrainingOrder { get; }

        /// <summary>
        /// Gets the identifier of the kitchen queue containing the kitchen order.
        /// </summary>
        public int KitchenQueueId { get; }

        /// <summary>
        /// Gets the order identifier.
        /// </summary>
        /// <value>
        /// The order identifier.
        /// </value>
        public long OrderId { get; }

        /// <summary>
        /// Gets the order item's unique identifier.
        /// </summary>
        /// <value>
        /// The order item identifier.
        /// </value>
        public int OrderItemId { get; }

        /// <summary>
        /// Gets the send number of the kitchen order.
        /// </summary>
        public short SendNumber { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemUnbumpedEventArgs" /> class.
        /// </summary>
        /// <param name="orderItemId">The order item id.</param>
        /// <param name="kitchenQueueId">The identifier of the kitchen queue containing the kitchen order.</param>
        /// <param name="sendNumber">The send number of the kitchen order.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="isTrainingOrder">if set to <c>true</c> [is training order].</param>
        /// <param name="isOrderClosed">if set to <c>true</c> [is order closed].</param>
        public ItemUnbumpedEventArgs(int orderItemId, int kitchenQueueId, short sendNumber, long orderId, bool isTrainingOrder,
            bool isOrderClosed)
        {
            // These args carry only identifiers and flags, not object references, so no argument
            // is checked for null.
            this.IsOrderClosed = isOrderClosed;
            this.IsTrainingOrder = isTrainingOrder;
            // The queue identifier and send number together pick out the kitchen order that held
            // the item.
            this.KitchenQueueId = kitchenQueueId;
            this.OrderItemId = orderItemId;
            // Handlers can use the training and closed flags to filter unbumps without loading the
            // order.
            this.OrderId = orderId;
            this.SendNumber = sendNumber;
        }
    }
}
