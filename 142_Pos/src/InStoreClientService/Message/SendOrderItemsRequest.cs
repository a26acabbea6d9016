/*
 * Picks a set of items from one order and the destination to send them to. After the base fields,
 * Write emits the order id as Int64, the destination id as Int32 and the item id list as a nested
 * object. Read must take them back in that order and with those widths.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends items of an order to a destination.
    /// </summary>
    [XmlSerializeIgnore]
    public class SendOrderItemsRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int DestinationId { get; private set; }

        public IdList OrderItemIds { get; private set; }

        public SendOrderItemsRequest()
        {
        }

        [JsonConstructor]
        public SendOrderItemsRequest(long orderId, int destinationId, IdList orderItemIds)
        {
            OrderId = orderId;
            DestinationId = destinationId;
            OrderItemIds = orderItemIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            DestinationId = reader.ReadInt32();
            // Reads the item list last, matching its last place in Write.
            OrderItemIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(DestinationId);
            writer.WriteObjectNull(OrderItemIds);
        }
    }
}
