/*
 * Carries a request to take modifiers off items in one order. It holds the order id, the modifiers
 * to remove, and a DeferredModifiersByOrderItem object. The base is built with
 * Event.ModifiersRemoved and a true flag, and the class carries the ShouldCloneState marker. The
 * parameterless constructor creates empty collections; the JSON constructor chains to it and then
 * overwrites all three fields with its arguments. Binary stores deferred modifiers, order id, then
 * modifiers; XML writes the modifiers as a list element.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.State.Events
{
    /// <summary>
    /// Represents a request to remove modifiers from order items.
    /// </summary>
    [ShouldCloneState]
    public class RemoveModifiersEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        private DeferredModifiersByOrderItem _deferredModifiersByOrderItem;
        private long _orderId;
        private OrderItemModifiers _orderItemModifiers;

        public DeferredModifiersByOrderItem DeferredModifiersByOrderItem
        {
            get { return _deferredModifiersByOrderItem; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public OrderItemModifiers OrderItemModifiers
        {
            get { return _orderItemModifiers; }
        }

        public RemoveModifiersEvent()
            : base(Event.ModifiersRemoved, true)
        {
            _deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
            _orderItemModifiers = new OrderItemModifiers();
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor when deserializing and matches parameters to JSON
        /// properties by name. A missing property therefore arrives as null or 0 and replaces the
        /// empty collection set by this().
        /// </summary>
        [JsonConstructor]
        public RemoveModifiersEvent(long orderId, OrderItemModifiers orderItemModifiers, DeferredModifiersByOrderItem deferredModifiersByOrderItem)
            : this()
        {
            _deferredModifiersByOrderItem = deferredModifiersByOrderItem;
            _orderId = orderId;
            _orderItemModifiers = orderItemModifiers;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order: deferred-modifier object, int64 order id, then the modifier object; it
            // must match Write.
            _deferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>();
            _orderId = reader.ReadInt64();
            _orderItemModifiers = reader.ReadObject<OrderItemModifiers>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_deferredModifiersByOrderItem);
            writer.WriteInt64(_orderId);
            writer.WriteObject(_orderItemModifiers);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _deferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>(nameof(DeferredModifiersByOrderItem), _deferredModifiersByOrderItem);
            _orderId = reader.ReadInt64(nameof(OrderId), _orderId);
            // In XML the modifiers are an OrderItemModifiers element with one OrderItemModifier
            // child each, while the deferred map is a single named object.
            _orderItemModifiers = reader.ReadObjectList<OrderItemModifiers, OrderItemModifier>(nameof(OrderItemModifiers), "OrderItemModifier", _orderItemModifiers);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(nameof(DeferredModifiersByOrderItem), _deferredModifiersByOrderItem);
            writer.WriteInt64(nameof(OrderId), _orderId);
            writer.WriteObjectList(nameof(OrderItemModifiers), "OrderItemModifier", _orderItemModifiers);
        }
    }
}
