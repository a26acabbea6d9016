/*
 * Records a cash drawer on a till being moved from one employee to another, built with
 * Event.CashDrawerReassigned and a true flag. The constructor takes till, original employee, new
 * employee, then drawer. Serialization writes them the other way round: drawer, new employee,
 * original employee, till. All four are ints, so swapping arguments still compiles and is stored
 * without any error.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class ReassignCashDrawerEvent : EventBase, ITillEvent
    {
        private int _cashDrawerId;
        private int _newEmployeeId;
        private int _originalEmployeeId;
        private int _tillNumber;

        public int CashDrawerId
        {
            get { return _cashDrawerId; }
        }

        public int NewEmployeeId
        {
            get { return _newEmployeeId; }
        }

        public int OriginalEmployeeId
        {
            get { return _originalEmployeeId; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        public ReassignCashDrawerEvent()
            : base(Event.CashDrawerReassigned, true)
        {
        }

        /// <summary>
        /// For example, new ReassignCashDrawerEvent(3, 10, 20, 5) gives TillNumber 3,
        /// OriginalEmployeeId 10, NewEmployeeId 20 and CashDrawerId 5.
        /// </summary>
        public ReassignCashDrawerEvent(int tillNumber, int originalEmployeeId, int newEmployeeId, int cashDrawerId)
            : this()
        {
            _tillNumber = tillNumber;
            _newEmployeeId = newEmployeeId;
            _originalEmployeeId = originalEmployeeId;
            _cashDrawerId = cashDrawerId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary order is drawer, new employee, original employee, till, and it must match
            // Write exactly. The earlier example writes 5, 20, 10, 3.
            _cashDrawerId = reader.ReadInt32();
            _newEmployeeId = reader.ReadInt32();
            _originalEmployeeId = reader.ReadInt32();
            _tillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_cashDrawerId);
            writer.WriteInt32(_newEmployeeId);
            writer.WriteInt32(_originalEmployeeId);
            writer.WriteInt32(_tillNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The XML elements are read by name, so their order here matters less than in binary,
            // but they follow the same order.
            _cashDrawerId = reader.ReadInt32(nameof(CashDrawerId), _cashDrawerId);
            _newEmployeeId = reader.ReadInt32(nameof(NewEmployeeId), _newEmployeeId);
            _originalEmployeeId = reader.ReadInt32(nameof(OriginalEmployeeId), _originalEmployeeId);
            _tillNumber = reader.ReadInt32(nameof(TillNumber), _tillNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(CashDrawerId), _cashDrawerId);
            writer.WriteInt32(nameof(NewEmployeeId), _newEmployeeId);
            writer.WriteInt32(nameof(OriginalEmployeeId), _originalEmployeeId);
            writer.WriteInt32(nameof(TillNumber), _tillNumber);
        }
    }
}
