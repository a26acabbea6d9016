/*
 * Ends an employee's shift from a clock-out event. Validate builds an employee information
 * provider and a clock-out validator from the event and location settings, then executes the
 * validator. Process ends the shift by number with the declared tips and business date, clears the
 * current job, and adds the generated audits. It then publishes EventArgs, but only for events at
 * version 3.1 or later.
 */
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using System;

namespace Pos.State.Processing
{
    public class ClockOutEventProcessor : EventProcessor, IEventProcessorWithEventArgs<ClockedOutEventArgs>
    {
        private readonly ClockOutEvent _event;
        private readonly ILocationSettings _locationSettings;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        private readonly IShiftEditAuditGenerator _shiftAuditGenerator;
        private readonly IState _state;

        /// <summary>
        /// The version comes from the event, not from the state.
        /// </summary>
        private decimal CurrentStateVersion
        {
            get { return _event.Version; }
        }

        public ClockedOutEventArgs EventArgs { get; private set; }

        public ClockOutEventProcessor(ClockOutEvent @event, IState state, ILocationSettings locationSettings,
            IOperationValidatorFactory operationValidatorFactory, IShiftEditAuditGenerator shiftAuditGenerator)
        {
            _event = @event ?? throw new ArgumentNullException("event");
            _state = state ?? throw new ArgumentNullException("state");
            _locationSettings = locationSettings ?? throw new ArgumentNullException("locationSettings");
            _operationValidatorFactory = operationValidatorFactory ?? throw new ArgumentNullException("operationValidatorFactory");
            _shiftAuditGenerator = shiftAuditGenerator ?? throw new ArgumentNullException("shiftAuditGenerator");
        }

        protected override void Process()
        {
            var empState = _state.GetEmployeeState(_event.ClockOutEmployeeId);
            empState.Shifts.EndShift(_event.ShiftNumber, _event.Created, _event.DeclaredTips, _event.BusinessDate);
            empState.CurrentJob = null;
            
            // The shift is fetched after EndShift, so the audits and event args refer to the ended
            // shift.
            var shift = empState.Shifts.GetByNumber(_event.ShiftNumber);
            shift.Edits.AddRange(_shiftAuditGenerator.GenerateShiftEditAudits(_event));
            
            //Version back to which we raised this event and therefore has terminal Ids.
            if (CurrentStateVersion >= 3.1M)
            {
                // For events below 3.1, EventArgs stays null, and consumers must handle its
                // absence.
                EventArgs = new ClockedOutEventArgs(_event.ClockOutEmployeeId, shift);
            }
        }

        protected override void Validate()
        {
            // The provider receives the event and its JobId. The validator also receives the
            // clock-out terminal, the ClockedInTerminalIds list and the auto-clock-out flag.
            var employeeInformationProvider = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(_event.ClockOutEmployeeId, _locationSettings, _event, _event.JobId);
            var clockOutValidator = _operationValidatorFactory.CreateClockOutValidator(_event.ClockOutEmployeeId, employeeInformationProvider, _event.TerminalId, _event.ClockedInTerminalIds, _event.IsAutoClockOut);
            clockOutValidator.Execute();
        }
    }
}
