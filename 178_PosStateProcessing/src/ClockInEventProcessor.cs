/*
 * Starts an employee's shift from a clock-in event, adds the shift edit audits generated for the
 * event to that shift, and exposes the employee id and shift as EventArgs. For events below
 * version 43.005, SetEmployeeEventInfo first fills _job and _employeeJob, and the older
 * StartNewShift call reads them. Newer events carry the employee job and self-banking flag
 * directly. From version 38.006, an open shift that already exists is either kept or replaced,
 * depending on timestamps.
 */
using System;
using System.Linq;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Validation;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing
{
    public class ClockInEventProcessor : EventProcessor, IEventProcessorWithEventArgs<ClockedInEventArgs>
    {
        private readonly ClockInEvent _event;
        private readonly IShiftEditAuditGenerator _shiftAuditGenerator;
        private readonly IState _state;
        private Job _job;
        private EmployeeJob _employeeJob;
        private readonly ILocationSettings _locationSettings;

        public ClockedInEventArgs EventArgs { get; private set; }

        public ClockInEventProcessor(ClockInEvent @event, IState state, IShiftEditAuditGenerator shiftAuditGenerator, ILocationSettings locationSettings)
        {
            _event = @event ?? throw new ArgumentNullException("event");
            _state = state ?? throw new ArgumentNullException("state");
            _shiftAuditGenerator = shiftAuditGenerator ?? throw new ArgumentNullException("shiftAuditGenerator");
            _locationSettings = locationSettings ?? throw new ArgumentNullException("locationSettings");
        }

        protected override void Process()
        {
            // This must run before the start-shift block, because its else branch dereferences
            // _job and _employeeJob.
            if (_event.Version < 43.005M)
            {
                SetEmployeeEventInfo(_event);
            }

            var startNewShift = true;
            var empState = _state.GetEmployeeState(_event.RequestedEmployeeId);

            // Since version 38.006 we raise EmployeeClockInEvents after crash recovery, therefor we can 
            // now have multiple ClockInEvents within the same business day... don't know if this is really necessary here, but 
            // this is what we do for now
            if (_event.Version >= 38.006M)
            {
                // For example, if the event was created at 09:00 and the open shift started at
                // 09:30, that shift is removed and a new one starts. If the open shift started at
                // 08:30, it is kept and no new shift starts.
                var existingShift = empState.Shifts.Values.FirstOrDefault(i => i.IsClockedIn);
                if (existingShift != null)
                {
                    if (_event.Created < existingShift.StartTime)
                    {
                        empState.Shifts.Remove(existingShift.Id);
                    }
                    else
                    {
                        startNewShift = false;
                    }
                }
            }

            if (startNewShift)
            {
                if (_event.Version >= 43.005M)
                {
                    empState.CurrentJob = _event.EmployeeJob;
                    empState.Shifts.StartNewShift(_event.BusinessDate, _event.RequestedEmployeeId, _event.Created,
                        _event.EmployeeJob.JobId, _event.ShiftId, _event.ShiftNumber, _event.EmployeeJob.PayRate, _event.SelfBankingJob);
                }
                else
                {
                    empState.CurrentJob = _employeeJob;
                    empState.Shifts.StartNewShift(_event.BusinessDate, _event.RequestedEmployeeId, _event.Created,
                        _employeeJob.JobId, _event.ShiftId, _event.ShiftNumber, _employeeJob.PayRate, _job.SelfBanking);
                }
            }

            // Audits go to the shift with the event's ShiftNumber, which is not necessarily the
            // open shift kept above.
            var shift = empState.Shifts.GetByNumber(_event.ShiftNumber);
            shift.Edits.AddRange(_shiftAuditGenerator.GenerateShiftEditAudits(_event));

            EventArgs = new ClockedInEventArgs(_event.RequestedEmployeeId, shift);
        }

        protected override void Validate()
        {
        }

        [Obsolete]
        private void SetEmployeeEventInfo(ClockInEvent @event)
        {
            // From 41.006 the event carries the job and employee job. Earlier events look them up
            // in location settings by JobId and RequestedEmployeeId.
            if (@event.Version >= 41.006M)
            {
                _job = @event.Job;
                _employeeJob = @event.EmployeeJob;
            }
            else
            {
                _job = _locationSettings.Jobs[@event.JobId];
                // A missing employee, jobs list or matching job leaves _employeeJob null, and
                // Process then dereferences it.
                _employeeJob = _locationSettings.Employees[@event.RequestedEmployeeId]?.Jobs?.FirstOrDefault(i => i.JobId == @event.JobId);
            }
        }
    }
}
