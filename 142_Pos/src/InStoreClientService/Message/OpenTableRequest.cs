/*
 * Opens a table by sending an order Guid, a table number, a party id and a guest count, plus a
 * table type and a tab name. The first four come from the JsonConstructor. TableType and TabName
 * have public setters, so Newtonsoft.Json and callers set them separately. Read and Write move all
 * six after the base fields.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Opens a table for a new party under the id the terminal generated.
    /// </summary>
    [XmlSerializeIgnore]
    public class OpenTableRequest : RequestBase
    {
        public Guid OrderGuid { get; private set; }

        public int TableNumber { get; private set; }

        public long PartyId { get; private set; }

        public int GuestCount { get; private set; }

        public TableType TableType { get; set; }

        public string TabName { get; set; }

        public OpenTableRequest()
        {
        }

        [JsonConstructor]
        public OpenTableRequest(Guid orderGuid, int tableNumber, long partyId, int guestCount)
        {
            OrderGuid = orderGuid;
            TableNumber = tableNumber;
            PartyId = partyId;
            GuestCount = guestCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderGuid = reader.ReadGuid();
            TableNumber = reader.ReadInt32();
            PartyId = reader.ReadInt64();
            GuestCount = reader.ReadInt32();
            // TableType travels as one byte and is cast back, so only enum values 0 to 255 survive
            // the round trip. For example, 2 is written as byte 2 and read back as (TableType)2.
            TableType = (TableType)reader.ReadByte();
            TabName = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt32(TableNumber);
            writer.WriteInt64(PartyId);
            writer.WriteInt32(GuestCount);
            writer.WriteByte((byte)TableType);
            writer.WriteStringNull(TabName);
        }
    }
}
