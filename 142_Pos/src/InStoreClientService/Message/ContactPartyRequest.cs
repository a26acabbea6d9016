/*
 * Request message holding a party id and a text message. Both are serialized after the base
 * fields, as an Int64 followed by a string.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends a message to a waiting party.
    /// </summary>
    [XmlSerializeIgnore]
    public class ContactPartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public string Message { get; private set; }

        public ContactPartyRequest()
        {
        }

        [JsonConstructor]
        public ContactPartyRequest(long partyId, string message)
        {
            PartyId = partyId;
            Message = message;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            // Uses the StringNull reader to pair with WriteStringNull. Both sides must keep the
            // Int64 first, or the text is read from the id's bytes.
            Message = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteStringNull(Message);
        }
    }
}
