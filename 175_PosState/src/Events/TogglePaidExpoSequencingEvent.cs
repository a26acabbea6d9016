/*
 * An event carrying one lane id, written after the base event fields as a single Int32 in binary
 * and as a LaneId element in XML.
 */
namespace Pos.State.Events
{
    using Syrator.Foundation;

    /// <summary>
    /// Marked obsolete, so any use of the type draws a warning. Its serialization is still complete
    /// in both formats.
    /// </summary>
    [System.Obsolete]
    public class TogglePaidExpoSequencingEvent : EventBase
    {
        private int _laneId;

        public TogglePaidExpoSequencingEvent()
            : base(Event.PaidExpoSequencingToggled, true)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, which fixes the event type.
        /// </summary>
        public TogglePaidExpoSequencingEvent(int laneId)
            : this()
        {
            _laneId = laneId;
        }

        public int LaneId
        {
            get { return _laneId; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _laneId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_laneId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _laneId = reader.ReadInt32("LaneId", _laneId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("LaneId", _laneId);
        }
    }
}
