namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove promotions request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemovePromotionsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets order promotion identifiers
        /// </summary>
        public IdList OrderPromotionIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemovePromotionsRequest" /> class.
        /// </summary>
        public RemovePromotionsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemovePromotionsRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="orderPromotionIds">See property documentation</param>
        [JsonConstructor]
        public RemovePromotionsRequest(long orderId, IdList orderPromotionIds)
        {
            // OrderPromotionIds must be non-null before Write is called, because WriteObject is
            // not null-aware.
            OrderId = orderId;
            OrderPromotionIds = orderPromotionIds;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The order id is read before the promotion ids, as Write sends them.
            OrderId = reader.ReadInt64();
            OrderPromotionIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderPromotionIds);
        }
    }
}
