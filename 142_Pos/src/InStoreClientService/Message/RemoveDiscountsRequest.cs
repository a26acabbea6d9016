namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove discounts request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveDiscountsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets discount ids to remove
        /// </summary>
        public IdList DiscountIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveDiscountsRequest" /> class.
        /// </summary>
        public RemoveDiscountsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveDiscountsRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="discountIds">See property documentation</param>
        [JsonConstructor]
        public RemoveDiscountsRequest(long orderId, IdList discountIds)
        {
            // The IdList is stored by reference. It must not be null when the request is written,
            // because WriteObject is not the null-aware call.
            OrderId = orderId;
            DiscountIds = discountIds;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The order id comes before the discount ids, in the same order Write uses.
            OrderId = reader.ReadInt64();
            DiscountIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteObject(DiscountIds);
        }
    }
}
