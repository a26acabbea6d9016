/*
 * Carries the id of the employee who clocked out and the shift, which must not be null.
 */
using System;
using Pos.State.Labor;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class ClockedOutEventArgs : EventArgs
    {
        public int EmployeeId { get; }
        public Shift Shift { get; }

        public ClockedOutEventArgs(int employeeId, Shift shift)
        {
            EmployeeId = employeeId;
            Shift = Guard.ArgumentNotNull(shift, nameof(shift));
        }
    }
}
