namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClearOrder Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request ClearOrder!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClearOrder Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClearOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The OrderId to clear.
        /// </summary>
        public long OrderId { get; set; }

        /// <inheritdoc />
        public ClearOrderRequest() {}

        /// <inheritdoc />
        [JsonConstructor]
        public ClearOrderRequest(long orderId)
        {
            OrderId = orderId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // After the base fields the message carries only the 8-byte order id.
            base.Read(reader);
            OrderId = reader.ReadInt64();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
        }
    }
}
