namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Removes one entry from an order on the kitchen device; the worker sends OrderId, SendNumber
    /// and OrderItemId in that order to DeleteItem.
    /// </summary>
    public class KitchenDeleteItemCommand : ExternalKitchenCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenDeleteItemCommand" /> class.
        /// </summary>
        /// <param name="orderId">Indicates order id.</param>
        /// <param name="sendNumber">Indicates send number.</param>
        /// <param name="orderItemId">Indicates order item id to delete.</param>
        
        public KitchenDeleteItemCommand(int orderId, int sendNumber, int orderItemId)
        {
            // ItemKitchenHandler always builds this with a send number of 0, so the device gets 0
            // whatever send the item belonged to.
            OrderId = orderId;
            OrderItemId = orderItemId;
            SendNumber = sendNumber;
        }

        /// <summary>
        /// Gets Order Id
        /// </summary>
        public int OrderId { get; private set; }

        /// <summary>
        /// Gets Send Number
        /// </summary>
        public int SendNumber { get; private set; }

        /// <summary>
        /// Gets Order Item Id
        /// </summary>
        public int OrderItemId { get; private set; }
    }
}
