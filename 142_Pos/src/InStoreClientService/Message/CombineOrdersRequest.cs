/*
 * Request message naming a destination order and a source order. The JSON constructor sets both
 * ids, and the binary form writes the base fields followed by two Int64 values.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Combines a source order into the destination order.
    /// </summary>
    [XmlSerializeIgnore]
    public class CombineOrdersRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public long SourceOrderId { get; private set; }

        public CombineOrdersRequest()
        {
        }

        [JsonConstructor]
        public CombineOrdersRequest(long orderId, long sourceOrderId)
        {
            OrderId = orderId;
            SourceOrderId = sourceOrderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read must take OrderId before SourceOrderId, mirroring Write. Swapping either side
            // would combine the orders the wrong way round.
            OrderId = reader.ReadInt64();
            SourceOrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt64(SourceOrderId);
        }
    }
}
