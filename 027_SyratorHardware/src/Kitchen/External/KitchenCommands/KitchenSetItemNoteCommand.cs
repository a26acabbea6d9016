namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Carries a note for one order item; the worker forwards every field except Seat to the
    /// kitchen device, so the seat is kept here but never sent.
    /// </summary>
    public class KitchenSetItemNoteCommand : ExternalKitchenCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenSetItemNoteCommand"/> class.
        /// </summary>
        /// <param name="orderId">Indicates the order Id.</param>
        /// <param name="sendNumber">Indicates send number.</param>
        /// <param name="orderItemId">Indicates order item Id.</param>
        /// <param name="parentId">Indicates parent Id</param>
        /// <param name="itemId">Indicates item Id.</param>
        /// <param name="description">Indicates note description.</param>
        /// <param name="videoGroupId">Indicates video group Id.</param>
        /// <param name="seat">Indicates seat number.</param>
        public KitchenSetItemNoteCommand(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId, int seat)
        {
            // All values are fixed at construction and the setters are private, so a queued
            // command cannot change between Enqueue and the worker picking it up.
            Description = description;
            ItemId = itemId;
            OrderId = orderId;
            OrderItemId = orderItemId;
            // ParentId is the order item the note hangs under, while OrderItemId is the note's own
            // id on the device.
            ParentId = parentId;
            Seat = seat;
            SendNumber = sendNumber;
            // ItemHandler passes 0 for ItemId and SendNumber, and a prefixed item number for
            // OrderItemId, so these need not be real item or send values.
            VideoGroupId = videoGroupId;
        }

        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets Item Id
        /// </summary>
        public int ItemId { get; private set; }

        /// <summary>
        /// Gets Order Id
        /// </summary>
        public int OrderId { get; private set; }

        /// <summary>
        /// Gets Order Item Id
        /// </summary>
        public int OrderItemId { get; private set; }

        /// <summary>
        /// Gets Parent Id
        /// </summary>
        public int ParentId { get; private set; }

        /// <summary>
        /// Gets Seat
        /// </summary>
        public int Seat { get; private set; }

        /// <summary>
        /// Gets Send Number
        /// </summary>
        public int SendNumber { get; private set; }

        /// <summary>
        /// Gets Video Group Id
        /// </summary>
        public int VideoGroupId { get; private set; }

    }
}
