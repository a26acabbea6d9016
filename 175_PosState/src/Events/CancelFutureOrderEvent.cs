/*
 * Records that a future order was cancelled, carrying the order id and, optionally, the order
 * object itself. Both are serialized after the base fields, with the order first.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class CancelFutureOrderEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// May be null. The binary form uses the null-aware object calls, so an event without an
        /// order still round-trips.
        /// </summary>
        [SerializeNull]
        Order _order;

        long _orderId;

        public Order Order
        {
            get
            {
                return _order;
            }
        }

        public long OrderId
        {
            get
            {
                return _orderId;
            }
        }

        public CancelFutureOrderEvent()
            : base(Event.FutureOrderCancelled, true) { }

        /// <summary>
        /// The id is stored separately from the order, so it stays available even when the order
        /// passed is null.
        /// </summary>
        public CancelFutureOrderEvent(long orderId, Order order) 
            : this()
        {
            _orderId = orderId;
            _order = order;
        }

        protected override void Read(IReader reader) {
            base.Read(reader);
            _order = reader.ReadObjectNull<Order>();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Writes the order before the id, and Read(IReader) takes them in that same order.
        /// </summary>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteObjectNull(_order);
            writer.WriteInt64(_orderId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _order = reader.ReadObject<Order>("Order", _order);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteObject("Order", _order);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
