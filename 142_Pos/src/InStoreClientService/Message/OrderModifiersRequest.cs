/*
 * Sends an order id and an OrderModifierDetails batch. After the base fields, Write emits the long
 * id and then the batch through the Null object pair, and Read mirrors that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Adds modifiers to items of an open order; the register answers with the entry ids it gave them.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderModifiersRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public OrderModifierDetails Modifiers { get; private set; }

        public OrderModifiersRequest()
        {
        }

        [JsonConstructor]
        public OrderModifiersRequest(long orderId, OrderModifierDetails modifiers)
        {
            OrderId = orderId;
            Modifiers = modifiers;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // OrderId must come before Modifiers here, as in Write, because reading the object
            // first would take the id's bytes as part of it.
            Modifiers = reader.ReadObjectNull<OrderModifierDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(Modifiers);
        }
    }
}
