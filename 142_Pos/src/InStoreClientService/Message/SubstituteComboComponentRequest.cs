/*
 * Replaces a combo component on an order, giving the order id, the id of the item being replaced
 * and the detail of the new item. Unlike the other requests it has public setters and no declared
 * constructors, so callers fill it by assignment. Read and Write still put the base fields, an
 * Int64, an Int32 and a nested object, in that order.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Puts a new item in place of a component of a combo on an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class SubstituteComboComponentRequest : RequestBase
    {
        public long OrderId { get; set; }

        public int OriginalOrderItemId { get; set; }

        public OrderItemDetail NewItemDetail { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OriginalOrderItemId = reader.ReadInt32();
            NewItemDetail = reader.ReadObjectNull<OrderItemDetail>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OriginalOrderItemId);
            writer.WriteObjectNull(NewItemDetail);
        }
    }
}
