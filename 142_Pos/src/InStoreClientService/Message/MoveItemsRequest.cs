/*
 * Asks to move items and gift cards from one order to another. After the base request's fields it
 * writes the source and target order ids, then the item ids and gift card ids as two IdList
 * objects. Read takes them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Moves items and gift cards from one order to another.
    /// </summary>
    [XmlSerializeIgnore]
    public class MoveItemsRequest : RequestBase
    {
        public long FromOrderId { get; private set; }

        public long ToOrderId { get; private set; }

        public IdList OrderItemIds { get; private set; }

        public IdList OrderGiftCardIds { get; private set; }

        public MoveItemsRequest()
        {
        }

        [JsonConstructor]
        public MoveItemsRequest(long fromOrderId, long toOrderId, IdList orderItemIds, IdList orderGiftCardIds)
        {
            FromOrderId = fromOrderId;
            ToOrderId = toOrderId;
            OrderItemIds = orderItemIds;
            OrderGiftCardIds = orderGiftCardIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both order ids are Int64 and both lists are IdList. Swapping a pair on one side only
            // would still read without error, but it would reverse the move or mix up items and
            // gift cards.
            FromOrderId = reader.ReadInt64();
            ToOrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObjectNull<IdList>();
            OrderGiftCardIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(FromOrderId);
            writer.WriteInt64(ToOrderId);
            writer.WriteObjectNull(OrderItemIds);
            writer.WriteObjectNull(OrderGiftCardIds);
        }
    }
}
