using System;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a party is cleared from wait list.
    /// </summary>
    public class RemovePartyFromWaitListEvent : EventBase
    {
        /// <summary>
        /// The wait-list entry is identified by a Guid, not by an integer ID.
        /// </summary>
        private Guid _entryId;

        /// <summary>
        /// Gets the party wait list entry id.
        /// </summary>
        public Guid EntryId
        {
            get { return _entryId; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePartyFromWaitListEvent"/> class.
        /// </summary>
        public RemovePartyFromWaitListEvent()
            : base(Event.PartyRemovedFromWaitList, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePartyFromWaitListEvent"/> class.
        /// </summary>
        public RemovePartyFromWaitListEvent(Guid entryId)
            : this()
        {
            _entryId = entryId;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The Guid is the only field after the base data, so the binary form is base data
            // followed by the Guid.
            _entryId = reader.ReadGuid();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid(_entryId);
        }
        #endregion

        #region XmlSerialization Code
        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // An absent EntryId element leaves the current value unchanged.
            _entryId = reader.ReadGuid("EntryId", _entryId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid("EntryId", _entryId);
        }
        #endregion
    }
}
