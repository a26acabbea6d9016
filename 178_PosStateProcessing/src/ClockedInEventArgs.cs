/*
 * Carries the id of the employee who clocked in and the shift, which must not be null.
 */
using Pos.State.Labor;
using Pos.Utilities;
using System;

namespace Pos.State.Processing
{
    public class ClockedInEventArgs : EventArgs
    {
        public int EmployeeId { get; }
        public Shift Shift { get; }

        public ClockedInEventArgs(int employeeId, Shift shift)
        {
            EmployeeId = employeeId;
            Shift = Guard.ArgumentNotNull(shift, nameof(shift));
        }
    }
}
