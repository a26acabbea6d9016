using System;
using System.Linq;
using Syrator.Foundation;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.Interfaces.LaborService;
using Pos.State;
using Pos.State.Events;
using Pos.State.Labor;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's shifts, which its reports and shift alerts read: the shift history kept in
    /// the register's store (each closed day's shifts, kept there at its end of day) with the open
    /// day's shifts its state holds, the state's copy of a shift replacing the kept one. An
    /// employee's shifts come with their labor allocated over the range read (minutes by pay factor
    /// and by hour, by the location's overtime rules); they are copies, so the state's shifts stay
    /// as they are.
    /// </summary>
    public class ShiftService : IShiftService
    {
        private readonly IShiftRepository _repository;
        private readonly DataSet _state;

        public ShiftService(IShiftRepository repository, DataSet state)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _state = state ?? throw new ArgumentNullException(nameof(state));
        }

        public void AddShift(Shift shift) => _repository.UpsertShift(shift);

        public void DeleteShift(Guid shiftId) => _repository.DeleteShift(shiftId);

        public void DeleteShiftsOlderThanDate(DateTime date) => _repository.DeleteShiftsOlderThanDate(date);

        public IdList GetEmployeesWithShifts(DateRange dateRange)
        {
            var employeeIds = _repository.GetEmployeesWithShifts(dateRange);
            lock (_state.LockObject)
            {
                foreach (var employee in _state.GetEmployeeState())
                {
                    if (!employeeIds.Contains(employee.Key) && employee.Value.Shifts.Values.Any(i => dateRange.Contains(i.BusinessDate)))
                    {
                        employeeIds.Add(employee.Key);
                    }
                }
            }

            return employeeIds;
        }

        public Shifts GetShiftsByBusinessDate(DateTime startDate, DateTime endDate, bool includedDeleted = false, DateTimeOffset? modifiedTime = null) =>
            GetShifts(new DateRange(startDate, endDate), null, includedDeleted, modifiedTime);

        public Shifts GetShiftsForEmployee(int employeeId, DateRange dateRange)
        {
            var shifts = GetShifts(dateRange, employeeId, false, null);
            foreach (var shift in shifts.Values)
            {
                shift.MinutesWorkedByHour.Clear();
            }

            PayrollHelper.AllocateLabor(_state.Options, shifts);
            return shifts;
        }

        public Shifts GetShiftTimestamps(DateRange dateRange) => _repository.GetShiftTimestamps(dateRange);

        public void UpdateShift(Shift shift) => _repository.UpsertShift(shift);

        /// <summary>
        /// Nothing calls these: the register's state applies its events, and the hosting register
        /// keeps the shift history at each end of day (PosHostDataSet.UpdateForEndOfDay).
        /// </summary>
        public void ProcessEvent(EventBase eventBase) => throw new NotSupportedException(nameof(ProcessEvent));

        public void SynchronizeShift() => throw new NotSupportedException(nameof(SynchronizeShift));

        public void SynchronizeShiftAsync() => throw new NotSupportedException(nameof(SynchronizeShiftAsync));

        /// <summary>
        /// The kept shifts of the range, then the state's of the range over them (a shift the state
        /// has deleted is dropped unless deleted ones are asked for).
        /// </summary>
        private Shifts GetShifts(DateRange dateRange, int? employeeId, bool includeDeleted, DateTimeOffset? modifiedTime)
        {
            var shifts = _repository.GetShifts(dateRange, employeeId, includeDeleted, modifiedTime);
            lock (_state.LockObject)
            {
                foreach (var employee in _state.GetEmployeeState().Where(i => employeeId == null || i.Key == employeeId))
                {
                    foreach (var shift in employee.Value.Shifts.Values.Where(i => dateRange.Contains(i.BusinessDate) && (modifiedTime == null || i.ModifiedTime >= modifiedTime)))
                    {
                        if (includeDeleted || !shift.Deleted)
                        {
                            shifts[shift.Id] = shift.Clone();
                        }
                        else
                        {
                            shifts.Remove(shift.Id);
                        }
                    }
                }
            }

            return shifts;
        }
    }
}
