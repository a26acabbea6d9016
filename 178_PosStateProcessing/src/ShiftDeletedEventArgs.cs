/*
 * Identifies a deleted shift only by its Guid, together with the employee id and the edit reason
 * id.
 */
using System;

namespace Pos.State.Processing
{
    public class ShiftDeletedEventArgs : EventArgs
    {
        public int EmployeeId { get; }
        public int ShiftEditReasonId { get; }
        public Guid ShiftId { get; }

        public ShiftDeletedEventArgs(Guid shiftId, int employeeId, int shiftEditReasonId)
        {
            ShiftId = shiftId;
            EmployeeId = employeeId;
            ShiftEditReasonId = shiftEditReasonId;
        }
    }
}
