/*
 * Declares a service over labor shifts: add, update and delete shifts, query them by business-date
 * range, employee or timestamps, and pass in EventBase events through ProcessEvent.
 */
using System;
using Syrator.Foundation;
using Pos.Register.Interfaces.Services;
using Pos.State;
using Pos.State.Events;
using Pos.State.Labor;

namespace Pos.Register.Interfaces.LaborService
{
    public interface IShiftService
    {
        void AddShift(Shift shift);
        void DeleteShift(Guid shiftId);
        void DeleteShiftsOlderThanDate(DateTime date);
        IdList GetEmployeesWithShifts(DateRange dateRange);
        /// <summary>
        /// IncludedDeleted defaults to false here, whereas IShiftRepository.GetShifts defaults
        /// includeDeleted to true.
        /// </summary>
        Shifts GetShiftsByBusinessDate(DateTime startDate, DateTime endDate, bool includedDeleted = false, DateTimeOffset? modifiedTime = null);
        Shifts GetShiftsForEmployee(int employeeId, DateRange dateRange);
        Shifts GetShiftTimestamps(DateRange dateRange);
        void ProcessEvent(EventBase eventBase);
        void SynchronizeShift();
        /// <summary>
        /// Returns void, so callers have nothing to await or check for completion.
        /// </summary>
        void SynchronizeShiftAsync();
        void UpdateShift(Shift shift);
    }
}
