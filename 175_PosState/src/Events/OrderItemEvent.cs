/*
 * Event wrapping a single ordered item. The item object carries all the data, including the order
 * id, and is serialized whole after the base fields in both binary and XML.
 */
#region

using Syrator.Foundation;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    public class OrderItemEvent : EventBase, IOrderEvent
    {
        private OrderItem _orderItem;

        public OrderItemEvent()
            : base(Event.ItemOrdered, true)
        {
        }

        public OrderItemEvent(OrderItem orderItem)
            : this()
        {
            _orderItem = orderItem;
        }

        public OrderItem OrderItem
        {
            get { return _orderItem; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The item is the only value after the base fields, so this read completes the event.
            _orderItem = reader.ReadObject<OrderItem>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject((ISerialize)_orderItem);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _orderItem = reader.ReadObject<OrderItem>("OrderItem", _orderItem);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<OrderItem>("OrderItem", _orderItem);
        }

        /// <summary>
        /// IOrderEvent callers get the id from the wrapped item. This throws if the event came from
        /// the parameterless constructor and was never read.
        /// </summary>
        long IOrderEvent.OrderId => OrderItem.OrderId;
    }
}
