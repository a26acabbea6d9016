/*
 * Holds the numeric party id as a reply, a long moved by explicit ISerialize members, so it is
 * reachable only through the interface; the JsonConstructor covers the JSON form.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The id of the party the register opened.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewPartyReply : ISerialize
    {
        public long PartyId { get; private set; }

        public NewPartyReply()
        {
        }

        [JsonConstructor]
        public NewPartyReply(long partyId)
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
