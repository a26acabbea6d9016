/*
 * Records a party being accepted at a table as two numbers, a long party id and an int table id.
 * The base is built with Event.PartyAccepted and a true flag. Both ids are written in binary by
 * position and in XML as elements named after their properties.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class AcceptPartyEvent : EventBase, IPartyEvent
    {
        private long _partyId;
        private int _tableId;

        public long PartyId
        {
            get { return _partyId; }
        }

        public int TableId
        {
            get { return _tableId; }
        }

        public AcceptPartyEvent()
            : base(Event.PartyAccepted, true)
        {
        }

        public AcceptPartyEvent(long partyId, int tableId)
            : this()
        {
            _partyId = partyId;
            _tableId = tableId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary reading is positional: the int64 party id must come before the int32 table
            // id, as in Write below.
            _partyId = reader.ReadInt64();
            _tableId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_partyId);
            writer.WriteInt32(_tableId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // XML element names come from nameof, so renaming PartyId or TableId changes the
            // element names and breaks reading of XML written earlier.
            _partyId = reader.ReadInt64(nameof(PartyId), _partyId);
            _tableId = reader.ReadInt32(nameof(TableId), _tableId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(nameof(PartyId), _partyId);
            writer.WriteInt32(nameof(TableId), _tableId);
        }
    }
}
