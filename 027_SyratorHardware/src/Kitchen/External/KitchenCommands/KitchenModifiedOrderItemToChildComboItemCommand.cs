/*
 * Holds the values for turning a standalone line into a child of a combo: the new parent id plus
 * the item, price and routing data. Unlike its siblings it names the line's own id ItemNumber and
 * has no OrderItemModifierId.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenModifiedOrderItemToChildComboItemCommand : ExternalKitchenCommand
    {
        public string Description { get; private set; }
        public int ItemId { get; private set; }
        public int ItemNumber { get; private set; }
        public int OrderId { get; private set; }
        public int ParentId { get; private set; }
        public decimal Price { get; private set; }
        public int RevenueCenterId { get; private set; }
        public int Seat { get; private set; }
        public int SendNumber { get; private set; }
        public int Sort { get; private set; }
        public int VideoGroupId { get; private set; }

        /// <summary>
        /// itemNumber comes last here but third in the server's ModifiedOrderItemToChildComboItem,
        /// so copying arguments across must move it; every other parameter keeps the server's
        /// order.
        /// </summary>
        public KitchenModifiedOrderItemToChildComboItemCommand(
            int orderId,
            int sendNumber,
            int parentId,
            int itemId,
            string description,
            int videoGroupId,
            int revenueCenterId,
            int seat,
            decimal price,
            int sort,
            int itemNumber)
        {
            this.Description = description;
            this.ItemId = itemId;
            this.OrderId = orderId;
            this.ItemNumber = itemNumber;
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
