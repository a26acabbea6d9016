/*
 * Event wrapping one modifier added to an ordered item. The modifier object holds the order id and
 * is serialized whole after the base fields.
 */
#region

using Syrator.Foundation;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    public class OrderModifierEvent : EventBase, IOrderEvent
    {
        private OrderItemModifier _orderItemModifier;

        public OrderModifierEvent()
            : base(Event.ModifierOrdered, true)
        {
            // Gives a fresh instance a non-null modifier. The one-argument constructor then
            // replaces it, even with null.
            _orderItemModifier = new OrderItemModifier();
        }

        public OrderModifierEvent(OrderItemModifier modifier)
            : this()
        {
            _orderItemModifier = modifier;
        }

        public OrderItemModifier OrderItemModifier
        {
            get { return _orderItemModifier; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderItemModifier = reader.ReadObject<OrderItemModifier>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject((ISerialize)_orderItemModifier);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The current modifier is passed along with the element name when reading XML.
            _orderItemModifier = reader.ReadObject<OrderItemModifier>("OrderItemModifier", _orderItemModifier);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<OrderItemModifier>("OrderItemModifier", _orderItemModifier);
        }

        /// <summary>
        /// Reads the order id from the modifier, so a null modifier makes this throw.
        /// </summary>
        long IOrderEvent.OrderId => OrderItemModifier.OrderId;
    }
}
