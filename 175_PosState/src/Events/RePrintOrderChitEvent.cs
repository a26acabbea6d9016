/*
 * An order event asking for an order's chit to be printed again. It names the order by its Int64
 * id and carries a flag for whether that order is closed.
 */
namespace Pos.State.Events
{
    using Syrator.Foundation;

    public class RePrintOrderChitEvent : EventBase, IOrderEvent
    {
        private long _orderId;
        private bool _isClosedOrder;

        public RePrintOrderChitEvent()
            : base(Event.OrderChitReprinted, true)
        {
        }

        /// <summary>
        /// isClosedOrder is optional and defaults to false, so a caller passing only an id marks
        /// the order as not closed.
        /// </summary>
        public RePrintOrderChitEvent(long orderId, bool isClosedOrder = false)
            : this()
        {
            _orderId = orderId;
            _isClosedOrder = isClosedOrder;
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public bool IsClosedOrder
        {
            get { return _isClosedOrder; }
        }

        /// <summary>
        /// Both formats read the order id before the flag, after the base fields, matching the
        /// Write order.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64();
            _isClosedOrder = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(_orderId);
            writer.WriteBoolean(_isClosedOrder);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _isClosedOrder = reader.ReadBoolean("IsClosedOrder", _isClosedOrder);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteBoolean("IsClosedOrder", _isClosedOrder);
        }
    }
}
