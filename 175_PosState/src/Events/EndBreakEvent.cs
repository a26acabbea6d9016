/*
 * Records a BreakEnded event for a break number and the employee on break. Values are fixed at
 * construction or read back from binary or XML after the base data. Only the XML read fills in a
 * missing employee.
 */
using System.Text.Json.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// EndBreakEvent
    /// </summary>
    public class EndBreakEvent : EventBase
    {
        #region Properties

        private byte _breakNumber;

        /// <summary>
        /// Break number
        /// </summary>
        public byte BreakNumber => _breakNumber;

        private int _targetEmployeeId;

        /// <summary>
        /// Employee on break
        /// </summary>
        public int TargetEmployeeId => _targetEmployeeId;

        #endregion

        #region Constructors

        /// <summary>
        /// EndBreakEvent
        /// </summary>
        public EndBreakEvent() : base(Event.BreakEnded, true) { }

        /// <summary>
        /// EndBreakEvent
        /// </summary>
        /// <param name="targetEmployeeId"></param>
        /// <param name="breakNumber"></param>
        public EndBreakEvent(int targetEmployeeId, byte breakNumber) : this()
        {
            _targetEmployeeId = targetEmployeeId;
            _breakNumber      = breakNumber;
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

            // The binary order is a single byte for the break number, then a 32-bit employee ID.
            // The constructor takes them the other way round, but Read and Write must share the
            // stream order.
            _breakNumber      = reader.ReadByte();
            _targetEmployeeId = reader.ReadInt32();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByte(_breakNumber);
            writer.WriteInt32(_targetEmployeeId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The break number is read as a byte, so the values it can hold run from 0 to 255.
            _breakNumber = reader.ReadByte(nameof(BreakNumber), _breakNumber);
            _targetEmployeeId = reader.ReadInt32(nameof(TargetEmployeeId), _targetEmployeeId);

            // A TargetEmployeeId of 0 after reading, whether the element was absent or written as
            // 0, is replaced by the event's EmployeeId. base.Read has already filled EmployeeId,
            // which is why the base call must come first. The binary Read has no such step, so 0
            // stays 0 there.
            if (_targetEmployeeId == 0)
            {
                _targetEmployeeId = EmployeeId;
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteByte(nameof(BreakNumber), _breakNumber);
            writer.WriteInt32(nameof(TargetEmployeeId), _targetEmployeeId);
        }

        #endregion
    }
}
