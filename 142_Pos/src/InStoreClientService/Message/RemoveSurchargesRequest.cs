namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove surcharges request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveSurchargesRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets order surcharge identifiers
        /// </summary>
        public IdList OrderSurchargeIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveSurchargesRequest" /> class.
        /// </summary>
        public RemoveSurchargesRequest()
        {
        }

        /// <summary>
        /// Constructs a remove surcharges request with the specified
        /// order id and surchage ids
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="orderSurchargeIds">See property documentation</param>
        [JsonConstructor]
        public RemoveSurchargesRequest(long orderId, IdList orderSurchargeIds)
        {
            // OrderSurchargeIds must be non-null before Write is called, because WriteObject is
            // not null-aware.
            OrderId = orderId;
            OrderSurchargeIds = orderSurchargeIds;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The order id is read before the surcharge ids, as Write sends them.
            OrderId = reader.ReadInt64();
            OrderSurchargeIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderSurchargeIds);
        }
    }
}
