namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClearItemNote Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request ClearItemNote!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClearItemNote Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClearItemNoteRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The order ID that was updated.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// The Order item ID.
        /// </summary>
        public int OrderItemId { get; set; }

        /// <inheritdoc />
        public ClearItemNoteRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public ClearItemNoteRequest(long orderId, int orderItemId)
        {
            OrderId        = orderId;
            OrderItemId    = orderItemId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Order id (8 bytes) then order item id (4 bytes), matching Write.
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Field order must stay in step with Read.
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
        }
    }
}
