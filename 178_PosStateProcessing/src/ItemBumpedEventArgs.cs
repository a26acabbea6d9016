using System;
using Pos.State.Interfaces;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// The event args for the Item Bumped Event.
    /// </summary>
    public class ItemBumpedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the bump time.
        /// </summary>
        /// <value>
        /// The bump time.
        /// </value>
        public DateTime BumpTime { get; }

        /// <summary>
        /// Gets the fire time.
        /// </summary>
        /// <value>
        /// The fire time.
        /// </value>
        public DateTime FireTime { get; }

        /// <summary>
        /// Gets the kitchen device id.
        /// </summary>
        /// <value>
        /// The kitchen device id.
        /// </value>
        public int KitchenDeviceId { get; }

        /// <summary>
        /// Gets the kitchen order that was bumped.
        /// </summary>
        /// <value>
        /// The kitchen order.
        /// </value>
        public IKitchenOrder KitchenOrder { get; }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public Order Order { get; }

        /// <summary>
        /// Gets the order item's unique identifier.
        /// </summary>
        /// <value>
        /// The order item identifier.
        /// </value>
        public int OrderItemId { get; }

        /// <summary>
        /// Gets the send time.
        /// </summary>
        /// <value>
        /// The send time.
        /// </value>
        public DateTime SendTime { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemBumpedEventArgs"/> class.
        /// </summary>
        /// <param name="orderItemId">The order item id.</param>
        /// <param name="order">The order.</param>
        /// <param name="kitchenOrder">The kitchen order that was bumped.</param>
        /// <param name="kitchenDeviceId">The kitchen device id.</param>
        /// <param name="sendTime">The send time.</param>
        /// <param name="fireTime">The fire time.</param>
        /// <param name="bumpTime">The bump time.</param>
        public ItemBumpedEventArgs(int orderItemId, Order order, IKitchenOrder kitchenOrder, int kitchenDeviceId, DateTime sendTime,
            DateTime fireTime, DateTime bumpTime)
        {
            // The identifier is stored as given; only the order and the kitchen order are checked
            // for null.
            this.OrderItemId = orderItemId;
            // Throws if the order is null.
            this.Order = Guard.ArgumentNotNull(order, nameof(order));
            // Throws if the kitchen order is null.
            this.KitchenOrder = Guard.ArgumentNotNull(kitchenOrder, nameof(kitchenOrder));
            this.KitchenDeviceId = kitchenDeviceId;
            // The send, fire and bump times are stored as given, and their order is not checked.
            this.SendTime = sendTime;
            this.FireTime = fireTime;
            this.BumpTime = bumpTime;
        }
    }
}
