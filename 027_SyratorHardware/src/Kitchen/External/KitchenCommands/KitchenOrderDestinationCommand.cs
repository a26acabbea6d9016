/*
 * Holds an order id with the destination id and name to route it to; both destination fields
 * travel together, as in the server's SetDestination.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenOrderDestinationCommand : ExternalKitchenCommand
    {
        public int OrderId { get; private set; }
        public int DestinationId { get; private set; }
        public string DestinationName { get; private set; }

        public KitchenOrderDestinationCommand(int orderId, int destinationId, string destinationName)
        {
            this.OrderId = orderId;
            this.DestinationId = destinationId;
            this.DestinationName = destinationName;
        }
    }
}
