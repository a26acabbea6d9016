/*
 * Event recording several modifiers ordered on one order, together with the modifiers deferred per
 * order item. State is a long field plus two private auto-properties named like fields. The
 * parameterless constructor fills them with empty collections, and the JSON constructor overwrites
 * them. Binary writes order id, deferred modifiers, then the modifier list. XML goes through
 * ReadXml/WriteXml in the same order, with the modifiers as a list of OrderItemModifier elements.
 */
#region

using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    [ShouldCloneState]
    public class OrderModifiersEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        private long _orderId;

        public OrderModifiersEvent()
            : base(Event.ModifiersOrdered, true)
        {
            _deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
            _orderItemModifiers = new OrderItemModifiers();
        }

        /// <summary>
        /// The only constructor that takes data, and the one Json.NET uses. The public properties
        /// have no setters, so their values can reach a deserialized event only through these
        /// name-matched parameters.
        /// </summary>
        [JsonConstructor]
        public OrderModifiersEvent(long orderId, OrderItemModifiers orderItemModifiers,
            DeferredModifiersByOrderItem deferredModifiersByOrderItem)
            : this()
        {
            // Overwrites the empty defaults from the parameterless constructor, so null arguments
            // end up stored as null.
            _deferredModifiersByOrderItem = deferredModifiersByOrderItem;
            _orderId = orderId;
            _orderItemModifiers = orderItemModifiers;
        }

        /// <summary>
        /// Private auto-properties rather than fields, so only this class can replace them. The
        /// public getters below simply return them.
        /// </summary>
        private DeferredModifiersByOrderItem _deferredModifiersByOrderItem { get; set; }

        private OrderItemModifiers _orderItemModifiers { get; set; }

        public long OrderId
        {
            get { return _orderId; }
        }

        public DeferredModifiersByOrderItem DeferredModifiersByOrderItem
        {
            get { return _deferredModifiersByOrderItem; }
        }

        public OrderItemModifiers OrderItemModifiers
        {
            get { return _orderItemModifiers; }
        }

        private void ReadXml(IXmlReader reader)
        {
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _deferredModifiersByOrderItem = reader.ReadObject("DeferredModifiersByOrderItem",
                _deferredModifiersByOrderItem);
            _orderItemModifiers = reader.ReadObjectList<OrderItemModifiers, OrderItemModifier>("OrderItemModifiers",
                "OrderItemModifier", _orderItemModifiers);
        }

        private void WriteXml(IXmlWriter writer)
        {
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObject("DeferredModifiersByOrderItem", _deferredModifiersByOrderItem);
            writer.WriteObjectList("OrderItemModifiers", "OrderItemModifier", _orderItemModifiers);
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64();
            _deferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>();
            // Read follows Write exactly: order id, deferred modifiers, then the modifier list.
            _orderItemModifiers = reader.ReadObject<OrderItemModifiers>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(_orderId);
            writer.WriteObject((ISerialize)_deferredModifiersByOrderItem);
            writer.WriteObject((ISerialize)_orderItemModifiers);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ReadXml(reader);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            WriteXml(writer);
        }
    }
}
