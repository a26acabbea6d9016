namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Holds the data for editing a note on an item. Seat is stored here even though the ZENMEREX note
    /// calls always send seat 0.
    /// </summary>
    public class KitchenModifyItemNoteCommand : ExternalKitchenCommand
    {
        public string Description { get; private set; }
        public int ItemId { get; private set; }
        public int OrderId { get; private set; }
        public int OrderItemId { get; private set; }
        public int ParentId { get; private set; }
        public int Seat { get; private set; }
        public int SendNumber { get; private set; }
        public int VideoGroupId { get; private set; }

        public KitchenModifyItemNoteCommand(
            int orderId,
            int sendNumber,
            int orderItemId,
            int parentId,
            int itemId,
            string description,
            int videoGroupId,
            int seat)
        {
            this.Description = description;
            this.ItemId = itemId;
            this.OrderId = orderId;
            this.OrderItemId = orderItemId;
            this.ParentId = parentId;
            this.Seat = seat;
            this.SendNumber = sendNumber;
            this.VideoGroupId = videoGroupId;
        }
    }
}
