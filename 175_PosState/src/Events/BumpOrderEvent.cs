/*
 * Records that a whole order was bumped in the kitchen, carrying kitchen queue, kitchen order and
 * order ids. It mirrors the item-level bump event without an item id and serializes the three ids
 * after the base fields, in both binary and XML.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class BumpOrderEvent : EventBase, IOrderEvent {
        int _kitchenQueueId;
        int _kitchenOrderId;
        long _orderId;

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

        public BumpOrderEvent()
            : base(Event.OrderBumped, true) {
        }

        /// <summary>
        /// Leaves the kitchen queue id at 0, and both Write overrides still write that zero, so
        /// readers see 0 rather than an absent value.
        /// </summary>
        public BumpOrderEvent(int kitchenOrderId, long orderId)
            : this() {
            _kitchenOrderId = kitchenOrderId;
            _orderId = orderId;
        }

        public BumpOrderEvent(int kitchenQueueId, int kitchenOrderId, long orderId)
            : this() {
            _kitchenQueueId = kitchenQueueId;
            _kitchenOrderId = kitchenOrderId;
            _orderId = orderId;
        }

        /// <summary>
        /// The read order must match Write(IWriter): queue id, kitchen order id, then the Int64
        /// order id.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32();
            _kitchenOrderId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_kitchenQueueId);
            writer.WriteInt32(_kitchenOrderId);
            writer.WriteInt64(_orderId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32("KitchenQueueId", _kitchenQueueId);
            _kitchenOrderId = reader.ReadInt32("KitchenOrderId", _kitchenOrderId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Always writes KitchenQueueId, including the 0 left by the two-argument constructor.
        /// </summary>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("KitchenQueueId", _kitchenQueueId);
            writer.WriteInt32("KitchenOrderId", _kitchenOrderId);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
