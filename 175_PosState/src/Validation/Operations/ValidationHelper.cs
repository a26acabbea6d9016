/*
 * Holds checks shared by the operation validators: till-number rules for a payment, recognition of
 * web terminal ids, and whether an employee who is not clocked in may still approve through one of
 * their jobs.
 */
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
    #region ValidationHelper

    internal static class ValidationHelper
    {
        #region Internal Functions

        internal static void ValidateTillNumber(int tillNumber, int terminalId, int employeeId, IPayment payment, StateValidator stateValidator, ILocationState state)
        {
            // The version test is strict, so at exactly 14.0 only ValidateTill runs, with its flag
            // false.
            stateValidator.ValidateTill(tillNumber, state.CurrentStateVersion > 14.0m);

            if (state.CurrentStateVersion > 14.0m)
            {
                stateValidator.ValidateTillIsOpen(tillNumber);
                stateValidator.ValidateEmployeeTill(employeeId, terminalId, tillNumber);
                var employeeTillNumbers = state.GetEmployeeTillNumbers(employeeId, terminalId, false);
                // The till passes if it is one of the employee's tills on this terminal or matches
                // the till of the payment's first detail. With employee tills {2, 4}, till 7
                // passes only when that first detail is on till 7. First() is reached only when
                // the first test fails.
                if (!employeeTillNumbers.Contains(tillNumber)
                    && tillNumber != payment.Details.First().TillNumber)
                {
                    throw new StateValidationException();
                }
            }
        }

        internal static bool IsWebTerminal(int terminalId)
        {
            // Only the ids 1000, 1001 and 1002 count as web terminals.
            return (terminalId == 1000) ||
                   (terminalId == 1001) ||
                   (terminalId == 1002);
        }

        internal static bool CanEmployeeApproveWithoutBeingClockedIn(ILocationState state, ILocationSettings settings, int employeeId, out int jobId)
        {
            bool canApproveWithoutBeingClockedIn = false;
            jobId = 0;

            // Only an employee with no state or no current job is considered; anyone else gets
            // false with jobId 0.
            if (state.GetEmployeeState(employeeId)?.CurrentJob == null)
            {
                if (settings.Employees.TryGetValue(employeeId, out Employee employee))
                {
                    foreach (EmployeeJob employeeJob in employee.Jobs)
                    {
                        // Jobs missing from settings are skipped. The first job in the employee's
                        // list that allows approval wins and supplies jobId.
                        if (settings.Jobs.TryGetValue(employeeJob.JobId, out Job job))
                        {
                            if (job.CanApproveWithoutBeingClockedIn)
                            {
                                canApproveWithoutBeingClockedIn = true;
                                jobId = employeeJob.JobId;
                                break;
                            }
                        }
                    }
                }
            }
            return canApproveWithoutBeingClockedIn;
        }

        #endregion
    }

    #endregion
}
