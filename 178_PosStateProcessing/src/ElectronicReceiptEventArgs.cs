using System;

namespace Pos.State.Processing
{
    /// <summary>
    /// Contains the event arguments for the <see cref="IEventProcessorManager.SendElectronicReceipt"/> event.
    /// </summary>
    public class ElectronicReceiptEventArgs : EventArgs
    {
        /// <summary>
        /// Never null once constructed, because the constructor guards the order.
        /// </summary>
        public Order Order { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectronicReceiptEventArgs"/> class.
        /// </summary>
        /// <param name="order">The order to send the receipt for.</param>
        public ElectronicReceiptEventArgs(Order order)
        {
            Order = Utilities.Guard.ArgumentNotNull(order, nameof(order));
        }
    }
}
