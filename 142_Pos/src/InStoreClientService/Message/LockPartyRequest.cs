/*
 * Asks to lock a party, named by its Int64 id, which is written after the base request's fields
 * and read back in the same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Locks a party for the terminal.
    /// </summary>
    [XmlSerializeIgnore]
    public class LockPartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public LockPartyRequest()
        {
        }

        [JsonConstructor]
        public LockPartyRequest(long partyId)
        {
            PartyId = partyId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Base fields must be read first, matching Write.
            PartyId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
        }
    }
}
