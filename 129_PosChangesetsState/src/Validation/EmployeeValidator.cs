/*
 * Rejects settings changes that conflict with employees who currently have live state. Only
 * employees in the settings after apply that also have an employee state are checked. For each, it
 * reports shifts tied to jobs now marked deleted. If the employee is clocked in, it also reports
 * termination or deletion, a current job that no longer exists or is no longer assigned, any added
 * or removed permission, and a changed security level or pay rate on the current job. Each finding
 * adds a formatted message, and the loop never stops early.
 */
using System.Linq;
using Pos.Settings.Changes;

namespace Pos.Changesets.State.Validation
{
    public class EmployeeValidator : IChangesetApplyStateValidator
    {
        public bool ShouldValidate(Changeset changeset)
        {
            return true;
        }

        /// <summary>
        /// Checks if changeset is allowed to be applied
        /// </summary>
        public ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args)
        {
            ChangesetApplyStateValidatorResult result = new ChangesetApplyStateValidatorResult();

            foreach (Employee e in args.SettingsAfterApply.Employees.Values)
            {
                Pos.State.EmployeeState eState = args.StateAfterApply.GetEmployeeState(e.Id);
                // Employees without state have nothing in progress, so none of the checks apply to
                // them.
                if (eState == null)
                    continue;

                // One message per deleted job that any of this employee's shifts refers to,
                // whether or not the employee is clocked in.
                foreach (Job j in args.SettingsAfterApply.Jobs.Values.Where(j => j.IsDeleted))
                {
                    if (eState.Shifts.Where(shift => shift.Value.JobId == j.Id).Count() > 0)
                    {
                        string message = string.Format(Pos.Changesets.State.Resources.ErrorMessages.InvalidDeleteCurrentJobForActiveShift, j.Name, e.DisplayName);
                        result.ValidationErrors.Add(message);
                    }
                }

                if (eState.IsClockedIn)
                {
                    if (e.Terminated || e.IsDeleted)
                    {
                        string message = string.Format(Pos.Changesets.State.Resources.ErrorMessages.InvalidClockedInEmployee, e.DisplayName);
                        result.ValidationErrors.Add(message);
                    }
                    var currentJob = eState.CurrentJob;
                    // Fails when the state has no current job, when the job id is absent from the
                    // job list after apply (deleted jobs still count as present here), or when the
                    // employee no longer holds that job.
                    if (currentJob == null || !args.SettingsAfterApply.Jobs.Values.Any(x => x.Id == currentJob.JobId) || !e.Jobs.Any(x => x.JobId == currentJob.JobId))
                    {
                        // Couldn't find the current job for this employee
                        string jobName = args.SettingsAfterApply.Jobs.Values.FirstOrDefault(x => x.Id == currentJob?.JobId)?.Name
                            ?? Pos.Changesets.State.Resources.ErrorMessages.Unknown;
                        string message = string.Format(Pos.Changesets.State.Resources.ErrorMessages.InvalidCurrentJobForClockedInEmployee, e.DisplayName, jobName);
                        result.ValidationErrors.Add(message);
                    }

                    Employee eSettingsBeforeApply = args.SettingsBeforeApply.Employees.Values.FirstOrDefault(x => x.Id == e.Id);
                    // An employee absent from the settings before apply has nothing to compare
                    // against, so the permission, security level and pay rate checks are skipped
                    // for them.
                    if (eState.IsClockedIn && currentJob != null && eSettingsBeforeApply != null)
                    {
                        // Both directions are checked: with permissions {1,2} before and {2,3}
                        // after, 1 is reported as removed using the before-apply name and 3 as
                        // added using the after-apply name.
                        foreach (int permissionBeforeApply in eSettingsBeforeApply.PermissionIds)
                        {
                            if (e.PermissionIds.All(x => x != permissionBeforeApply))
                            {
                                string permissionName = args.SettingsBeforeApply.Permissions.Values.FirstOrDefault(x => x.Id == permissionBeforeApply)?.Name ?? Pos.Changesets.State.Resources.ErrorMessages.Unknown;
                                string message = string.Format(Resources.ErrorMessages.CantUpdatePermissionForClockedInEmployee, e.DisplayName, permissionName);
                                result.ValidationErrors.Add(message);
                            }
                        }

                        foreach (int permissionAfterApply in e.PermissionIds)
                        {
                            if (eSettingsBeforeApply.PermissionIds.All(x => x != permissionAfterApply))
                            {
                                string permissionName = args.SettingsAfterApply.Permissions.Values.FirstOrDefault(x => x.Id == permissionAfterApply)?.Name ?? Pos.Changesets.State.Resources.ErrorMessages.Unknown;
                                string message = string.Format(Resources.ErrorMessages.CantUpdatePermissionForClockedInEmployee, e.DisplayName, permissionName);
                                result.ValidationErrors.Add(message);
                            }
                        }

                        EmployeeJob currentJobBeforeApply = eSettingsBeforeApply.Jobs?.FirstOrDefault(x => x.Id == currentJob.Id);
                        EmployeeJob currentJobAfterApply = e.Jobs?.FirstOrDefault(x => x.Id == currentJob.Id);

                        // If the current job entry is missing on either side, neither security
                        // level nor pay rate is compared.
                        if (currentJobBeforeApply != null && currentJobAfterApply != null)
                        {
                            if (currentJobAfterApply.SecurityLevelId != currentJobBeforeApply.SecurityLevelId)
                            {
                                string securityLevelName = args.SettingsAfterApply.SecurityLevels.Values.FirstOrDefault(x => x.Id == currentJobAfterApply.SecurityLevelId)?.Name ?? Pos.Changesets.State.Resources.ErrorMessages.Unknown;
                                string message = string.Format(Resources.ErrorMessages.CantUpdateSecurityLevelForClockedInEmployee, e.DisplayName, securityLevelName);
                                result.ValidationErrors.Add(message);
                            }
                            if (currentJobAfterApply.PayRate != currentJobBeforeApply.PayRate)
                            {
                                string message = string.Format(Resources.ErrorMessages.CantUpdatePayRateForClockedInEmployee, e.DisplayName);
                                result.ValidationErrors.Add(message);
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
