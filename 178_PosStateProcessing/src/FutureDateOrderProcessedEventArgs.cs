using System;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised once a future-dated order has been processed; the order ID and the timestamp must be
    /// non-default.
    /// </summary>
    public class FutureDateOrderProcessedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the ID of the order for the future date result.
        /// </summary>
        public long OrderId { get; }

        /// <summary>
        /// Gets the future date order status.
        /// </summary>
        public FutureDateOrderStatus OrderStatus { get; }

        /// <summary>
        /// Gets the timestamp for the event in UTC.
        /// </summary>
        public DateTime Timestamp { get; }

        public FutureDateOrderProcessedEventArgs(long orderId, FutureDateOrderStatus orderStatus, DateTime timestamp)
        {
            // An order ID of zero is rejected as the default value.
            OrderId = Guard.ArgumentNotDefault(orderId, nameof(orderId));
            OrderStatus = orderStatus;
            Timestamp = Guard.ArgumentNotDefault(timestamp, nameof(timestamp));
        }
    }
}
