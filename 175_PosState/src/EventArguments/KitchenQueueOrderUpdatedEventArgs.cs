using System;

namespace Pos.State.EventArguments
{
    /// <summary>
    /// Defines the <see cref="KitchenQueueOrderUpdatedEventArgs" />
    /// </summary>
    public class KitchenQueueOrderUpdatedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets the QueueId
        /// </summary>
        public int QueueId { get; set; }

        /// <summary>
        /// Gets or sets the KitchenOrderId
        /// </summary>
        public int KitchenOrderId { get; set; }

        /// <summary>
        /// Gets or sets the KitchenOrderItemId
        /// </summary>
        public int KitchenOrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the DestinationId
        /// </summary>
        public int DestinationId { get; set; }

        /// <summary>
        /// Gets or sets the Action
        /// </summary>
        public OrderUpdatedEventArgsAction Action { get; set; }

        #endregion Properties
    }
}
