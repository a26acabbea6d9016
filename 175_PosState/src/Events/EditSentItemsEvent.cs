/*
 * Records an edit to items already sent for an order: the destination id, order id, order number
 * and a list of order item ids. The base is built with Event.SentItemsEdited and a true flag.
 * Binary and XML both use the order destination, order id, item list, order number. In binary the
 * list is a whole object; in XML it is a list element.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class EditSentItemsEvent : EventBase, IOrderEvent
    {
        public int DestinationId { get; private set; }
        public long OrderId { get; private set; }
        public IdList OrderItemIds { get; private set; }
        public int OrderNumber { get; private set; }

        public EditSentItemsEvent() 
            : base(Event.SentItemsEdited, true)
        {
            // The parameterless path starts with an empty list rather than null; the full
            // constructor then replaces it with the caller's list.
            OrderItemIds = new IdList();
        }

        public EditSentItemsEvent(long orderId, int orderNumber, int destinationId, IdList orderItemIds)
            : this()
        {
            OrderId = orderId;
            OrderNumber = orderNumber;
            DestinationId = destinationId;
            OrderItemIds = orderItemIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            DestinationId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObject<IdList>();
            OrderNumber = reader.ReadInt32();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            DestinationId = reader.ReadInt32(nameof(DestinationId), DestinationId);
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            // In XML the list is an OrderItemIds element with one OrderItem child per id, matching
            // WriteInt32List below.
            OrderItemIds = reader.ReadInt32List<IdList>(nameof(OrderItemIds), "OrderItem", OrderItemIds);
            OrderNumber = reader.ReadInt32(nameof(OrderNumber), OrderNumber);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(DestinationId);
            writer.WriteInt64(OrderId);
            // In binary the list is a single object, placed between the order id and the order
            // number.
            writer.WriteObject(OrderItemIds);
            writer.WriteInt32(OrderNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(DestinationId), DestinationId);
            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteInt32List(nameof(OrderItemIds), "OrderItem", OrderItemIds);
            writer.WriteInt32(nameof(OrderNumber), OrderNumber);
        }
    }
}
