namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Impacts the loyalty points balance of a customer by removing points related to an order from their account
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveLoyaltyActivityRequest : RequestBase, IOriginatingTerminalConnectionRequiredSinglePassthrough
    {
        /// <summary>
        /// The identifier for the order that contains the customer information
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Indicates whether the request was approved by the master in remote backoffice mode
        /// </summary>
        public bool WasApprovedByMaster { get; set; }

        /// <summary>
        /// Initializes a new instance of <c>RemoveLoyaltyActivityRequest</c> class for deserialization
        /// </summary>
        public RemoveLoyaltyActivityRequest()
        {
        }

        /// <summary>
        /// Impacts the loyalty points balance of a customer by removing points related to an order from their account
        /// </summary>
        /// <param name="orderId">The order identifier of the Order being voided</param>
        public RemoveLoyaltyActivityRequest(long orderId)
        {
            // WasApprovedByMaster stays false unless the two-argument constructor or the property
            // setter sets it.
            OrderId = orderId;
        }

        /// <summary>
        /// Impacts the loyalty points balance of a customer by removing points related to an order from their account
        /// </summary>
        /// <param name="orderId">The order identifier of the Order being voided</param>
        [JsonConstructor]
        public RemoveLoyaltyActivityRequest(long orderId, bool wasApprovedByMaster) : this(orderId)
        {
            // The order id is assigned by the chained one-argument constructor before this body
            // runs.
            WasApprovedByMaster = wasApprovedByMaster;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The order id comes before the approval flag, in the same order Write uses.
            OrderId = reader.ReadInt64();
            WasApprovedByMaster = reader.ReadBoolean();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteBoolean(WasApprovedByMaster);
        }
    }
}
