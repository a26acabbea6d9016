/*
 * Holds the name of an event as a plain string and is built with Event.Obsolete and a false flag,
 * unlike most events here, which pass true. The string is saved with the plain string write in
 * binary and as the OriginalEvent element in XML.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class ObsoleteEvent : EventBase
    {
        private string _originalEvent;

        public string OriginalEvent
        {
            get { return _originalEvent; }
        }

        public ObsoleteEvent()
            : base(Event.Obsolete, false)
        {
        }

        public ObsoleteEvent(string originalEvent)
            : this()
        {
            _originalEvent = originalEvent;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The plain, non-null string read is used here, to match WriteString in Write.
            _originalEvent = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteString(_originalEvent);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _originalEvent = reader.ReadString(nameof(OriginalEvent), _originalEvent);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString(nameof(OriginalEvent), _originalEvent);
        }
    }
}
