using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The entry ids the register gave the items of an order items request, in order.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderItemsReply : ISerialize
    {
        public IdList EntryIds { get; private set; }

        public OrderItemsReply()
        {
        }

        [JsonConstructor]
        public OrderItemsReply(IdList entryIds)
        {
            EntryIds = entryIds;
        }

        void ISerialize.Read(IReader reader)
        {
            EntryIds = reader.ReadObject<IdList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(EntryIds);
        }
    }
}
