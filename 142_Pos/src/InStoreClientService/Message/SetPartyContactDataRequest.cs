/*
 * Sets how a party is to be reached and the contact detail to use. Write sends the base fields,
 * the Int64 party id, the contact method as one byte and the detail string, and Read takes them
 * back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets how and where a waiting party is contacted.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetPartyContactDataRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public ContactMethod ContactMethod { get; private set; }

        public string ContactData { get; private set; }

        public SetPartyContactDataRequest()
        {
        }

        [JsonConstructor]
        public SetPartyContactDataRequest(long partyId, ContactMethod contactMethod, string contactData)
        {
            PartyId = partyId;
            ContactMethod = contactMethod;
            ContactData = contactData;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            // The method travels as a single byte, so only enum values from 0 to 255 come back as
            // they were sent.
            ContactMethod = (ContactMethod)reader.ReadByte();
            ContactData = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteByte((byte)ContactMethod);
            writer.WriteStringNull(ContactData);
        }
    }
}
