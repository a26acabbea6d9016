/*
 * Records an un-bump of an order item on a kitchen queue, identifying the queue, the kitchen
 * order, the POS order and the item. The four values live in private fields exposed through
 * getter-only properties, so after construction only Read changes them. Both formats call the base
 * class first, then handle the fields in the same order.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UnBumpItemEvent : EventBase, IOrderEvent
    {
        private int _kitchenQueueId;
        private int _kitchenOrderId;
        private long _orderId;
        private int _orderItemId;

        public int KitchenQueueId
        {
            get { return _kitchenQueueId; }
        }

        public int KitchenOrderId
        {
            get { return _kitchenOrderId; }
        }

        /// <summary>
        /// Satisfies IOrderEvent, tying the event to the POS order rather than to the kitchen
        /// order.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; } 
        }

        public int OrderItemId
        {
            get { return _orderItemId; }
        }

        public UnBumpItemEvent() : base(Event.ItemUnBumped, true)
        {
            /* Do Nothing */
        }

        public UnBumpItemEvent(int kitchenQueueId, int kitchenOrderId, long orderId, int orderItemId) : this()
        {
            _kitchenQueueId = kitchenQueueId;
            _kitchenOrderId = kitchenOrderId;
            _orderId = orderId;
            _orderItemId = orderItemId;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32();
            _kitchenOrderId = reader.ReadInt32();
            // OrderId is the only 64-bit value and the other three are Int32. The binary reader
            // must therefore take exactly Int32, Int32, Int64, Int32 to stay aligned with Write.
            _orderId = reader.ReadInt64();
            _orderItemId = reader.ReadInt32();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32("KitchenQueueId", _kitchenQueueId);
            _kitchenOrderId = reader.ReadInt32("KitchenOrderId", _kitchenOrderId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _orderItemId = reader.ReadInt32("OrderItemId", _orderItemId);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_kitchenQueueId);
            writer.WriteInt32(_kitchenOrderId);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderItemId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("KitchenQueueId", _kitchenQueueId);
            writer.WriteInt32("KitchenOrderId", _kitchenOrderId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("OrderItemId", _orderItemId);
        }

        #endregion //Write
    }
}
