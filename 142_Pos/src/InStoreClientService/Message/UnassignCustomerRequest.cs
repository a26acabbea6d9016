/*
 * Moves a single 64-bit order id through binary and JSON serialization, after whatever fields the
 * base request writes.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Takes the customer off an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class UnassignCustomerRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public UnassignCustomerRequest()
        {
        }

        [JsonConstructor]
        public UnassignCustomerRequest(long orderId)
        {
            OrderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read as a 64-bit value to match WriteInt64. Reading 32 bits would shift every later
            // read from the stream.
            OrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
        }
    }
}
