using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AddPartyToWaitListEvent. Implements the
    /// <see cref="IPartyEvent" /> interface.
    /// </summary>
    public class AddPartyToWaitListEvent : EventBase, IPartyEvent
    {
        #region Fields
        private Guid _entryId;
        private Int16 _minutesEstimated;
        private Int16 _minutesQuoted;
        private Int64 _partyId;
        #endregion
        #region Properties
        /// <summary>Gets the EntryId property.</summary>
        public Guid EntryId
        {
            get
            {
                return _entryId;
            }
        }

        /// <summary>Gets the MinutesEstimated property.</summary>
        public Int16 MinutesEstimated
        {
            get
            {
                return _minutesEstimated;
            }
        }

        /// <summary>Gets the MinutesQuoted property.</summary>
        public Int16 MinutesQuoted
        {
            get
            {
                return _minutesQuoted;
            }
        }

        /// <summary>Gets the PartyId property.</summary>
        public Int64 PartyId
        {
            get
            {
                return _partyId;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AddPartyToWaitListEvent" /> class.
        /// </summary>
        public AddPartyToWaitListEvent() : base(Event.PartyAddedToWaitList, true)
        {
            // Both minute counts start at -1, so a record built with the parameterless
            // constructor, or an XML record missing these elements, carries -1 rather than zero.
            _minutesEstimated = -1;
            _minutesQuoted = -1;
        }

        /// <summary>Initializes a new instance of the AddPartyToWaitListEvent class.</summary>
        /// <param name="entryId">EntryId</param>
        /// <param name="partyId">PartyId</param>
        /// <param name="minutesEstimated">MinutesEstimated</param>
        /// <param name="minutesQuoted">MinutesQuoted</param>
        public AddPartyToWaitListEvent(Guid entryId, Int64 partyId, Int16 minutesEstimated, Int16 minutesQuoted) : this()
        {
            _entryId = entryId;
            _partyId = partyId;
            _minutesEstimated = minutesEstimated;
            _minutesQuoted = minutesQuoted;
        }
        #endregion

        #region Methods
        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The binary order is Guid, Int16, Int16, Int64; Write must produce exactly this
            // sequence or the fields after a change will read as the wrong values.
            base.Read(reader);
            _entryId = reader.ReadGuid();
            _minutesEstimated = reader.ReadInt16();
            _minutesQuoted = reader.ReadInt16();
            _partyId = reader.ReadInt64();
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(_entryId);
            writer.WriteInt16(_minutesEstimated);
            writer.WriteInt16(_minutesQuoted);
            writer.WriteInt64(_partyId);
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _entryId = reader.ReadGuid("EntryId", _entryId);
            // A missing element leaves -1 from the constructor in place rather than zero.
            _minutesEstimated = reader.ReadInt16("MinutesEstimated", _minutesEstimated);
            _minutesQuoted = reader.ReadInt16("MinutesQuoted", _minutesQuoted);
            _partyId = reader.ReadInt64("PartyId", _partyId);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid("EntryId", _entryId);
            writer.WriteInt16("MinutesEstimated", _minutesEstimated);
            writer.WriteInt16("MinutesQuoted", _minutesQuoted);
            writer.WriteInt64("PartyId", _partyId);
        }
        #endregion
    }

    #endregion
}
