/*
 * Supplies an employee's job, employee-job link and shift through one lazily built
 * IEmployeeInformation, using three providers that differ in where that data comes from. The
 * factory picks the provider by overload: a job id with an event gives
 * LocationSettingsEmployeeProvider, a state object gives StateEmployeeProvider, and a job id
 * without an event gives RequestEmployeeProvider. The base class caches whatever the subclass
 * builds on first access, and its getters throw a specific exception for any part that is null.
 * The two event-based providers take the event's information as-is when its Version is at least
 * 41.0060 and otherwise rebuild it from location settings.
 */
namespace Pos.State
{
    using System;
    using Pos.State.EventArguments;
    using Pos.State.Events;
    using Pos.State.Exceptions;
    using Pos.State.Labor;
    using Pos.Settings;
    using EmployeeJob = Pos.EmployeeJob;
    using Employee = Pos.Employee;
    using Job = Pos.Job;
    using System.Linq;

    public static class EmployeeInformationProviderFactory
    {
        public static IEmployeeInformationProvider CreateEmployeeInformationProvider(int employeeId, ILocationSettings locationSettings, IEmployeeInformationEvent employeeInformationEvent, int jobId)
        {
            return new LocationSettingsEmployeeProvider(employeeId, locationSettings, employeeInformationEvent, jobId);
        }

        public static IEmployeeInformationProvider CreateEmployeeInformationProvider(
                int employeeId,
                ILocationSettings locationSettings,
                IEmployeeInformationEvent employeeInformationEvent,
                IState state)
        {
            return new StateEmployeeProvider(employeeId, locationSettings, employeeInformationEvent, state);
        }

        public static IEmployeeInformationProvider CreateEmployeeInformationProvider(int employeeId, int jobId, ILocationSettings locationSettings)
        {
            return new RequestEmployeeProvider(employeeId, jobId, locationSettings);
        }
    }

    public abstract class EmployeeInformationProvider : IEmployeeInformationProvider
    {
        protected readonly int _employeeId;
        /// <summary>
        /// Cache shared by the base property and the subclasses' GetEmployeeInformation; once it is
        /// non-null it is returned unchanged for the provider's lifetime.
        /// </summary>
        protected IEmployeeInformation _employeeInformation;

        public IEmployeeInformation EmployeeInformation
        {
            get
            {
                // A null result from the subclass is not cached, so it is rebuilt on every access.
                if (_employeeInformation == null)
                {
                    _employeeInformation = this.GetEmployeeInformation();
                }

                return _employeeInformation;
            }
        }

        protected EmployeeInformationProvider(int employeeId)
        {
            _employeeId = employeeId;
        }

        /// <summary>
        /// Each getter reads the cached information and turns a missing part into its own exception
        /// type. For example, a provider that never sets Shift makes GetShift throw
        /// InvalidShiftException.
        /// </summary>
        public Employee GetEmployee()
        {
            return this.EmployeeInformation.Employee ?? throw new InvalidEmployeeException();
        }

        public EmployeeJob GetEmployeeJob()
        {
            return this.EmployeeInformation.EmployeeJob ?? throw new InvalidEmployeeJobException();
        }

        public Job GetJob()
        {
            return this.EmployeeInformation.Job ?? throw new InvalidJobException();
        }

        public Shift GetShift()
        {
            return this.EmployeeInformation.Shift ?? throw new InvalidShiftException();
        }

        protected abstract IEmployeeInformation GetEmployeeInformation();
    }

    public class LocationSettingsEmployeeProvider : EmployeeInformationProvider
    {
        private readonly IEmployeeInformationEvent _employeeInformationEvent;
        private readonly int _jobId;
        private readonly ILocationSettings _locationSettings;

        public LocationSettingsEmployeeProvider(
            int employeeId,
            ILocationSettings locationSettings,
            IEmployeeInformationEvent employeeInformationEvent,
            int jobId) : base(employeeId)
        {
            // Both the event and the location settings are required here; a null for either throws
            // at construction rather than on the first lookup.
            _employeeInformationEvent = employeeInformationEvent ?? throw new ArgumentNullException(nameof(employeeInformationEvent));
            _jobId = jobId;
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
        }

