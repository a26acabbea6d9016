/*
 * Holds the order id and the name to give that order; both are fixed once constructed.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenNameOrderCommand : ExternalKitchenCommand
    {
        public int OrderId { get; private set; }
        public string Name { get; private set; }

        public KitchenNameOrderCommand(int orderId, string name)
        {
            this.OrderId = orderId;
            this.Name = name;
        }
    }
}
