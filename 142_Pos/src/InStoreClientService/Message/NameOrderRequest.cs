/*
 * Asks to give an order a name. After the base request's fields it sends the Int64 order id, then
 * the name with WriteStringNull.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Gives an order a name.
    /// </summary>
    [XmlSerializeIgnore]
    public class NameOrderRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public string Name { get; private set; }

        public NameOrderRequest()
        {
        }

        [JsonConstructor]
        public NameOrderRequest(long orderId, string name)
        {
            OrderId = orderId;
            Name = name;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read takes the fields back in the order Write puts them. Both values are set only at
            // construction or here.
            OrderId = reader.ReadInt64();
            Name = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteStringNull(Name);
        }
    }
}
