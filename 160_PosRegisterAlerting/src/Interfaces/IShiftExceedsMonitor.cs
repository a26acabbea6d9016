/*
 * Extends the monitor contract with attaching to one or all shifts and reacting to employee
 * clock-in and clock-out.
 */
using Pos.State.Labor;

namespace Pos.Register.Alerting.Interfaces
{
    public interface IShiftExceedsMonitor : IMonitor
    {
        void AttachMonitorToShift(Shift shift);
        void AttachMonitorToShifts();
        void OnEmployeeClockOut(Shift shift);
        void EmployeeClockedIn(Shift shift);
    }
}
