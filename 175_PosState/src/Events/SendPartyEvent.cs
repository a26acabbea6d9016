using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to send a party
    /// </summary>
    public class SendPartyEvent : EventBase, IPartyEvent
    {
        /// <summary>
        /// Get party id
        /// </summary>
        public long PartyId { get; set; }

        /// <summary>
        /// Send a party
        /// </summary>
        public SendPartyEvent() : base(Event.PartySent, true)
        {
        }

        /// <summary>
        /// Send a party
        /// </summary>
        public SendPartyEvent(long partyId) : this()
        {
            // The setter is public, so the id may also be assigned after construction.
            PartyId = partyId;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            PartyId = reader.ReadInt64();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64(PartyId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            PartyId = reader.ReadInt64("PartyId", PartyId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64("PartyId", PartyId);
        }

        #endregion
    }
}
