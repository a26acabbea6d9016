using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised when a closed order is reopened.
    /// </summary>
    public class OrderReopenedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the event time.
        /// </summary>
        public DateTime EventTime { get; }

        /// <summary>
        /// Gets the order.
        /// </summary>
        public Order Order { get; }

        /// <summary>
        /// Gets a value indicating whether the order was loyalty processed. 
        /// </summary>
        public bool WasLoyaltyProcessed { get; }

        /// <summary>
        /// Throws if the order is null.
        /// </summary>
        public OrderReopenedEventArgs(Order order, DateTime eventTime, bool wasLoyaltyProcessed)
        {
            this.Order = Guard.ArgumentNotNull(order, nameof(order));
            this.EventTime = eventTime;
            this.WasLoyaltyProcessed = wasLoyaltyProcessed;
        }
    }
}
