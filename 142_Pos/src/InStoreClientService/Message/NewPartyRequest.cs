/*
 * Carries a party id, a name and a guest count behind public setters. With no JsonConstructor,
 * callers set them after construction, and Write and Read move them after the base fields in one
 * shared order.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Opens a new party under the id the terminal generated.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewPartyRequest : RequestBase
    {
        public long PartyId { get; set; }

        public string Name { get; set; }

        public int GuestCount { get; set; }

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
