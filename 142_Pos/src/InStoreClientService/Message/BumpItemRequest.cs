namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable BumpItem Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request bump an item of kitchen order.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the BumpItem Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class BumpItemRequest : RequestBase
    {
        /// <summary>
        /// Gets the primary key of the kitchen queue.
        /// </summary>
        /// <value>The kitchen queue identifier.</value>
        public int KitchenQueueId { get; set; }

        /// <summary>
        /// Gets the primary key of the kitchen order.
        /// </summary>
        /// <value>The kitchen order identifier.</value>
        public int KitchenOrderId { get; set; }

        /// <summary>
        /// Gets the primary key of the order item identifier.
        /// </summary>
        /// <value>The order item identifier.</value>
        public int OrderItemId { get; set; }

        /// <inheritdoc />
        public BumpItemRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public BumpItemRequest(int kitchenQueueId, int kitchenOrderId, int orderItemId)
        {
            KitchenQueueId = kitchenQueueId;
            KitchenOrderId = kitchenOrderId;
            OrderItemId = orderItemId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            KitchenQueueId = reader.ReadInt32();
            KitchenOrderId = reader.ReadInt32();
            OrderItemId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(KitchenOrderId);
            writer.WriteInt32(OrderItemId);
        }
    }
}
