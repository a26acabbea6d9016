/*
 * Asks to give a party a name. After the base request's fields it sends the Int64 party id, then
 * the name with WriteStringNull.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Gives a party a name.
    /// </summary>
    [XmlSerializeIgnore]
    public class NamePartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public string Name { get; private set; }

        public NamePartyRequest()
        {
        }

        [JsonConstructor]
        public NamePartyRequest(long partyId, string name)
        {
            PartyId = partyId;
            Name = name;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read takes the fields back in the order Write puts them. Both values are set only at
            // construction or here.
            PartyId = reader.ReadInt64();
            Name = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteStringNull(Name);
        }
    }
}
