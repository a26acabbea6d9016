using System.Text.Json.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// ContactPartyEvent
    /// </summary>
    public class ContactPartyEvent : EventBase, IPartyEvent
    {
        #region Properties

        private string _message;

        /// <summary>
        /// The message that was sent out to the party
        /// </summary>
        public string Message => _message;

        private long _partyId;

        /// <summary>
        /// Party Id
        /// </summary>
        public long PartyId => _partyId;

        #endregion

        #region Constructors

        /// <summary>
        /// ContactPartyEvent
        /// </summary>
        public ContactPartyEvent() : base(Event.PartyContacted, true) { }

        /// <summary>
        /// ContactPartyEvent
        /// </summary>
        /// <param name="partyId"></param>
        /// <param name="message"></param>
        public ContactPartyEvent(long partyId, string message) : this()
        {
            _partyId = partyId;
            _message = message;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The message precedes the party ID in binary, and Write must keep the same order.
            _message = reader.ReadString();
            _partyId = reader.ReadInt64();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The message is written as stored. Whether a null message round-trips depends on
            // WriteString and ReadString.
            writer.WriteString(_message);
            writer.WriteInt64(_partyId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing Message element keeps the existing value, which is null after default
            // construction.
            _message = reader.ReadString(nameof(Message), _message);
            _partyId = reader.ReadInt64(nameof(PartyId), _partyId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString(nameof(Message), _message);
            writer.WriteInt64(nameof(PartyId), _partyId);
        }

        #endregion
    }
}
