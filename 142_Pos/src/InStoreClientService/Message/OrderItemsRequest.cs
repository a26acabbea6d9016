/*
 * Adds an OrderItemDetails batch to an order, together with a till number and a training flag.
 * These are written after the base request fields and read back in the same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Adds items to an open order; the register answers with the entry ids it gave them.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderItemsRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public OrderItemDetails Items { get; private set; }

        public int TillNumber { get; private set; }

        public bool TrainingOrder { get; private set; }

        public OrderItemsRequest()
        {
        }

        [JsonConstructor]
        public OrderItemsRequest(long orderId, OrderItemDetails items, int tillNumber, bool trainingOrder)
        {
            OrderId = orderId;
            Items = items;
            TillNumber = tillNumber;
            TrainingOrder = trainingOrder;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // Items goes through ReadObject and WriteObject, not the Null pair that the other
            // object fields use, and both sides must stay on the same pair.
            Items = reader.ReadObject<OrderItemDetails>();
            TillNumber = reader.ReadInt32();
            // TrainingOrder is the last field and matches the final WriteBoolean.
            TrainingOrder = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObject(Items);
            writer.WriteInt32(TillNumber);
            writer.WriteBoolean(TrainingOrder);
        }
    }
}
