/*
 * Records which order line to delete: the order, the send it belongs to and the line id, all fixed
 * once constructed.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenDeleteItemModifierCommand : ExternalKitchenCommand
    {
        public int OrderId { get; private set; }
        public int SendNumber { get; private set; }
        public int OrderItemId { get; private set; }

        public KitchenDeleteItemModifierCommand(int orderId, int sendNumber, int orderItemId)
        {
            this.OrderId = orderId;
            this.SendNumber = sendNumber;
            this.OrderItemId = orderItemId;
        }
    }
}
