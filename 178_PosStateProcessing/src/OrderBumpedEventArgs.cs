using System;
using Pos.State.Interfaces;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised when a whole kitchen order is bumped from a terminal.
    /// </summary>
    public class OrderBumpedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the event time.
        /// </summary>
        public DateTime EventTime { get; }

        /// <summary>
        /// Gets the kitchen order.
        /// </summary>
        /// <value>
        /// The kitchen order.
        /// </value>
        public IKitchenOrder KitchenOrder { get; }

        /// <summary>
        /// Gets the order.
        /// </summary>
        public Order Order { get; }

        /// <summary>
        /// Gets the terminal identifier.
        /// </summary>
        public int TerminalId { get; }

        /// <summary>
        /// Only the kitchen order is checked for null; the order is stored as given.
        /// </summary>
        public OrderBumpedEventArgs(Order order, IKitchenOrder kitchenOrder, int terminalId, DateTime eventTime)
        {
            this.Order = order;
            this.KitchenOrder = Guard.ArgumentNotNull(kitchenOrder, nameof(kitchenOrder));
            this.TerminalId = terminalId;
            this.EventTime = eventTime;
        }
    }
}
