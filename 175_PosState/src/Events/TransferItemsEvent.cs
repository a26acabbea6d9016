/*
 * Records that a set of order items moved from one order to another, carrying the two order ids
 * and the item ids through binary and XML serialization. Each Read lets the base class handle its
 * part first, then mirrors its Write's field order.
 */
namespace Pos.State.Events
{
    public class TransferItemsEvent : EventBase, IOrderEvent
    {
        public long FromOrderId { get; set; }

        public long ToOrderId { get; set; }

        public IdList OrderItemIds { get; set; }

        /// <summary>
        /// The event is reported against the source order, so consumers that key on OrderId see the
        /// order the items left, not ToOrderId.
        /// </summary>
        public long OrderId
        {
            get { return FromOrderId; }
        }

        public TransferItemsEvent() : base(Event.ItemsTransferred, true)
        {
            /* Do Nothing */
        }

        public TransferItemsEvent(long fromOrderId, long toOrderId, IdList orderItemIds) : this()
        {
            FromOrderId = fromOrderId;
            ToOrderId = toOrderId;
            OrderItemIds = orderItemIds;
        }

        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            FromOrderId = reader.ReadInt64();
            ToOrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObject<IdList>();
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(FromOrderId);
            writer.WriteInt64(ToOrderId);
            writer.WriteObject(OrderItemIds);
        }

        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            FromOrderId = reader.ReadInt64("FromOrderId", FromOrderId);
            ToOrderId = reader.ReadInt64("ToOrderId", ToOrderId);
            // In XML the item ids are a flat list of Int32 values, each under an OrderItemId
            // element inside OrderItemIds. Binary writes the IdList as a single object instead.
            OrderItemIds = reader.ReadInt32List<IdList>("OrderItemIds", "OrderItemId", this.OrderItemIds);
        }

        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64("FromOrderId", FromOrderId);
            writer.WriteInt64("ToOrderId", ToOrderId);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
        }
    }
}
