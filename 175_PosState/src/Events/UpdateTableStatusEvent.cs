/*
 * Records that a set of tables moved to one status, carrying the status and the table ids through
 * binary and XML serialization. Both are read-only after construction or Read.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UpdateTableStatusEvent : EventBase
    {
        private TableStatus _status;
        private IdList _tableIds;

        public TableStatus Status
        {
            get { return _status; }
        }

        public IdList TableIds
        {
            get { return _tableIds; }
        }

        public UpdateTableStatusEvent() : base(Event.TableStatusUpdated, true)
        {
            /* Do Nothing */
        }

        public UpdateTableStatusEvent(IdList tableIds, TableStatus status) : this()
        {
            _tableIds = tableIds;
            _status = status;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Binary stores the status as one byte, so it round-trips only for enum values from 0
            // to 255. The table ids follow as a nested IdList object.
            _status = (TableStatus) reader.ReadByte();
            _tableIds = reader.ReadObject<IdList>();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _status = reader.ReadEnum("Status", _status);
            // XML writes the ids as a flat Int32 list, instead of the nested object that binary
            // uses.
            _tableIds = reader.ReadInt32List("TableIds", "TableId", _tableIds);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)_status);
            writer.WriteObject(_tableIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("Status", _status);
            writer.WriteInt32List("TableIds", "TableId", _tableIds);
        }

        #endregion //Write
    }
}
