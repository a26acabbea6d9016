namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable BeginRefund Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request a BeginRefund on an open order!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Begin Refund Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class BeginRefundRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The OrderId to refund.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// The reason the refund is being created.
        /// </summary>
        public int RefundReasonId { get; set; }

        /// <inheritdoc />
        public BeginRefundRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public BeginRefundRequest(long orderId, int refundReasonId)
        {
            OrderId          = orderId;
            RefundReasonId   = refundReasonId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Order id (8 bytes) then refund reason (4 bytes), matching Write; changing either
            // width breaks every peer.
            base.Read(reader);
            OrderId = reader.ReadInt64();
            RefundReasonId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Written in the order Read expects: base fields, order id, refund reason id.
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(RefundReasonId);
        }
    }
}
