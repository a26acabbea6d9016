/*
 * Event recording a request to print an order, plus a flag saying whether the order is already
 * closed. Binary writes the order id and then the flag after the base fields. XML stores them as
 * named elements.
 */
#region

using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class PrintOrderEvent : EventBase, IOrderEvent
    {
        private long _orderId;
        private bool _isClosedOrder;

        public PrintOrderEvent()
            : base(Event.OrderPrinted, true)
        {
        }

        /// <summary>
        /// isClosedOrder defaults to false, so callers printing an open order can pass only the id.
        /// </summary>
        public PrintOrderEvent(long orderId, bool isClosedOrder = false)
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

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64();
            // Read follows Write: the Int64 id first, then the Boolean flag.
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
