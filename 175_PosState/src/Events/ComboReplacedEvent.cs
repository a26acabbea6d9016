/*
 * An order event describing one combo item being swapped for another. It holds the order id, the
 * original combo's order item id, the replacement combo item, two id lists of component items to
 * delete and to keep, and a list of new component items to order. Binary and XML both write the
 * base event fields first, then these six values in that order. The parameterless constructor
 * leaves the object and list properties null, so a Read must run before they are used.
 */
namespace Pos.State.Events
{
    using System.Collections.Generic;
    using Syrator.Foundation;
    using Ordering;

    public class ComboReplacedEvent : EventBase, IOrderEvent
    {
        public ComboReplacedEvent()
            : base(Event.ComboReplaced, true)
        {
        }

        /// <summary>
        /// The lists and the replacement item are stored as passed, not copied, so later changes by
        /// the caller show in the event.
        /// </summary>
        public ComboReplacedEvent(long orderId,
                                  int originalComboOrderItemId,
                                  OrderItem replacementComboItem,
                                  IdList componentOrderItemIdsToDelete,
                                  IdList componentOrderItemIdsToKeep,
                                  List<OrderItem> componentItemsToOrder)
            : base(Event.ComboReplaced, true)
        {
            this.OrderId = orderId;
            this.OriginalComboOrderItemId = originalComboOrderItemId;
            this.ReplacementComboItem = replacementComboItem;
            this.ComponentOrderItemIdsToDelete = componentOrderItemIdsToDelete;
            this.ComponentOrderItemIdsToKeep = componentOrderItemIdsToKeep;
            this.ComponentItemsToOrder = componentItemsToOrder;
        }

        public long OrderId { get; private set; }
        public int OriginalComboOrderItemId { get; private set; }
        public OrderItem ReplacementComboItem { get; private set; }
        public IdList ComponentOrderItemIdsToDelete { get; private set; }
        public IdList ComponentOrderItemIdsToKeep { get; private set; }
        public List<OrderItem> ComponentItemsToOrder { get; private set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.OrderId = reader.ReadInt64();
            this.OriginalComboOrderItemId = reader.ReadInt32();
            // The replacement item and both id lists are read as whole objects. The component list
            // below is instead expanded item by item.
            this.ReplacementComboItem = reader.ReadObject<OrderItem>();
            this.ComponentOrderItemIdsToDelete = reader.ReadObject<IdList>();
            this.ComponentOrderItemIdsToKeep = reader.ReadObject<IdList>();

            // The component list is stored as an Int32 count followed by that many order items. A
            // count of 2 reads two OrderItem objects, and the list is created with that capacity.
            var count = reader.ReadInt32();
            this.ComponentItemsToOrder = new List<OrderItem>(count);

            for (var i = 0; i < count; i++)
            {
                var orderItem = reader.ReadObject<OrderItem>();
                this.ComponentItemsToOrder.Add(orderItem);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(this.OrderId);
            writer.WriteInt32(this.OriginalComboOrderItemId);
            writer.WriteObject(this.ReplacementComboItem);
            writer.WriteObject(this.ComponentOrderItemIdsToDelete);
            writer.WriteObject(this.ComponentOrderItemIdsToKeep);
            // ComponentItemsToOrder must be non-null here, because its Count is read before the
            // loop. An empty list writes a count of 0 and nothing else.
            writer.WriteInt32(this.ComponentItemsToOrder.Count);
            foreach (var componentItem in this.ComponentItemsToOrder)
            {
                writer.WriteObject(componentItem);
            }
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.OrderId = reader.ReadInt64("OrderId", this.OrderId);
            this.OriginalComboOrderItemId = reader.ReadInt32("OriginalComboOrderItemId", this.OriginalComboOrderItemId);
            this.ReplacementComboItem = reader.ReadObject<OrderItem>("ReplacementComboItem", this.ReplacementComboItem);
            // The first name labels the list and the second labels each id in it. Write uses the
            // same pair, so a change to either name must be made on both sides.
            this.ComponentOrderItemIdsToDelete = reader.ReadInt32List<IdList>("ComponentOrderItemIdsToDelete", "ComponentOrderItemIdToDelete", this.ComponentOrderItemIdsToDelete);
            this.ComponentOrderItemIdsToKeep = reader.ReadInt32List<IdList>("ComponentOrderItemIdsToKeep", "ComponentOrderItemIdToKeep", this.ComponentOrderItemIdsToKeep);
            // Component items use ComponentItemsToOrder for the list and ComponentItem for each
            // entry, matching Write.
            this.ComponentItemsToOrder = reader.ReadObjectList<List<OrderItem>, OrderItem>("ComponentItemsToOrder", "ComponentItem", this.ComponentItemsToOrder);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64("OrderId", this.OrderId);
            writer.WriteInt32("OriginalComboOrderItemId", this.OriginalComboOrderItemId);
            writer.WriteObject("ReplacementComboItem", this.ReplacementComboItem);
            writer.WriteInt32List("ComponentOrderItemIdsToDelete", "ComponentOrderItemIdToDelete", this.ComponentOrderItemIdsToDelete);
            writer.WriteInt32List("ComponentOrderItemIdsToKeep", "ComponentOrderItemIdToKeep", this.ComponentOrderItemIdsToKeep);
            writer.WriteObjectList("ComponentItemsToOrder", "ComponentItem", this.ComponentItemsToOrder);
        }
    }
}
