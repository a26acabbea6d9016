/*
 * Records that a charity was linked to an order, together with the approving employee's id. There
 * is only the parameterless constructor, so callers fill the public settable properties
 * afterwards. The binary and XML overrides then persist all three values after the base fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class AssociateCharityEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent {
        public long OrderId { get; set; }
        public int CharityId { get; set; }
        public int ApproverEmployeeId { get; set; }

        public AssociateCharityEvent()
            : base(Event.CharityAssociated, true) {
        }

        /// <summary>
        /// Binary values are positional: OrderId as an Int64, then CharityId and ApproverEmployeeId
        /// as Int32, in the same order that Write(IWriter) emits them.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            CharityId = reader.ReadInt32();
            ApproverEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(CharityId);
            writer.WriteInt32(ApproverEmployeeId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            CharityId = reader.ReadInt32("CharityId", CharityId);
            ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("CharityId", CharityId);
            writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
        }
        #endregion
    }
}
