using System;

namespace Pos.State.Processing
{
    /// <summary>
    /// The event args for the KitchenOrderRecalled event.
    /// </summary>
    public class KitchenOrderRecalledEventArgs : EventArgs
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
        /// Gets the kitchen queue id.
        /// </summary>
        /// <value>
        /// The kitchen queue id.
        /// </value>
        public int KitchenQueueId { get; }

        /// <summary>
        /// Gets the order identifier.
        /// </summary>
        /// <value>
        /// The order id.
        /// </value>
        public long OrderId { get; }

        /// <summary>
        /// Gets the send number of the kitchen order.
        /// </summary>
        public short SendNumber { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenOrderRecalledEventArgs"/> class.
        /// </summary>
        /// <param name="kitchenQueueId">The identifier of the kitchen queue containing the kitchen order.</param>
        /// <param name="sendNumber">The send number of the kitchen order.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="isTrainingOrder">if set to <c>true</c> [is training order].</param>
        /// <param name="isOrderClosed">if set to <c>true</c> [is order closed].</param>
        public KitchenOrderRecalledEventArgs(int kitchenQueueId, short sendNumber, long orderId, bool isTrainingOrder, bool isOrderClosed)
        {
            // Only identifiers and flags are stored, so nothing here is checked for null.
            this.IsOrderClosed = isOrderClosed;
            this.IsTrainingOrder = isTrainingOrder;
            // The queue identifier and send number together pick out the recalled kitchen order.
            this.KitchenQueueId = kitchenQueueId;
            this.OrderId = orderId;
            this.SendNumber = sendNumber;
        }
    }
}
