/*
 * Answers per-employee questions for one location by combining live state (employee states, open
 * orders, the host's shift lookup) with location settings (security levels, jobs). The tip and
 * bartender checks resolve the employee's current job through the private lookup, then fetch the
 * matching settings record, and return false when either is missing. Discount totals are summed
 * across every order held in state.
 */
using System.Linq;

using Pos.Settings;
using Pos.State.Labor;
using Pos.Utilities;

namespace Pos.State
{
    public class EmployeeHelper
    {
        private readonly ILocationSettings _locationSettings;
        private readonly IState _state;

        
        public EmployeeHelper(IState state, ILocationSettings locationSettings)
        {
            _locationSettings = locationSettings;
            // Only the state argument goes through the guard; the location settings are stored as
            // given.
            _state = Guard.ArgumentNotNull(state, nameof(state));
        }

        public Shift GetShiftOverlappingWithEmployeeShifts(Shift shift)
        {
            // The window runs from the day before to the day after the shift's business date, so
            // shifts on neighbouring days are also candidates for overlap.
            var shifts = _state.Host.GetShifts(_locationSettings.LocationId,
                shift.EmployeeId,
                new Syrator.Foundation.DateRange(shift.BusinessDate.AddDays(-1), shift.BusinessDate.AddDays(1)),
                false);

            return shifts.GetOverlappingShift(shift);
        }

        public bool CanEmployeeAdjustTipsFromAnyTill(int employeeId)
        {
            var job = this.GetEmployeeCurrentJob(employeeId);
            if (job == null)
                return false;
            var securityLevel = _locationSettings.SecurityLevels.GetById(job.SecurityLevelId);
            // A job whose security level id has no settings entry yields false.
            return securityLevel?.CanAdjustTipsFromAnyTill ?? false;
        }

        public EmployeeDiscountTotals GetEmployeeDiscountTotals(int employeeId)
        {
            decimal total = 0;
            int count = 0;

            // Deleted discounts are skipped and only those recorded for this employee count. For
            // example, live discounts of 5.00 and 3.00 give Amount 8.00 and Count 2; no matches
            // give 0 and 0.
            var discounts = _state.Orders.Values.SelectMany(i => i.Discounts.Where(j => !j.Deleted && j.ForEmployeeId == employeeId));
            foreach (var discount in discounts)
            {
                total += discount.Amount;
                count++;
            }

            return new EmployeeDiscountTotals(total, count);
        }

        private EmployeeJob GetEmployeeCurrentJob(int employeeId)
        {
            // Null when the employee has no state entry.
            return _state.GetEmployeeState(employeeId)?.CurrentJob;
        }

        public bool IsEmployeeBartender(int employeeId)
        {
            var job = this.GetEmployeeCurrentJob(employeeId);
            if (job == null)
                return false;
            var dbJob = _locationSettings.Jobs.GetById(job.JobId);
            return dbJob != null && dbJob.IsBartender;
        }

        public bool IsEmployeeSelfBanking(int employeeId)
        {
            // False when the employee has no state or no current shift.
            var shift = _state.GetEmployeeState(employeeId)?.Shifts.CurrentShift;
            return shift != null && shift.SelfBanking;
        }

        public class EmployeeDiscountTotals
        {
            public decimal Amount { get; }

            public int Count { get; }

            internal EmployeeDiscountTotals(decimal amount, int count)
            {
                this.Amount = amount;
                this.Count = count;
            }
        }
    }
}
