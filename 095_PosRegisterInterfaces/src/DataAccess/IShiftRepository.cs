/*
 * Declares storage for labor shifts, each identified by a Guid and read by DateRange.
 */
using System;
using Syrator.Foundation;
using Pos.State;
using Pos.State.Labor;

namespace Pos.Register.Interfaces.DataAccess
{
    public interface IShiftRepository
    {
        void DeleteShift(Guid shiftId);
        void DeleteShiftsOlderThanDate(DateTime date);
        IdList GetEmployeesWithShifts(DateRange dateRange);
        /// <summary>
        /// IncludeDeleted defaults to true, so deleted shifts are requested unless the caller
        /// passes false.
        /// </summary>
        Shifts GetShifts(DateRange dateRange, int? employeeId = null, bool includeDeleted = true, DateTimeOffset? lastModifiedDate = null);
        Shifts GetShiftTimestamps(DateRange dateRange);
        void UpsertShift(Shift shift);
    }
}
