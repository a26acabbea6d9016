/*
 * Carries only a party id, written as one Int64 after the base request fields and read back the
 * same way. The JSON constructor takes that id, and the empty constructor leaves it at zero until
 * Read runs.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends the orders of a party.
    /// </summary>
    [XmlSerializeIgnore]
    public class SendPartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public SendPartyRequest()
        {
        }

        [JsonConstructor]
        public SendPartyRequest(long partyId)
        {
            PartyId = partyId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
        }
    }
}
