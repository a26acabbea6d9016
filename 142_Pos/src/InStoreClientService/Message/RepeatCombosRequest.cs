namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Repeat combos action request
    /// </summary>
    [XmlSerializeIgnore]
    public class RepeatCombosRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets the selected item menu id
        /// </summary>
        public IdList PromotionIds { get; set; }

        /// <summary>
        /// Gets or sets the quantity to repeat.  This is used for drilldown actions
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RepeatCombosRequest" /> class.
        /// </summary>
        public RepeatCombosRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RepeatCombosRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="promotionIds">See property documentation</param>
        /// <param name="quantity">See property documentation</param>
        [JsonConstructor]
        public RepeatCombosRequest(
            long orderId,
            IdList promotionIds,
            int quantity)
        {
            // PromotionIds must be non-null before Write is called, because WriteObject is not
            // null-aware.
            OrderId = orderId;
            PromotionIds = promotionIds;
            Quantity = quantity;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The fields are read as order id, promotion ids, quantity, the same order Write uses.
            OrderId = reader.ReadInt64();
            PromotionIds = reader.ReadObject<IdList>();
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
            writer.WriteObject(PromotionIds);
            writer.WriteInt32(Quantity);
        }
    }
}
