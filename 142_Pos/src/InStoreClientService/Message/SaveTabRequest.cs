/*
 * Carries a tab's party id, name and guest count. Write puts the base fields, then the Int64 party
 * id, the name string and the Int32 guest count, and Read takes them back in that order. The
 * string sits between the two numbers, so it must stay there in both methods.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Saves the name and guest count of a tab.
    /// </summary>
    [XmlSerializeIgnore]
    public class SaveTabRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public string Name { get; private set; }

        public int GuestCount { get; private set; }

        /// <summary>
        /// Default values stay until Read sets them.
        /// </summary>
        public SaveTabRequest()
        {
        }

        [JsonConstructor]
        public SaveTabRequest(long partyId, string name, int guestCount)
        {
            PartyId = partyId;
            Name = name;
            GuestCount = guestCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            Name = reader.ReadStringNull();
            GuestCount = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(GuestCount);
        }
    }
}
