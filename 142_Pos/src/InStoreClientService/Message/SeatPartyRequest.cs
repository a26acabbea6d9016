/*
 * Names the order, the party and the list of tables to seat the party at. Write sends the base
 * fields, the order Guid, the party id as Int64 and then the table list as a nested object, and
 * Read rebuilds them in the same order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Seats a party at tables.
    /// </summary>
    [XmlSerializeIgnore]
    public class SeatPartyRequest : RequestBase
    {
        public Guid OrderGuid { get; private set; }

        public long PartyId { get; private set; }

        public IdList TableIds { get; private set; }

        public SeatPartyRequest()
        {
        }

        [JsonConstructor]
        public SeatPartyRequest(Guid orderGuid, long partyId, IdList tableIds)
        {
            OrderGuid = orderGuid;
            PartyId = partyId;
            TableIds = tableIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderGuid = reader.ReadGuid();
            PartyId = reader.ReadInt64();
            // Must stay paired with WriteObjectNull in Write, since both sides have to agree on
            // how the list is framed.
            TableIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt64(PartyId);
            writer.WriteObjectNull(TableIds);
        }
    }
}
