namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable BreakCombo Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request breaking up a combo to its childrens!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Break Combo Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class BreakComboRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The order ID to break the combo from.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// The item to break into combos and discounts.
        /// </summary>
        public int OrderItemId { get; set; }

        /// <inheritdoc />
        public BreakComboRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public BreakComboRequest(long orderId, int orderItemId)
        {
            OrderId = orderId;
            OrderItemId = orderItemId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
        }
    }
}
