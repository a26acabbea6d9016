/*
 * Converts an employee state entry, keyed by employee ID, into the outgoing Employee model
 * together with its shifts, each shift's breaks and its edit audit records. MapEmployee drives the
 * nested private mappers through MappingUtilities.MapCollection, so every nested collection comes
 * out as an array. Default or sentinel values are turned into nulls, such as a MinValue clock-out
 * date, a default pay period or an empty audit value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.Models.Version1;
using Break = Par.DalneTo.Models.Version1.Break;
using Shift = Par.DalneTo.Models.Version1.Shift;
using ShiftEditAudit = Par.DalneTo.Models.Version1.ShiftEditAudit;
using Pos.State;
using Pos.State.Labor;

namespace Pos.Register.DalneTo.Mappers
{
    using Employee = Par.DalneTo.Models.Version1.Employee;
    internal static class EmployeeMapper
    {
        /// <summary>
        /// Break start time is always converted, with an unspecified kind read as UTC, while an end
        /// time equal to its default becomes null.
        /// </summary>
        private static Break MapBreak(Pos.State.Labor.Break stateBreak) =>
            new Break
            {
                EndTime = MappingUtilities.ResolveNullable(stateBreak.EndTime),
                IsPaid = stateBreak.Paid,
                Number = stateBreak.Number,
                StartTime = MappingUtilities.ConvertDateTime(stateBreak.StartTime),
                TypeId = stateBreak.TypeId
            };

        public static Employee MapEmployee(KeyValuePair<int, EmployeeState> stateEmployee) =>
            new Employee
            {
                Id = stateEmployee.Key,
                IsClockedIn = stateEmployee.Value.IsClockedIn,
                IsOnBreak = stateEmployee.Value.IsOnBreak,
                Shifts = MappingUtilities.MapCollection(stateEmployee.Value.Shifts, MapShift),
                TillNumbers = MappingUtilities.MapCollection(stateEmployee.Value.TillNumbers, i => i)
            };

        /// <summary>
        /// Takes a shift entry whose Guid key becomes the shift Id; the other fields come from the
        /// value.
        /// </summary>
        private static Shift MapShift(KeyValuePair<System.Guid, Pos.State.Labor.Shift> state)
        {
            var shift = state.Value;
            return new Shift
            {
                Breaks = MappingUtilities.MapCollection(shift.Breaks, MapBreak),
                BusinessDate = shift.BusinessDate,
                ClockOutBusinessDate = shift.ClockOutBusinessDate == System.DateTime.MinValue
                    ? (System.DateTime?)null
                    : shift.ClockOutBusinessDate,
                DeclaredTips = shift.DeclaredTips,
                Edits = MappingUtilities.MapCollection(shift.Edits, MapShiftEditAudit),
                EndTime = MappingUtilities.ResolveNullable(state.Value.EndTime),
                Id = state.Key,
                IsDeleted = shift.Deleted,
                JobId = shift.JobId,
                ModifiedTime = shift.ModifiedTime,
                Number = shift.Number,
                PayPeriodId = MappingUtilities.ResolveNullable(shift.PayPeriodId),
                PayRate = shift.PayRate,
                StartTime = MappingUtilities.ConvertDateTime(shift.StartTime)
            };
        }

        private static ShiftEditAudit MapShiftEditAudit(Pos.State.Labor.ShiftEditAudit stateAudit) =>
            new ShiftEditAudit
            {
                EditedByEmployeeId = stateAudit.EditedByEmployeeId,
                EditedByUserId = stateAudit.EditedByUserId,
                EditTime = stateAudit.EditTime,
                Field = stateAudit.Field,
                NewValue = MappingUtilities.ResolveNullable(stateAudit.NewValue),
                OriginalValue = MappingUtilities.ResolveNullable(stateAudit.OriginalValue),
                Reason = stateAudit.Reason
            };
    }
}