        protected override IEmployeeInformation GetEmployeeInformation()
        {
            if (_employeeInformation != null)
            {
                return _employeeInformation;
            }

            // This is a decimal comparison: an event at version 41.0060 takes this branch, and one
            // at 41.0059 is rebuilt below.
            if (_employeeInformationEvent.Version >= 41.0060m)
            {
                _employeeInformation = _employeeInformationEvent.EmployeeInformation;
                return _employeeInformation;
            }

            // Rebuild path: the job comes from location settings by id, and the employee-job is
            // the first of the employee's jobs with that job id, or null. The shift is still taken
            // from the event. Employee is left unset, so GetEmployee throws
            // InvalidEmployeeException on this path.
            _employeeInformation = new EmployeeInformation
            {
                Job = _locationSettings.Jobs[_jobId],
                EmployeeJob = _locationSettings.Employees[_employeeId]?.Jobs?.FirstOrDefault(i => i.JobId == _jobId)
            };
            _employeeInformation.Shift = _employeeInformationEvent?.EmployeeInformation.Shift;
            return _employeeInformation;
        }
    }

    public class RequestEmployeeProvider : EmployeeInformationProvider
    {
        private readonly int _jobId;
        private readonly ILocationSettings _locationSettings;
        public RequestEmployeeProvider(int employeeId, int jobId, ILocationSettings locationSettings) : base(employeeId)
        {
            _jobId = jobId;
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
        }

        protected override IEmployeeInformation GetEmployeeInformation()
        {
            if (_employeeInformation != null)
            {
                return _employeeInformation;
            }

            // Always built from location settings with no event involved; Shift stays null, so
            // GetShift throws InvalidShiftException.
            _employeeInformation = GetEmployeeInformation(_employeeId, _jobId);
            return _employeeInformation;
        }

        private EmployeeInformation GetEmployeeInformation(int employeeId, int jobId)
        {
            var employeeInformation = GetEmployeeInformation(employeeId);
            // SingleOrDefault gives null when the employee is unknown or lacks the job, and throws
            // InvalidOperationException if the employee has that job id more than once.
            var employeeJob = employeeInformation.Employee?.Jobs.SingleOrDefault(j => j.JobId == jobId);
            employeeInformation.EmployeeJob = employeeJob;
            var job = _locationSettings.Jobs[jobId];
            employeeInformation.Job = job;
            return employeeInformation;
        }

        private EmployeeInformation GetEmployeeInformation(int employeeId)
        {
            var employeeInformation = new EmployeeInformation();
            var employee = _locationSettings.Employees.GetById(employeeId);
            employeeInformation.Employee = employee;
            return employeeInformation;
        }
    }

    public class StateEmployeeProvider : EmployeeInformationProvider
    {
        private readonly IEmployeeInformationEvent _employeeInformationEvent;
        private readonly ILocationSettings _locationSettings;
        private readonly IState _state;

        /// <summary>
        /// Unlike the other providers, this constructor checks no argument for null; a null event
        /// fails on the first lookup instead.
        /// </summary>
        public StateEmployeeProvider(
                int employeeId,
                ILocationSettings locationSettings,
                IEmployeeInformationEvent employeeInformationEvent,
                IState state) : base(employeeId)
        {
            _employeeInformationEvent = employeeInformationEvent;
            _locationSettings = locationSettings;
            _state = state;
        }

        protected override IEmployeeInformation GetEmployeeInformation()
        {
            if (_employeeInformation != null)
            {
                return _employeeInformation;
            }

            if (_employeeInformationEvent.Version >= 41.0060m)
            {
                _employeeInformation = _employeeInformationEvent.EmployeeInformation;
                return _employeeInformation;
            }
            // The current job comes from state, and the employee-job is matched against its Id
            // with Single, which throws if the employee has no job or several jobs with that id.
            // Employee and Shift are left unset.
            _employeeInformation = new EmployeeInformation
            {
                Job = _state.GetCurrentJob(_employeeId)
            };
            _employeeInformation.EmployeeJob = _locationSettings.Employees[_employeeId].Jobs.Single(i => i.JobId == _employeeInformation.Job.Id);
            return _employeeInformation;
        }
    }
}
