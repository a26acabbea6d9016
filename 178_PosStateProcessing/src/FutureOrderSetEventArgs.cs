using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised when a future order is created or updated.
    /// </summary>
    public class FutureOrderSetEventArgs : EventArgs
    {
        /// <summary>
        /// Set by the caller; this class does not derive it from the pickup time.
        /// </summary>
        public bool MadeCurrentDate { get; }

        /// <summary>
        /// Gets the ID of the order for the future date result.
        /// </summary>
        public long OrderId { get; }
       
        /// <summary>
        /// Gets the expected pickup time.
        /// </summary>
        public DateTime PickupTime { get; }

        /// <summary>
        /// Gets the timestamp for the event in UTC.
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Gets if the future order was updated or create new order.
        /// </summary>
        public bool UpdatingFutureDateOrder { get; }

        public FutureOrderSetEventArgs(long orderId, bool madeCurrentDate, bool updatingFutureDateOrder, DateTime pickupTime, DateTime timestamp)
        {
            OrderId = Guard.ArgumentNotDefault(orderId, nameof(orderId));
            MadeCurrentDate = madeCurrentDate;
            UpdatingFutureDateOrder = updatingFutureDateOrder;
            // Both times must be non-default, so DateTime.MinValue is rejected for either one.
            PickupTime = Guard.ArgumentNotDefault(pickupTime, nameof(pickupTime));
            Timestamp = Guard.ArgumentNotDefault(timestamp, nameof(timestamp));
        }
    }
}
