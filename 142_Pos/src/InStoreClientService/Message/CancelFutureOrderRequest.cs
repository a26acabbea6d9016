/*
 * Carries a request to cancel a future order, holding the order id, an optional Order, an optional
 * customer email and a flag to suppress the cancellation email. Fields are set only through a
 * constructor or by Read and are exposed as read-only properties. Read must consume fields in the
 * same order Write emits them, after the base request data.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State;

    /// <summary>
    /// Serializable CancelFutureOrder Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request cancellation of a future order.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the cancel future order request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class CancelFutureOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        [SerializeNull]
        private string _customerEmail;

        [SerializeNull]
        private Order _order;

        private long _orderId;

        private bool _suppressCancellationEmail;

        public string CustomerEmail => _customerEmail;

        public Order Order => _order;

        public long OrderId => _orderId;

        public bool SuppressCancellationEmail => _suppressCancellationEmail;

        /// <inheritdoc />
        public CancelFutureOrderRequest() {}

        /// <inheritdoc />
        [JsonConstructor]
        public CancelFutureOrderRequest(
            long orderId, Order order, string customerEmail = null, bool suppressCancellationEmail = false)
        {
            _orderId = orderId;
            _order = order;
            _customerEmail = customerEmail;
            _suppressCancellationEmail = suppressCancellationEmail;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Email and order use the null-aware reads, matching WriteStringNull and
            // WriteObjectNull, so a null written on one side comes back as null.
            _customerEmail = reader.ReadStringNull();
            _order = reader.ReadObjectNull<Order>();
            _orderId = reader.ReadInt64();
            _suppressCancellationEmail = reader.ReadBoolean();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // The sequence here (email, order, id, flag) must stay in step with Read; reordering
            // either side misaligns every field that follows the base data.
            base.Write(writer);
            writer.WriteStringNull(_customerEmail);
            writer.WriteObjectNull(_order);
            writer.WriteInt64(_orderId);
            writer.WriteBoolean(_suppressCancellationEmail);
        }
    }
}
