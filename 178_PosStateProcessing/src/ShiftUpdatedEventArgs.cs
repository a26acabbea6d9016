/*
 * Carries an updated shift, which must not be null, with the employee id and the id of the edit
 * reason recorded for the update.
 */
using System;
using Pos.State.Labor;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class ShiftUpdatedEventArgs : EventArgs
    {
        public int EmployeeId { get; }
        public Shift Shift { get; }
        public int ShiftEditReasonId { get; }

        public ShiftUpdatedEventArgs(Shift shift, int employeeId, int shiftEditReasonId)
        {
            EmployeeId = employeeId;
            Shift = Guard.ArgumentNotNull(shift, nameof(shift));
            ShiftEditReasonId = shiftEditReasonId;
        }
    }
}
