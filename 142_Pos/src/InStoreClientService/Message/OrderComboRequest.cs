/*
 * Pairs an order id with its OrderItems and an OrderPromotion. After the base fields, Write emits
 * the long id, then the items and then the promotion through the Null object pair, and Read takes
 * them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Orders the items of a combo with its promotion; the register answers with the promotion's id.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderComboRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public OrderItems Items { get; private set; }

        public OrderPromotion Promotion { get; private set; }

        public OrderComboRequest()
        {
        }

        [JsonConstructor]
        public OrderComboRequest(long orderId, OrderItems items, OrderPromotion promotion)
        {
            OrderId = orderId;
            Items = items;
            Promotion = promotion;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // Items must be read before Promotion, as Write emits them, because each
            // ReadObjectNull call takes the next object in the stream.
            Items = reader.ReadObjectNull<OrderItems>();
            Promotion = reader.ReadObjectNull<OrderPromotion>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(Items);
            writer.WriteObjectNull(Promotion);
        }
    }
}
