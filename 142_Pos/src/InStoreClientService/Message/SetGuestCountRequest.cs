/*
 * Sets how many guests a party has. After the base fields, Write adds the party id as Int64 and
 * the count as Int32, and Read takes them in the same order; Read accepts whatever Int32 arrives
 * as the count.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets the guest count of a party.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetGuestCountRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public int GuestCount { get; private set; }

        public SetGuestCountRequest()
        {
        }

        [JsonConstructor]
        public SetGuestCountRequest(long partyId, int guestCount)
        {
            PartyId = partyId;
            GuestCount = guestCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            GuestCount = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteInt32(GuestCount);
        }
    }
}
