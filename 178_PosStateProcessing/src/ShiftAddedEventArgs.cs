/*
 * Carries an added shift, which must not be null, with the employee id and the id of the edit
 * reason recorded for the addition.
 */
using System;
using Pos.State.Labor;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class ShiftAddedEventArgs : EventArgs
    {
        public int EmployeeId { get; }
        public Shift Shift { get; }
        public int ShiftEditReasonId { get; }

        public ShiftAddedEventArgs(Shift shift, int employeeId, int shiftEditReasonId)
        {
            Shift = Guard.ArgumentNotNull(shift, nameof(shift));
            EmployeeId = employeeId;
            ShiftEditReasonId = shiftEditReasonId;
        }
    }
}
