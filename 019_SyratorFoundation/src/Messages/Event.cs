/*
 * An event message whose body is a source byte, an event ID byte and then the raw event payload.
 * The payload is appended with no length prefix, so it runs to the end of the message. Read
 * consumes only the two header bytes and leaves the payload in the reader. Target is marked
 * SerializeIgnore and is never written or read here.
 */
using Syrator.Foundation.Serialization;
using System;

namespace Syrator.Foundation.Messages
{
    /// <summary> A message representing a service event sent to/from a client/server, etc.</summary>

    internal class Event : Message
    {

        private readonly IEventData     _eventData;

        [SerializeIgnore]
        private readonly EventTarget    _target;

        private byte                    _sourceId;
        private byte                    _eventId;

        internal IEventData EventData {
            get {
                return _eventData;
            }
        }

        internal byte EventId {
            get {
                return _eventId;
            }
        }

        internal byte SourceId {
            get {
                return _sourceId;
            }
        }

        internal EventTarget Target {
            get {
                return _target;
            }
        }

        internal Event()
            : base(MessageType.Event)
        {
        }


        /// <summary>
        /// eventData may be null, in which case Write emits only the two header bytes.
        /// </summary>
        internal Event(EventTarget target, byte sourceId, byte eventId, IEventData eventData)
            : this()
        {
            _target = target;
            _sourceId = sourceId;
            _eventId = eventId;
            _eventData = eventData;
        }


        protected override void Read(IReader reader)
        {
            _sourceId = reader.ReadByte();
            _eventId = reader.ReadByte();
        }


        protected override void Write(IWriter writer)
        {
            writer.WriteByte(_sourceId);
            writer.WriteByte(_eventId);
            if (_eventData != null)
            {
                // With NoLength the receiver cannot find the payload's size from a prefix; it has
                // to take whatever follows the header.
                writer.WriteByteArray(_eventData.Buffer, 0, _eventData.Length, WriteOptions.NoLength);
            }
        }
    }

}
