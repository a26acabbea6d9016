namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable BumpOrder Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request bump an entire kitchen order.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the BumpOrder Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class BumpOrderRequest : RequestBase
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

        /// <inheritdoc />
        public BumpOrderRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public BumpOrderRequest(int kitchenQueueId, int kitchenOrderId)
        {
            KitchenQueueId = kitchenQueueId;
            KitchenOrderId = kitchenOrderId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            KitchenQueueId = reader.ReadInt32();
            KitchenOrderId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(KitchenOrderId);
        }
    }
}
