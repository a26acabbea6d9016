using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The entry ids the register gave the modifiers of an order modifiers request.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderModifiersReply : ISerialize
    {
        public IdList EntryIds { get; private set; }

        public OrderModifiersReply()
        {
        }

        [JsonConstructor]
        public OrderModifiersReply(IdList entryIds)
        {
            EntryIds = entryIds;
        }

        void ISerialize.Read(IReader reader)
        {
            EntryIds = reader.ReadObjectNull<IdList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(EntryIds);
        }
    }
}
