/*
 * Records a cash drawer on a till being taken from an employee, built on the base with
 * Event.CashDrawerUnassigned and a true flag. The constructor takes till, employee, then drawer.
 * Serialization stores drawer, employee, till, in the same order for binary and XML.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UnassignCashDrawerEvent : EventBase, ITillEvent
    {
        private int _cashDrawerId;
        private int _originalEmployeeId;
        private int _tillNumber;

        public int CashDrawerId
        {
            get { return _cashDrawerId; }
        }

        public int OriginalEmployeeId
        {
            get { return _originalEmployeeId; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        public UnassignCashDrawerEvent()
            : base(Event.CashDrawerUnassigned, true)
        {
        }

        /// <summary>
        /// The employeeId parameter is stored as OriginalEmployeeId. For example, (2, 15, 4) gives
        /// TillNumber 2, OriginalEmployeeId 15 and CashDrawerId 4.
        /// </summary>
        public UnassignCashDrawerEvent(int tillNumber, int employeeId, int cashDrawerId)
            : this()
        {
            _tillNumber = tillNumber;
            _originalEmployeeId = employeeId;
            _cashDrawerId = cashDrawerId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary order is drawer, employee, till, and it must match Write; the earlier
            // example is written as 4, 15, 2.
            _cashDrawerId = reader.ReadInt32();
            _originalEmployeeId = reader.ReadInt32();
            _tillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_cashDrawerId);
            writer.WriteInt32(_originalEmployeeId);
            writer.WriteInt32(_tillNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The XML elements are named after the properties, so the employee value is read from
            // OriginalEmployeeId.
            _cashDrawerId = reader.ReadInt32(nameof(CashDrawerId), _cashDrawerId);
            _originalEmployeeId = reader.ReadInt32(nameof(OriginalEmployeeId), _originalEmployeeId);
            _tillNumber = reader.ReadInt32(nameof(TillNumber), _tillNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(CashDrawerId), _cashDrawerId);
            writer.WriteInt32(nameof(OriginalEmployeeId), _originalEmployeeId);
            writer.WriteInt32(nameof(TillNumber), _tillNumber);
        }
    }
}
