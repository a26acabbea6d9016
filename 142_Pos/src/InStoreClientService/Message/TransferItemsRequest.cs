/*
 * Moves a set of items from one order to another. Write emits the base fields, the source order id
 * and the target order id, both as Int64, then the item id list as a nested object, and Read
 * follows that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Transfers items from one order to another.
    /// </summary>
    [XmlSerializeIgnore]
    public class TransferItemsRequest : RequestBase
    {
        public long FromOrderId { get; private set; }

        public long ToOrderId { get; private set; }

        public IdList OrderItemIds { get; private set; }

        public TransferItemsRequest()
        {
        }

        [JsonConstructor]
        public TransferItemsRequest(long fromOrderId, long toOrderId, IdList orderItemIds)
        {
            FromOrderId = fromOrderId;
            ToOrderId = toOrderId;
            OrderItemIds = orderItemIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            FromOrderId = reader.ReadInt64();
            // Both order ids have the same width, so swapping these two lines in only one method
            // would still read but would move the items the other way.
            ToOrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(FromOrderId);
            writer.WriteInt64(ToOrderId);
            writer.WriteObjectNull(OrderItemIds);
        }
    }
}
