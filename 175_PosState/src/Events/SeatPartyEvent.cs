using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to seat a party
    /// </summary>
    public class SeatPartyEvent : EventBase, IPartyEvent
    {
        /// <summary>
        /// The order is identified by a Guid here, while the party is a long id.
        /// </summary>
        private Guid _orderGuid;
        private long _partyId;

        /// <summary>
        /// This list is not created by the parameterless constructor, so it stays null until set or
        /// read.
        /// </summary>
        private IdList _tableIds;

        /// <summary>
        /// This will return the order guid
        /// </summary>
        public Guid OrderGuid
        {
            get { return _orderGuid; }
        }

        /// <summary>
        /// This will return the party id
        /// </summary>
        public long PartyId
        {
            get { return _partyId; }
        }

        /// <summary>
        /// Get table ids
        /// </summary>
        public IdList TableIds
        {
            get { return _tableIds; }
        }

        /// <summary>
        /// Seat a party
        /// </summary>
        public SeatPartyEvent() : base(Event.PartySeated, true)
        {
        }

        /// <summary>
        /// Seat a party
        /// </summary>
        public SeatPartyEvent(Guid orderGuid, long partyId, IdList tableIds)
            : this()
        {
            _orderGuid = orderGuid;
            _partyId = partyId;
            _tableIds = tableIds;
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
            _orderGuid = reader.ReadGuid();
            _partyId = reader.ReadInt64();
            // Binary stores the table ids as one object, while XML lists them as separate TableId
            // elements inside TableIds.
            _tableIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteGuid(_orderGuid);
            writer.WriteInt64(_partyId);
            writer.WriteObject(_tableIds);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _orderGuid = reader.ReadGuid("OrderGuid", _orderGuid);
            _partyId = reader.ReadInt64("PartyId", _partyId);
            // Renaming either element name breaks reading of XML written with the old names.
            _tableIds = reader.ReadInt32List<IdList>("TableIds", "TableId", _tableIds);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteGuid("OrderGuid", _orderGuid);
            writer.WriteInt64("PartyId", _partyId);
            writer.WriteInt32List("TableIds", "TableId", _tableIds);
        }

        #endregion
    }
}
