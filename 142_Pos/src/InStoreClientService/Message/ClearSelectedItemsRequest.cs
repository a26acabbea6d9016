namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClearSelectedItems Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request ClearSelectedItem!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClearSelectedItems Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClearSelectedItemsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The orderId for the items.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// The order item ids for items to be cleared.
        /// </summary>
        public IdList OrderItemIds { get; set; }

        /// <inheritdoc />
        public ClearSelectedItemsRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public ClearSelectedItemsRequest(long orderId, IdList orderItemIds)
        {
            OrderId = orderId;
            OrderItemIds = orderItemIds;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // Read with ReadObject rather than the Null variant, so a null id list cannot be
            // carried.
            OrderItemIds = reader.ReadObject<IdList>();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // OrderItemIds must be non-null when writing, since no null marker is written for it.
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderItemIds);
        }
    }
}
