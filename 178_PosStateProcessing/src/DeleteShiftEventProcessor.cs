/*
 * Soft-deletes one employee shift in the in-memory state. Validation goes through a delete-shift
 * validator that the injected factory builds from the shift id and employee id. Processing looks
 * up the employee and the shift, flags the shift deleted, appends audit records from the audit
 * generator, stamps the modification time and publishes ShiftDeletedEventArgs.
 */
using System;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing {
    public class DeleteShiftEventProcessor : EventProcessor, IEventProcessorWithEventArgs<ShiftDeletedEventArgs> {

        private readonly DeleteShiftEvent _event;
        private readonly IState _state;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        /// <summary>
        /// Stays null until Process runs; after that it carries the shift id, employee id and
        /// reason id taken from the event.
        /// </summary>
        public ShiftDeletedEventArgs EventArgs { get; private set; }

        private readonly Pos.Settings.ILocationSettings _locationSettings;
        private readonly IShiftEditAuditGenerator _shiftAuditGenerator;

        public DeleteShiftEventProcessor(DeleteShiftEvent @event, IState state, Pos.Settings.ILocationSettings locationSettings, IOperationValidatorFactory operationValidatorFactory, IShiftEditAuditGenerator shiftAuditGenerator) {
            _event = @event ?? throw new ArgumentNullException(nameof(@event));
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _operationValidatorFactory = operationValidatorFactory ?? throw new ArgumentNullException(nameof(operationValidatorFactory));
            _shiftAuditGenerator = shiftAuditGenerator ?? throw new ArgumentNullException(nameof(shiftAuditGenerator));
        }

        protected override void Process() {
            var shiftEmployee = _state.GetEmployeeState(_event.ShiftEmployeeId);
            var shift = shiftEmployee.Shifts.GetById(_event.ShiftId);
            // The shift is flagged rather than removed, so it stays in the employee's Shifts
            // collection together with its edit history.
            shift.Deleted = true;
            shift.Edits.AddRange(_shiftAuditGenerator.GenerateShiftEditAudits(_event));
            // Uses the event's Created time rather than the clock, so the stored value depends
            // only on the event.
            shift.ModifiedTime = _event.Created;
            EventArgs = new ShiftDeletedEventArgs(_event.ShiftId, _event.ShiftEmployeeId, _event.ReasonId);
        }

        protected override void Validate() {
            var validator = _operationValidatorFactory.CreateDeleteShiftValidator(_event.ShiftId, _event.ShiftEmployeeId);
            validator.Execute();
        }
    }
}
