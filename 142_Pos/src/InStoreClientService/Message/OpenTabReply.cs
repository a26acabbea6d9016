using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The id of the party the register opened for a table.
    /// </summary>
    [XmlSerializeIgnore]
    public class OpenTabReply : ISerialize
    {
        public long PartyId { get; private set; }

        public OpenTabReply()
        {
        }

        [JsonConstructor]
        public OpenTabReply(long partyId)
        {
            PartyId = partyId;
        }

        void ISerialize.Read(IReader reader)
        {
            PartyId = reader.ReadInt64();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(PartyId);
        }
    }
}
