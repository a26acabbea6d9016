using System;
using Pos.State.EventArguments;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AddOrderEvent. Implements the <see cref="IOrderEvent" /> and
    /// <see cref="IPartyEvent" /> interfaces.
    /// </summary>
    public class AddOrderEvent : EventBase, IOrderEvent, IPartyEvent
    {
        #region Fields
        #endregion
        #region Properties
        /// <summary>Gets the DestinationId property.</summary>
        public Int32 DestinationId { get; private set; }

        /// <summary>Gets the LaneId property.</summary>
        public Int32 LaneId { get; private set; }

        /// <summary>Gets the OrderId property.</summary>
        public Int64 OrderId { get; private set; }

        /// <summary>Gets the OrderGuid property.</summary>
        public Guid OrderGuid { get; private set; }

        /// <summary>Gets the OrderNumber property.</summary>
        public Int32 OrderNumber { get; private set; }

        /// <summary>Gets the PartyId property.</summary>
        public Int64 PartyId { get; private set; }

        /// <summary>Gets the SectionId property.</summary>
        public Int32 SectionId { get; private set; }

        /// <summary>Gets the TillNumber property.</summary>
        public Int32 TillNumber { get; private set; }

        /// <summary>Gets the TrainingOrder property.</summary>
        public Boolean TrainingOrder { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AddOrderEvent class.
        /// </summary>
        public AddOrderEvent() : base(Event.OrderAdded, true)
        {
        }

        /// <summary>Initializes a new instance of the AddOrderEvent class.</summary>
        public AddOrderEvent(Guid orderGuid, Int64 partyId, Int64 orderId, int orderNumber, Int32 destinationId, Int32 laneId, Int32 sectionId, Int32 tillNumber, Boolean trainingOrder) : this()
        {
            DestinationId = destinationId;
            LaneId = laneId;
            OrderGuid = orderGuid;
            OrderId = orderId;
            OrderNumber = orderNumber;
            PartyId = partyId;
            SectionId = sectionId;
            TillNumber = tillNumber;
            TrainingOrder = trainingOrder;
        }
        #endregion

        #region Methods
        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The binary format has no field names, so this order must match Write exactly;
            // reordering or inserting a field shifts every later value and breaks reading records
            // already saved.
            base.Read(reader);
            DestinationId = reader.ReadInt32();
            LaneId = reader.ReadInt32();
            OrderGuid = reader.ReadGuid();
            OrderId = reader.ReadInt64();
            OrderNumber = reader.ReadInt32();
            PartyId = reader.ReadInt64();
            SectionId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            TrainingOrder = reader.ReadBoolean();
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            // Each XML read passes the current value as the fallback, so a missing element leaves
            // the value set by the constructor or by base.Read in place.
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
            LaneId = reader.ReadInt32("LaneId", LaneId);
            OrderGuid = reader.ReadGuid("OrderGuid", OrderGuid);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
            PartyId = reader.ReadInt64("PartyId", PartyId);
            SectionId = reader.ReadInt32("SectionId", SectionId);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
            TrainingOrder = reader.ReadBoolean("TrainingOrder", TrainingOrder);
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            // Fields are written in the same order Read consumes them; change both methods
            // together or older saved records will misread.
            writer.WriteInt32(DestinationId);
            writer.WriteInt32(LaneId);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
            writer.WriteInt64(PartyId);
            writer.WriteInt32(SectionId);
            writer.WriteInt32(TillNumber);
            writer.WriteBoolean(TrainingOrder);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            // XML elements are located by name, so their order here does not matter, but renaming
            // one stops older records from loading that value.
            writer.WriteInt32("DestinationId", DestinationId);
            writer.WriteInt32("LaneId", LaneId);
            writer.WriteGuid("OrderGuid", OrderGuid);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
            writer.WriteInt64("PartyId", PartyId);
            writer.WriteInt32("SectionId", SectionId);
            writer.WriteInt32("TillNumber", TillNumber);
            writer.WriteBoolean("TrainingOrder", TrainingOrder);
        }
        #endregion
    }

    #endregion
}
