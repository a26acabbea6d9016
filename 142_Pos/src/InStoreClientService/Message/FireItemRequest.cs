/*
 * Request message naming a kitchen order and one of its items. Both ids are serialized after the
 * base fields as two Int32 values.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Fires a held item of a kitchen order.
    /// </summary>
    [XmlSerializeIgnore]
    public class FireItemRequest : RequestBase
    {
        public int KitchenOrderId { get; private set; }

        public int OrderItemId { get; private set; }

        public FireItemRequest()
        {
        }

        [JsonConstructor]
        public FireItemRequest(int kitchenOrderId, int orderItemId)
        {
            KitchenOrderId = kitchenOrderId;
            OrderItemId = orderItemId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both ids are Int32, so reading them in the wrong order would silently swap
            // KitchenOrderId and OrderItemId; keep this matched to Write.
            KitchenOrderId = reader.ReadInt32();
            OrderItemId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenOrderId);
            writer.WriteInt32(OrderItemId);
        }
    }
}
