/*
 * Records that a server employee was assigned at a station and carries just those two ids. Unlike
 * the order events in this set, it has no order id and does not implement IOrderEvent. The binary
 * and XML overrides each handle the base fields first, then the two ids.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class AssignServerEvent : EventBase {
        int _serverEmployeeId;
        int _stationId;

        public int ServerEmployeeId {
            get {
                return _serverEmployeeId;
            }
        }

        public int StationId {
            get {
                return _stationId;
            }
        }

        public AssignServerEvent()
            : base(Event.ServerAssigned, true) {
        }

        public AssignServerEvent(int serverEmployeeId, int stationId)
            : this() {
            _serverEmployeeId = serverEmployeeId;
            _stationId = stationId;
        }

        /// <summary>
        /// Both fields are Int32, so if Read and Write disagree on order nothing fails; the server
        /// and station ids are silently exchanged.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _serverEmployeeId = reader.ReadInt32();
            _stationId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_serverEmployeeId);
            writer.WriteInt32(_stationId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _serverEmployeeId = reader.ReadInt32("ServerEmployeeId", _serverEmployeeId);
            _stationId = reader.ReadInt32("StationId", _stationId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("ServerEmployeeId", _serverEmployeeId);
            writer.WriteInt32("StationId", _stationId);
        }
        #endregion
    }
}
