namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Queued to tell the kitchen device to drop a whole check; the worker passes only the order id
    /// to RemoveCheck.
    /// </summary>
    public class KitchenRemoveCheckCommand : ExternalKitchenCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenRemoveCheckCommand"/> class.
        /// </summary>
        /// <param name="orderId">Indicates the order id.</param>
        public KitchenRemoveCheckCommand(int orderId)
        {
            OrderId = orderId;
        }

        /// <summary>
        /// Gets Order Id
        /// </summary>
        public int OrderId { get; private set; }
    }
}
