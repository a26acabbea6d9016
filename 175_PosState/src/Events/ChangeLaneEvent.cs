/*
 * Records a move to another lane on a target terminal, carrying the lane id and the target
 * terminal id through binary and XML serialization after the base fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class ChangeLaneEvent : EventBase {
        int _laneId;
        int _targetTerminalId;

        public int LaneId {
            get {
                return _laneId;
            }
        }

        public int TargetTerminalId {
            get {
                return _targetTerminalId;
            }
        }

        public ChangeLaneEvent()
            : base(Event.LaneChanged, true) {
        }

        /// <summary>
        /// Takes the terminal id first, but both serialized forms put the lane id first.
        /// </summary>
        public ChangeLaneEvent(int targetTerminalId, int laneId)
            : this() {
            _targetTerminalId = targetTerminalId;
            _laneId = laneId;
        }

        /// <summary>
        /// Both values are Int32, so reading them in a different order from Write(IWriter) would
        /// swap the lane and terminal ids without any error.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _laneId = reader.ReadInt32();
            _targetTerminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_laneId);
            writer.WriteInt32(_targetTerminalId);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _laneId = reader.ReadInt32("LaneId", _laneId);
            _targetTerminalId = reader.ReadInt32("TargetTerminalId", _targetTerminalId);
        }

        /// <summary>
        /// Uses the element names that Read(IXmlReader) looks up, so renaming either one must be
        /// done on both sides.
        /// </summary>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("LaneId", _laneId);
            writer.WriteInt32("TargetTerminalId", _targetTerminalId);
        }
        #endregion
    }
}
