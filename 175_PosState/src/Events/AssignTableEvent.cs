/*
 * Records that a table was assigned to a station, carrying the table and station ids through
 * binary and XML serialization after the base event fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class AssignTableEvent : EventBase {
        int _stationId;
        int _tableId;

        public int StationId {
            get {
                return _stationId;
            }
        }

        public int TableId {
            get {
                return _tableId;
            }
        }

        public AssignTableEvent()
            : base(Event.TableAssigned, true) {
        }

        /// <summary>
        /// Takes the table id first, while both serialized forms put the station id first; the
        /// constructor's parameter order has no bearing on the stored layout.
        /// </summary>
        public AssignTableEvent(int tableId, int stationId)
            : this() {
            _stationId = stationId;
            _tableId = tableId;
        }

        /// <summary>
        /// Both values are Int32, so any mismatch with Write(IWriter) swaps the two ids without an
        /// error.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _stationId = reader.ReadInt32();
            _tableId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_stationId);
            writer.WriteInt32(_tableId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _stationId = reader.ReadInt32("StationId", _stationId);
            _tableId = reader.ReadInt32("TableId", _tableId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("StationId", _stationId);
            writer.WriteInt32("TableId", _tableId);
        }
        #endregion
    }
}
