/*
 * Adds a shift for an employee to the location state from an AddShiftEvent. Validate builds an
 * employee information provider from the shift's employee and job ids in the event. It resolves
 * the shift, job and employee job, loads the employee state, and rejects a clocked-in shift when
 * the employee is already clocked in. Process then either starts a new current shift or stores a
 * clone of a closed shift. It reads the stored shift back by number, attaches generated edit
 * audits and exposes ShiftAddedEventArgs. Process reads fields that only Validate fills, so
 * Validate must run first.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing
{
    public class AddShiftEventProcessor : EventProcessor, IEventProcessorWithEventArgs<ShiftAddedEventArgs>
    {
        /// <summary>
        /// _employeeJob, _employeeState, _job and _shift are null until Validate assigns them and
        /// are only read afterwards in Process.
        /// </summary>
        private EmployeeJob _employeeJob;
        private EmployeeState _employeeState;
        private readonly AddShiftEvent _event;
        private Job _job;
        private readonly Settings.ILocationSettings _locationSettings;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        private readonly IShiftEditAuditGenerator _shiftAuditGenerator;
        private readonly IState _state;
        private Shift _shift;

        public ShiftAddedEventArgs EventArgs { get; private set; }
        public AddShiftEventProcessor(AddShiftEvent @event, IState state, Settings.ILocationSettings locationSettings, IShiftEditAuditGenerator shiftAuditGenerator, IOperationValidatorFactory operationValidatorFactory)
        {
            _event = @event ?? throw new ArgumentNullException(nameof(@event));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _operationValidatorFactory = operationValidatorFactory ?? throw new ArgumentNullException(nameof(operationValidatorFactory));
            _shiftAuditGenerator = shiftAuditGenerator ?? throw new ArgumentNullException(nameof(shiftAuditGenerator));
            _state = state ?? throw new ArgumentNullException(nameof(state));
        }

        protected override void Process()
        {
            if (_shift.IsClockedIn)
            {
                // A clocked-in shift becomes the employee's running shift: the employee job
                // becomes current, and the shift starts at the event's Created time with the job's
                // SelfBanking flag.
                _employeeState.CurrentJob = _employeeJob;
                _employeeState.Shifts.StartNewShift(_event.BusinessDate, _shift.EmployeeId, _event.Created,
                    _shift.JobId, _shift.Id, _shift.Number, _shift.PayRate, _job.SelfBanking);
            }
            else
            {
                _employeeState.Shifts.Add(_shift.Clone());
            }

            // Both branches are read back by shift number, so the audits and event args refer to
            // the shift held in the employee state rather than the provider's _shift.
            var addedShift = _employeeState.Shifts.GetByNumber(_shift.Number);
            addedShift.Edits.AddRange(_shiftAuditGenerator.GenerateShiftEditAudits(_event));
            EventArgs = new ShiftAddedEventArgs(addedShift, _event.EmployeeId, _event.ReasonId);
        }

        protected override void Validate()
        {
            var validator = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(_event.EmployeeInformation.Shift.EmployeeId, _locationSettings, _event, _event.EmployeeInformation.Shift.JobId);

            _shift = validator.GetShift();
            _job = validator.GetJob();
            _employeeJob = validator.GetEmployeeJob();
            // The employee state comes from the resolved shift's employee id, while the event args
            // use the event's own EmployeeId.
            _employeeState = _state.GetEmployeeState(_shift.EmployeeId);

            // Allow shifts that are not clocked in to be added while clocked in to another shift.
            if (_shift.IsClockedIn && _employeeState.IsClockedIn)
            {
                throw new AlreadyClockedInException();
            }
        }
    }
}
