/*
 * Event raised when a table or tab is opened for a party. It carries the table, destination, guest
 * count, order guid, table type and an optional tab name. The full constructor sets the values
 * once and getters expose them read-only. Both the binary and the XML path handle the same seven
 * fields in the same order after the base fields. Read has to consume them in exactly the sequence
 * Write produces.
 */
#region

using System;
using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class OpenTableEvent : EventBase, IPartyEvent
    {
        private int _destinationId;
        private int _guestCount;
        private Guid _orderGuid;
        private long _partyId;
        /// <summary>
        /// May be null. The ReadStringNull/WriteStringNull pair is used for this field so that a
        /// missing tab name can be stored in binary.
        /// </summary>
        [SerializeNull] private string _tabName;
        private int _tableId;
        [XmlSerializeDefault("TableType.Table")] private TableType _tableType;

        public OpenTableEvent()
            : base(Event.TableOpened, true)
        {
        }

        /// <summary>
        /// The argument order differs from the serialized order. Several of the arguments are ints,
        /// so passing tableId and destinationId the wrong way round still compiles.
        /// </summary>
        public OpenTableEvent(long partyId, int tableId, int destinationId, int guestCount,
            Guid orderGuid, TableType tableType, string tabName)
            : this()
        {
            _destinationId = destinationId;
            _partyId = partyId;
            _guestCount = guestCount;
            _orderGuid = orderGuid;
            _tableId = tableId;
            _tableType = tableType;
            _tabName = tabName;
        }

        public int DestinationId
        {
            get { return _destinationId; }
        }

        public int GuestCount
        {
            get { return _guestCount; }
        }

        public Guid OrderGuid
        {
            get { return _orderGuid; }
        }

        public long PartyId
        {
            get { return _partyId; }
        }

        public string TabName
        {
            get { return _tabName; }
        }

        public int TableId
        {
            get { return _tableId; }
        }

        public TableType TableType
        {
            get { return _tableType; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _destinationId = reader.ReadInt32();
            _guestCount = reader.ReadInt32();
            _orderGuid = reader.ReadGuid();
            _partyId = reader.ReadInt64();
            _tabName = reader.ReadStringNull();
            _tableId = reader.ReadInt32();
            // The enum travels as a single byte, so only TableType values from 0 to 255 survive
            // the round trip. The cast back does not check the range, so an unknown byte becomes
            // an undefined enum value.
            _tableType = (TableType)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_destinationId);
            writer.WriteInt32(_guestCount);
            writer.WriteGuid(_orderGuid);
            writer.WriteInt64(_partyId);
            writer.WriteStringNull(_tabName);
            writer.WriteInt32(_tableId);
            writer.WriteByte((byte)_tableType);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _destinationId = reader.ReadInt32("DestinationId", _destinationId);
            _guestCount = reader.ReadInt32("GuestCount", _guestCount);
            _orderGuid = reader.ReadGuid("OrderGuid", _orderGuid);
            _partyId = reader.ReadInt64("PartyId", _partyId);
            _tabName = reader.ReadString("TabName", _tabName);
            _tableId = reader.ReadInt32("TableId", _tableId);
            // XML uses the enum helpers instead of the byte cast used by the binary form.
            _tableType = reader.ReadEnum<TableType>("TableType", _tableType);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("DestinationId", _destinationId);
            writer.WriteInt32("GuestCount", _guestCount);
            writer.WriteGuid("OrderGuid", _orderGuid);
            writer.WriteInt64("PartyId", _partyId);
            writer.WriteString("TabName", _tabName);
            writer.WriteInt32("TableId", _tableId);
            writer.WriteEnum<TableType>("TableType", _tableType);
        }
    }
}
