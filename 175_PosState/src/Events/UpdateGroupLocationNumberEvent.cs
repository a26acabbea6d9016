/*
 * Carries a single int group location number, built on the base with
 * Event.GroupLocationNumberUpdated and a false flag. The number is written as an int32 in binary
 * and as the GroupLocationNumber element in XML.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UpdateGroupLocationNumberEvent : EventBase
    {
        private int _groupLocationNumber;

        public int GroupLocationNumber
        {
            get { return _groupLocationNumber; }
        }

        public UpdateGroupLocationNumberEvent()
            : base(Event.GroupLocationNumberUpdated, false)
        {
        }

        /// <summary>
        /// Sets the number as given; there is no range check, so zero or negative values are kept.
        /// </summary>
        public UpdateGroupLocationNumberEvent(int groupLocationNumber)
            : this()
        {
            _groupLocationNumber = groupLocationNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // This int32 is the only value after the base data, read in the same place Write puts
            // it.
            _groupLocationNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_groupLocationNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _groupLocationNumber = reader.ReadInt32(nameof(GroupLocationNumber), _groupLocationNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(GroupLocationNumber), _groupLocationNumber);
        }
    }
}
