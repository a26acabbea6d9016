using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised when a future order is accepted; carries only the order ID.
    /// </summary>
    public class FutureOrderAcceptedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the ID of the order for the future date result.
        /// </summary>
        public long OrderId { get; }
       
        public FutureOrderAcceptedEventArgs(long orderId)
        {
            // Zero is rejected, so every instance names a real order ID.
            OrderId = Utilities.Guard.ArgumentNotDefault(orderId, nameof(orderId));
        }
    }
}
