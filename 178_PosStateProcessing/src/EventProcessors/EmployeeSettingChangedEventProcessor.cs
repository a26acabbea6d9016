/*
 * Applies one employee-settings change event to the location settings, writing employee, job,
 * permission and security-level records under their Id. Process checks the event's Operation for
 * each of the four names separately, so one event can run several upserts, always in the order
 * employee, job, permission, security level. Each upsert copies the current settings collection
 * into a new one, writes the event's record at its Id, assigns the new collection back to the
 * settings, and sets HasChanges on the state. Validate does nothing, so the only checks are the
 * null and Id guards inside each upsert.
 */
using System;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Events;

namespace Pos.State.Processing.EventProcessors
{
    public class EmployeeSettingChangedEventProcessor : EventProcessor
    {
        private readonly EmployeeSettingChangedEvent _event;
        private readonly ILocationSettings _settings;
        private readonly IState _state;

        public EmployeeSettingChangedEventProcessor(
            EmployeeSettingChangedEvent @event,
            ILocationSettings locationSettings,
            IState state)
        {
            _event = @event ?? throw new ArgumentNullException(nameof(@event));
            _settings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _state = state ?? throw new ArgumentNullException(nameof(state));
        }

        protected override void Process()
        {
            // The four checks are independent ifs rather than else-ifs, so an Operation matching
            // several names updates several collections from the same event.
            if (_event.Operation.Contains("Employee"))
            {
                UpsertEmployee();
            }

            if (_event.Operation.Contains("Job"))
            {
                UpsertJob();
            }

            if (_event.Operation.Contains("Permission"))
            {
                UpsertPermission();
            }

            if (_event.Operation.Contains("SecurityLevel"))
            {
                UpsertSecurityLevel();
            }
        }

        protected override void Validate()
        {
        }

        private void UpsertEmployee()
        {
            // A null event or entity, or a record with Id zero or negative, is skipped.
            if (_event?.Employee == null || _event.Employee.Id <= 0)
            {
                return;
            }

            // A new collection is built and then assigned back, instead of changing
            // _settings.Employees in place, so the settings property setter receives the updated
            // list.
            Employees employeesList = new Employees();
            employeesList.AddRange(_settings.Employees);
            employeesList[_event.Employee.Id] = _event.Employee;
            _settings.Employees = employeesList;
            // HasChanges is set only after a record is actually written. A skipped record leaves
            // it as it was.
            _state.HasChanges = true;
        }

        private void UpsertJob()
        {
            // Same guard as for employees: a missing job, or an Id of zero or less, changes
            // nothing and leaves HasChanges alone.
            if (_event?.Job == null || _event.Job.Id <= 0)
            {
                return;
            }

            Jobs jobList = new Jobs();
            jobList.AddRange(_settings.Jobs);
            jobList[_event.Job.Id] = _event.Job;
            _settings.Jobs = jobList;
            _state.HasChanges = true;
        }

        private void UpsertPermission()
        {
            if (_event?.Permission == null || _event.Permission.Id <= 0)
            {
                return;
            }

            Permissions permissionList = new Permissions();
            permissionList.AddRange(_settings.Permissions);
            permissionList[_event.Permission.Id] = _event.Permission;
            _settings.Permissions = permissionList;
            _state.HasChanges = true;
        }

        private void UpsertSecurityLevel()
        {
            if (_event?.SecurityLevel == null || _event.SecurityLevel.Id <= 0)
            {
                return;
            }

            SecurityLevels securityLevelsList = new SecurityLevels();
            securityLevelsList.AddRange(_settings.SecurityLevels);
            securityLevelsList[_event.SecurityLevel.Id] = _event.SecurityLevel;
            _settings.SecurityLevels = securityLevelsList;
            _state.HasChanges = true;
        }
    }
}
