namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Repeat items action request
    /// </summary>
    [XmlSerializeIgnore]
    public class RepeatItemsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets the selected item menu id
        /// </summary>
        public IdList ItemIds { get; set; }

        /// <summary>
        /// Gets or sets the quantity to repeat
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RepeatItemsRequest" /> class.
        /// </summary>
        public RepeatItemsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RepeatItemsRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="itemIds">See property documentation</param>
        /// <param name="quantity">See property documentation</param>
        [JsonConstructor]
        public RepeatItemsRequest(
            long orderId,
            IdList itemIds,
            int quantity)
        {
            // PromotionIds is not set here; ItemIds is. ItemIds must be non-null before Write is
            // called.
            ItemIds = itemIds;
            OrderId = orderId;
            Quantity = quantity;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The fields are read as order id, item ids, quantity, the same order Write uses.
            OrderId = reader.ReadInt64();
            ItemIds = reader.ReadObject<IdList>();
            Quantity = reader.ReadInt32();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteObject(ItemIds);
            writer.WriteInt32(Quantity);
        }
    }
}
