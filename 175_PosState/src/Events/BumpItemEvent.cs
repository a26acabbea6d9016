/*
 * Records that one item of an order was bumped from a kitchen queue, identified by kitchen queue,
 * kitchen order, order and order item ids. The value constructor or Read sets the values once, and
 * read-only properties expose them. The binary and XML overrides persist all four after the base
 * event fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class BumpItemEvent : EventBase, IOrderEvent {
        int _kitchenQueueId;
        int _kitchenOrderId;
        long _orderId;
        int _orderItemId;

        public int KitchenQueueId {
            get {
                return _kitchenQueueId;
            }
        }

        public int KitchenOrderId {
            get {
                return _kitchenOrderId;
            }
        }

        public long OrderId {
            get {
                return _orderId;
            }
        }

        public int OrderItemId {
            get {
                return _orderItemId;
            }
        }

        public BumpItemEvent()
            : base(Event.ItemBumped, true) {
        }

        /// <summary>
        /// The parameter order matches the serialized order, so the constructor and the stream both
        /// go queue, kitchen order, order, then item.
        /// </summary>
        public BumpItemEvent(int kitchenQueueId, int kitchenOrderId, long orderId, int orderItemId)
            : this() {
            _kitchenQueueId = kitchenQueueId;
            _kitchenOrderId = kitchenOrderId;
            _orderId = orderId;
            _orderItemId = orderItemId;
        }

        /// <summary>
        /// Positional read of three Int32 values and one Int64 in the third slot. Write(IWriter)
        /// must keep this exact sequence, because only the value widths separate the fields, not
        /// names.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32();
            _kitchenOrderId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
            _orderItemId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_kitchenQueueId);
            writer.WriteInt32(_kitchenOrderId);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderItemId);
        }

        #region XML serialization
        /// <summary>
        /// Uses the same element names as Write(IXmlWriter), so renaming one side alone breaks the
        /// round trip.
        /// </summary>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32("KitchenQueueId", _kitchenQueueId);
            _kitchenOrderId = reader.ReadInt32("KitchenOrderId", _kitchenOrderId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _orderItemId = reader.ReadInt32("OrderItemId", _orderItemId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("KitchenQueueId", _kitchenQueueId);
            writer.WriteInt32("KitchenOrderId", _kitchenOrderId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("OrderItemId", _orderItemId);
        }
        #endregion
    }
}
