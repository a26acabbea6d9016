namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable AuditOrder Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request audit details for a specific order.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Audit Order Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class AuditOrderRequest : RequestBase
    {
        /// <summary>
        /// Business date for previous day orders. May be <code>default(DateTime)</code> for current business day orders.
        /// </summary>
        /// <value>Business date.</value>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// Order id requested.
        /// </summary>
        /// <value>ID of order.</value>
        public long OrderId { get; set; }

        /// <inheritdoc />
        public AuditOrderRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public AuditOrderRequest(DateTime businessDate, long orderId)
        {
            OrderId = orderId;
            BusinessDate = businessDate;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The business date precedes the order id on the wire; default(DateTime) is sent as is
            // to mean the current business day.
            base.Read(reader);
            BusinessDate = reader.ReadDateTime();
            OrderId = reader.ReadInt64();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Field order must mirror Read: base, business date, then the 8-byte order id.
            base.Write(writer);
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt64(OrderId);
        }
    }
}
