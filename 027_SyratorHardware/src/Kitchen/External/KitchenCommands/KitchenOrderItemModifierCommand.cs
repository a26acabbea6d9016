/*
 * Holds the values for adding a modifier line under an existing line, identified by its own id and
 * by the ParentId of the line it modifies. The constructor takes arguments in the server's
 * OrderItemModifier order, and ZENMEREXKitchen sends such a line as a condiment through NewItemEx.
 * Its fields match KitchenModifiedOrderItemModifierCommand, so only the type separates an add from
 * a change.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenOrderItemModifierCommand : ExternalKitchenCommand
    {
        public string Description { get; private set; }
        public int ItemId { get; private set; }
        public int OrderId { get; private set; }
        public int OrderItemModifierId { get; private set; }
        public int ParentId { get; private set; }
        /// <summary>
        /// Stored as decimal and forwarded as the line's price, unlike notes, which ZENMEREXKitchen
        /// always sends at price 0.
        /// </summary>
        public decimal Price { get; private set; }
        public int RevenueCenterId { get; private set; }
        public int Seat { get; private set; }
        public int SendNumber { get; private set; }
        public int Sort { get; private set; }
        public int VideoGroupId { get; private set; }

        public KitchenOrderItemModifierCommand(
            int orderId,
            int sendNumber,
            int orderItemModifierId,
            int parentId,
            int itemId,
            string description,
            int videoGroupId,
            int revenueCenterId,
            int seat,
            decimal price,
            int sort)
        {
            this.Description = description;
            this.ItemId = itemId;
            this.OrderId = orderId;
            this.OrderItemModifierId = orderItemModifierId;
            this.ParentId = parentId;
            this.Price = price;
            this.RevenueCenterId = revenueCenterId;
            this.Seat = seat;
            this.SendNumber = sendNumber;
            this.Sort = sort;
            this.VideoGroupId = videoGroupId;
        }
    }
}
