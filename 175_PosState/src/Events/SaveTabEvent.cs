using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to save a tab
    /// </summary>
    public class SaveTabEvent : EventBase, IPartyEvent
    {
        /// <summary>
        /// Guest count, name, then party id is the binary order.
        /// </summary>
        private int _guestCount;

        /// <summary>
        /// The name may be null; the binary form uses the null-aware string calls to keep that.
        /// </summary>
        [SerializeNull]
        private string _name;

        private long _partyId;

        /// <summary>
        /// This will return how many guests there are
        /// </summary>
        public int GuestCount
        {
            get { return _guestCount; }
        }

        /// <summary>
        /// This will return the name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// This will return the party id
        /// </summary>
        public long PartyId
        {
            get { return _partyId; }
        }

        /// <summary>
        /// Save a tab
        /// </summary>
        public SaveTabEvent() : base(Event.TabSaved, true)
        {
        }

        /// <summary>
        /// Save a tab
        /// </summary>
        public SaveTabEvent(long partyId, string name, int guestCount)
            : this()
        {
            _partyId = partyId;
            _name = name;
            _guestCount = guestCount;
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
            _guestCount = reader.ReadInt32();
            // Read as a nullable string to match the nullable write of the name.
            _name = reader.ReadStringNull();
            _partyId = reader.ReadInt64();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32(_guestCount);
            writer.WriteStringNull(_name);
            writer.WriteInt64(_partyId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _guestCount = reader.ReadInt32("GuestCount", _guestCount);
            // A missing Name element keeps the current value, which is null after the
            // parameterless constructor.
            _name = reader.ReadString("Name", _name);
            _partyId = reader.ReadInt64("PartyId", _partyId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32("GuestCount", _guestCount);
            writer.WriteString("Name", _name);
            writer.WriteInt64("PartyId", _partyId);
        }

        #endregion
    }
}
