/*
 * Marks the start of a refund on an order, carrying the order id, order number and refund reason
 * id. The class has the ShouldCloneState attribute, which the other events here lack. In this file
 * the binary and XML reads come before the matching writes, but each pair still uses the same
 * field order after the base fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    [ShouldCloneState]
    public class BeginRefundEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent {
        public long OrderId { get; set; }

        public int OrderNumber { get; set; }

        public int RefundReasonId { get; set; }

        public BeginRefundEvent()
            : base(Event.BegunRefund, true) {
        }

        /// <summary>
        /// This is the only constructor that sets all three values; the parameterless one leaves
        /// them at zero until they are set or read.
        /// </summary>
        public BeginRefundEvent(long orderId, int orderNumber, int refundReasonId)
            : this() {
            OrderId = orderId;
            OrderNumber = orderNumber;
            RefundReasonId = refundReasonId;
        }

        protected override void Read(IReader reader) {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderNumber = reader.ReadInt32();
            RefundReasonId = reader.ReadInt32();
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
            RefundReasonId = reader.ReadInt32("RefundReasonId", RefundReasonId);
        }
        #endregion

        /// <summary>
        /// Emits OrderId, OrderNumber and RefundReasonId in the sequence that Read(IReader)
        /// expects.
        /// </summary>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
            writer.WriteInt32(RefundReasonId);
        }

        #region XML serialization
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
            writer.WriteInt32("RefundReasonId", RefundReasonId);
        }
        #endregion
    }
}
