/*
 * Asks to replace the modifiers of one order item, with a flag for resetting their ids. After the
 * base request's fields it writes the order id as Int64, the item id as Int32, the modifiers as
 * one object and the flag as a Boolean. Read takes them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Replaces the modifiers of an order item, giving them new ids when ResetIds is set.
    /// </summary>
    [XmlSerializeIgnore]
    public class ModifyOrderItemRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int OrderItemId { get; private set; }

        public OrderItemModifiers Modifiers { get; private set; }

        public bool ResetIds { get; private set; }

        public ModifyOrderItemRequest()
        {
        }

        [JsonConstructor]
        public ModifyOrderItemRequest(long orderId, int orderItemId, OrderItemModifiers modifiers, bool resetIds)
        {
            OrderId = orderId;
            OrderItemId = orderItemId;
            Modifiers = modifiers;
            ResetIds = resetIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // The order id is Int64 but the item id is Int32. Each must use its own width on both
            // sides, or every later field is misread.
            OrderItemId = reader.ReadInt32();
            Modifiers = reader.ReadObjectNull<OrderItemModifiers>();
            ResetIds = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
            writer.WriteObjectNull(Modifiers);
            writer.WriteBoolean(ResetIds);
        }
    }
}
