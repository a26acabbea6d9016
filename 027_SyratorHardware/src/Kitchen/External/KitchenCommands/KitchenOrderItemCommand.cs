/*
 * Holds the values for adding a top-level line to an order. Having no ParentId, it maps to the
 * server's OrderItem, which ZENMEREXKitchen sends with parent 0, and its fields are set once
 * through the constructor.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenOrderItemCommand : ExternalKitchenCommand
    {
        public string Description { get; private set; }
        public int ItemId { get; private set; }
        public int OrderId { get; private set; }
        public int OrderItemId { get; private set; }
        /// <summary>
        /// Kept as decimal here; ZENMEREXKitchen converts it to float only when sending.
        /// </summary>
        public decimal Price { get; private set; }
        public int RevenueCenterId { get; private set; }
        public int Seat { get; private set; }
        public int SendNumber { get; private set; }
        /// <summary>
        /// ZENMEREXKitchen sends Sort as the line's priority value, RevenueCenterId as its category
        /// and VideoGroupId as its department.
        /// </summary>
        public int Sort { get; private set; }
        public int VideoGroupId { get; private set; }

        public KitchenOrderItemCommand(
            int orderId,
            int sendNumber,
            int orderItemId,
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
            this.OrderItemId = orderItemId;
            this.Price = price;
            this.RevenueCenterId = revenueCenterId;
            this.Seat = seat;
            this.SendNumber = sendNumber;
            this.Sort = sort;
            this.VideoGroupId = videoGroupId;
        }
    }
}
