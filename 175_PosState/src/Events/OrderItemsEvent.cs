/*
 * Event recording a batch of items ordered onto one order. It also carries the modifiers deferred
 * per order item, the till number and whether this is a training order. The parameterless
 * constructor fills both collections with empty instances. The other constructors chain to it and
 * then overwrite those collections with the caller's values. Binary writes order id, order number,
 * deferred modifiers, items, till number and training flag in that order. XML goes through
 * ReadXml/WriteXml.
 */
#region

using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    [ShouldCloneState]
    public class OrderItemsEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        public OrderItemsEvent()
            : base(Event.ItemsOrdered, true)
        {
            // Start empty so that an instance built for reading has non-null collections before
            // Read replaces them.
            DeferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
            OrderItems = new OrderItems();
        }

        public OrderItemsEvent(long orderId, int orderNumber, OrderItems orderItems,
            DeferredModifiersByOrderItem deferredModifiersByOrderItem)
            : this()
        {
            // Replaces the empty defaults, so a null argument leaves the property null.
            DeferredModifiersByOrderItem = deferredModifiersByOrderItem;
            OrderId = orderId;
            OrderNumber = orderNumber;
            OrderItems = orderItems;
        }

        /// <summary>
        /// Json.NET uses this constructor when deserializing and matches its parameter names to the
        /// JSON property names. This way the till number and the training flag are set at
        /// construction too.
        /// </summary>
        [JsonConstructor]
        public OrderItemsEvent(long orderId, int orderNumber, OrderItems orderItems,
            DeferredModifiersByOrderItem deferredModifiersByOrderItem,
            int tillNumber, bool trainingOrder)
            : this()
        {
            DeferredModifiersByOrderItem = deferredModifiersByOrderItem;
            OrderId = orderId;
            OrderNumber = orderNumber;
            OrderItems = orderItems;
            TillNumber = tillNumber;
            TrainingOrder = trainingOrder;
        }

        public DeferredModifiersByOrderItem DeferredModifiersByOrderItem { get; set; }

        public long OrderId { get; set; }

        public int OrderNumber { get; set; }

        public OrderItems OrderItems { get; set; }

        public int TillNumber { get; set; }

        public bool TrainingOrder { get; set; }

        private void ReadXml(IXmlReader reader)
        {
            DeferredModifiersByOrderItem = reader.ReadObject("DeferredModifiersByOrderItem",
                DeferredModifiersByOrderItem);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
            // In XML the items are an OrderItems container holding one OrderItem element per item.
            OrderItems = reader.ReadObjectList<OrderItems, OrderItem>("OrderItems", "OrderItem", OrderItems);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
            TrainingOrder = reader.ReadBoolean("TrainingOrder", TrainingOrder);
        }

        private void WriteXml(IXmlWriter writer)
        {
            writer.WriteObject("DeferredModifiersByOrderItem", DeferredModifiersByOrderItem);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
            writer.WriteObjectList("OrderItems", "OrderItem", OrderItems);
            writer.WriteInt32("TillNumber", TillNumber);
            writer.WriteBoolean("TrainingOrder", TrainingOrder);
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderNumber = reader.ReadInt32();
            // Deferred modifiers come before the items here, in the same order Write uses.
            // Changing only one side shifts every later field.
            DeferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>();
            OrderItems = reader.ReadObject<OrderItems>();
            TillNumber = reader.ReadInt32();
            TrainingOrder = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
            writer.WriteObject((ISerialize)DeferredModifiersByOrderItem);
            writer.WriteObject((ISerialize)OrderItems);
            writer.WriteInt32(TillNumber);
            writer.WriteBoolean(TrainingOrder);
        }

        /// <summary>
        /// The base fields come first, then the shared ReadXml body. WriteXml must mirror that
        /// body.
        /// </summary>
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
