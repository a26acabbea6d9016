using System;
using Newtonsoft.Json;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AssignCashDrawerEvent.
    /// </summary>
    public class AssignCashDrawerEvent : EventBase
    {
        #region Properties

        /// <summary>
        /// Gets the CashDrawerId property.
        /// </summary>
        public Int32 CashDrawerId { get; private set; }

        /// <summary>
        /// Gets the NewEmployeeId property.
        /// </summary>
        public Int32 NewEmployeeId { get; private set; }

        /// <summary>
        /// Gets the StartingBank property.
        /// </summary>
        public Decimal StartingBank { get; private set; }

        /// <summary>
        /// Gets the TillNumber property.
        /// </summary>
        public Int32 TillNumber { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the AssignCashDrawerEvent class.</summary>
        public AssignCashDrawerEvent() : base(Event.CashDrawerAssigned, true)
        {
        }

        /// <summary>Initializes a new instance of the AssignCashDrawerEvent class.</summary>
        [JsonConstructor]
        public AssignCashDrawerEvent(Int32 tillNumber, Int32 newEmployeeId, Int32 cashDrawerId, Decimal startingBank) : this()
        {
            // The constructor takes tillNumber first, while both binary methods put CashDrawerId
            // first; the serialized order is set only by Read and Write.
            TillNumber = tillNumber;
            NewEmployeeId = newEmployeeId;
            CashDrawerId = cashDrawerId;
            StartingBank = startingBank;
        }
        #endregion

        #region Methods

        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // Binary order is drawer, employee, starting bank, till, and must stay identical in
            // Write.
            base.Read(reader);
            CashDrawerId = reader.ReadInt32();
            NewEmployeeId = reader.ReadInt32();
            StartingBank = reader.ReadDecimal();
            TillNumber = reader.ReadInt32();
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            CashDrawerId = reader.ReadInt32("CashDrawerId", CashDrawerId);
            NewEmployeeId = reader.ReadInt32("NewEmployeeId", NewEmployeeId);
            // A missing element keeps the current value, which after the parameterless constructor
            // is zero.
            StartingBank = reader.ReadDecimal("StartingBank", StartingBank);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(CashDrawerId);
            writer.WriteInt32(NewEmployeeId);
            writer.WriteDecimal(StartingBank);
            writer.WriteInt32(TillNumber);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("CashDrawerId", CashDrawerId);
            writer.WriteInt32("NewEmployeeId", NewEmployeeId);
            writer.WriteDecimal("StartingBank", StartingBank);
            writer.WriteInt32("TillNumber", TillNumber);
        }
        #endregion
    }

    #endregion
}
