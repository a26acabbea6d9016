using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The id of the order the register opened (or reused) for a new order request.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewOrderReply : ISerialize
    {
        public long OrderId { get; private set; }

        public NewOrderReply()
        {
        }

        [JsonConstructor]
        public NewOrderReply(long orderId)
        {
            OrderId = orderId;
        }

        void ISerialize.Read(IReader reader)
        {
            OrderId = reader.ReadInt64();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(OrderId);
        }
    }
}
