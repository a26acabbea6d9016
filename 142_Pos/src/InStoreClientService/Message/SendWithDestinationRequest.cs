/*
 * Pairs an order id with a destination id. Write places the base fields, then the order id as
 * Int64 and the destination as Int32, and Read expects that exact sequence; swapping the two reads
 * would take the wrong byte counts and misread both values.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends an order to a destination.
    /// </summary>
    [XmlSerializeIgnore]
    public class SendWithDestinationRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int DestinationId { get; private set; }

        public SendWithDestinationRequest()
        {
        }

        [JsonConstructor]
        public SendWithDestinationRequest(long orderId, int destinationId)
        {
            OrderId = orderId;
            DestinationId = destinationId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            DestinationId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(DestinationId);
        }
    }
}
