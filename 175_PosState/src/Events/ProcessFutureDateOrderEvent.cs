/*
 * Event carrying a whole Order that was placed for a future date and is now being processed. The
 * order is serialized as one object after the base fields, in both binary and XML.
 */
#region

using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class ProcessFutureDateOrderEvent : EventBase, IOrderEvent
    {
        private Order _order;

        public ProcessFutureDateOrderEvent()
            : base(Event.FutureDateOrderProcessed, true)
        {
        }

        public ProcessFutureDateOrderEvent(Order order)
            : this()
        {
            _order = order;
        }

        public Order Order
        {
            get { return _order; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _order = reader.ReadObject<Order>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject((ISerialize)_order);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _order = reader.ReadObject<Order>("Order", _order);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<Order>("Order", _order);
        }

        /// <summary>
        /// Explicit IOrderEvent implementation that takes the id from the carried order. It throws
        /// NullReferenceException if no order was set or read.
        /// </summary>
        long IOrderEvent.OrderId => _order.Id;
    }
}
