/*
 * Carries a whole Order as the payload of a future-order acceptance event, built on the base with
 * Event.FutureOrderAccepted and a true flag. The order is saved and restored in two ways: by
 * position through IReader/IWriter, and as a named element through IXmlReader/IXmlWriter. Each
 * override calls the base first, so the base data always comes before the order.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    ///     Represents a request to accept a future order
    /// </summary>
    public class AcceptFutureOrderEvent : EventBase, IOrderEvent
    {
        private Order _order;

        public Order Order
        {
            get { return _order; }
        }

        public AcceptFutureOrderEvent()
            : base(Event.FutureOrderAccepted, true)
        {
        }

        public AcceptFutureOrderEvent(Order order)
            : this()
        {
            _order = order;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _order = reader.ReadObject<Order>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_order);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The current field goes to the XML reader with the element name "Order", the same
            // name the XML Write uses.
            _order = reader.ReadObject<Order>(nameof(Order), _order);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(nameof(Order), _order);
        }

        /// <summary>
        /// The id comes from the carried Order, so if no order was given or read, Order is null and
        /// this getter throws.
        /// </summary>
        long IOrderEvent.OrderId
        {
            get { return Order.Id; }
        }
    }
}
