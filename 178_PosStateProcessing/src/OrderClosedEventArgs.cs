using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised when an order closes, with flags for a combine, loyalty processing and an end-of-day
    /// close.
    /// </summary>
    public class OrderClosedEventArgs : EventArgs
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
        /// Gets a value indicating whether the order was combined.
        /// </summary>
        /// <value>
        /// <c>true</c> if the order was combined; otherwise, <c>false</c>.
        /// </value>
        public bool WasCombined { get; }

        /// <summary>
        /// Gets a value indicating whether the order was loyalty processed. 
        /// </summary>
        public bool WasLoyaltyProcessed { get; }

        /// <summary>
        /// Gets a value indicating whether the order been closed due to End Of Day. 
        /// </summary>
        public bool EndOfDayTriggered { get; }

        /// <summary>
        /// Throws if the order is null; the three flags are independent and stored as given.
        /// </summary>
        public OrderClosedEventArgs(Order order, bool wasCombined, DateTime eventTime, bool wasLoyaltyProcessed, bool endOfDayTriggered)
        {
            this.Order = Guard.ArgumentNotNull(order, nameof(order));
            this.WasCombined = wasCombined;
            this.EventTime = eventTime;
            this.WasLoyaltyProcessed = wasLoyaltyProcessed;
            this.EndOfDayTriggered = endOfDayTriggered;
        }
    }
}
