/*
 * Opens a tab by sending an order Guid, a party id, a name and a guest count after the base
 * request fields. The JsonConstructor sets all four at once, and the parameterless one leaves them
 * at their defaults for Read to fill.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Opens a new tab (a party with one order) under the id the terminal generated.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewTabRequest : RequestBase
    {
        public Guid OrderGuid { get; private set; }

        public long PartyId { get; private set; }

        public string Name { get; private set; }

        public int GuestCount { get; private set; }

        public NewTabRequest()
        {
        }

        [JsonConstructor]
        public NewTabRequest(Guid orderGuid, long partyId, string name, int guestCount)
        {
            OrderGuid = orderGuid;
            PartyId = partyId;
            Name = name;
            GuestCount = guestCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The field order here is Guid, long, string, int, and Write must keep exactly that
            // order. For example, swapping PartyId and GuestCount on one side would read the wrong
            // bytes for both.
            OrderGuid = reader.ReadGuid();
            PartyId = reader.ReadInt64();
            Name = reader.ReadStringNull();
            GuestCount = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt64(PartyId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(GuestCount);
        }
    }
}
