/*
 * Records a ShiftDeleted event that names an employee, a shift Guid and a reason ID. The values
 * are set once through the constructor and exposed read-only. The binary and XML Read/Write pairs
 * store them after the base data in the same order: employee, shift, reason.
 */
using System;
using System.Text.Json.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// DeleteShiftEvent
    /// </summary>
    public class DeleteShiftEvent : EventBase
    {
        #region Properties

        private int _reasonId;

        /// <summary>
        /// ReasonId
        /// </summary>
        public int ReasonId => _reasonId;

        private int _shiftEmployeeId;

        /// <summary>
        /// Employee deleting
        /// </summary>
        public int ShiftEmployeeId => _shiftEmployeeId;

        private Guid _shiftId;

        /// <summary>
        /// ShiftId
        /// </summary>
        public Guid ShiftId => _shiftId;

        #endregion

        #region Constructors

        /// <summary>
        /// DeleteShiftEvent
        /// </summary>
        public DeleteShiftEvent() : base(Event.ShiftDeleted, true) { }

        /// <summary>
        /// DeleteShiftEvent
        /// </summary>
        /// <param name="shiftEmployeeId"></param>
        /// <param name="shiftId"></param>
        /// <param name="reasonId"></param>
        public DeleteShiftEvent(int shiftEmployeeId, Guid shiftId, int reasonId) : this()
        {
            // The arguments are stored as given with no checks, so an empty Guid or a zero ID is
            // kept as is.
            _shiftEmployeeId = shiftEmployeeId;
            _shiftId         = shiftId;
            _reasonId        = reasonId;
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

            // The binary order is fixed: a 32-bit employee ID, a Guid, then a 32-bit reason ID.
            // This differs from the field declaration order, and Read and Write must keep to it
            // together.
            _shiftEmployeeId = reader.ReadInt32();
            _shiftId         = reader.ReadGuid();
            _reasonId        = reader.ReadInt32();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_shiftEmployeeId);
            writer.WriteGuid(_shiftId);
            writer.WriteInt32(_reasonId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // XML values are found by element name. Each call passes the current field (0 or an
            // empty Guid on a new event) as the default.
            _shiftEmployeeId = reader.ReadInt32(nameof(ShiftEmployeeId), _shiftEmployeeId);
            _shiftId         = reader.ReadGuid(nameof(ShiftId), _shiftId);
            _reasonId        = reader.ReadInt32(nameof(ReasonId), _reasonId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(ShiftEmployeeId), _shiftEmployeeId);
            writer.WriteGuid(nameof(ShiftId), _shiftId);
            writer.WriteInt32(nameof(ReasonId), _reasonId);
        }

        #endregion
    }
}
