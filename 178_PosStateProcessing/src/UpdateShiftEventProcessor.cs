/*
 * Applies an UpdateShiftEvent to an employee's stored shifts. Validate builds the updated shift
 * and its job from the event and finds the stored shift with the same Id, throwing
 * InvalidShiftException when none exists. Process relies on the fields Validate sets, so Validate
 * must run first. Process adjusts the current job when clock-in state changes, attaches edit
 * audits, stores the shift and sets EventArgs.
 */
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Labor;
using System;

namespace Pos.State.Processing
{
    public class UpdateShiftEventProcessor : EventProcessor, IEventProcessorWithEventArgs<ShiftUpdatedEventArgs>
    {
        #region Fields

        private EmployeeState _employeeState;
        private readonly UpdateShiftEvent _event;
        private Shift _existingShift;
        private readonly ILocationSettings _locationSettings;
        private readonly IShiftEditAuditGenerator _shiftAuditGenerator;
        private readonly IState _state;
        private Shift _updatedShift;
        private Pos.EmployeeJob _employeeJob;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The event's version, which gates the clock-in job handling.
        /// </summary>
        private decimal CurrentStateVersion => _event.Version;

        public ShiftUpdatedEventArgs EventArgs { get; private set; }

        #endregion Properties

        #region Constructors

        public UpdateShiftEventProcessor(UpdateShiftEvent @event, IState state, ILocationSettings locationSettings, IShiftEditAuditGenerator shiftAuditGenerator)
        {
            _event = @event ?? throw new ArgumentNullException(nameof(@event));
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _shiftAuditGenerator = shiftAuditGenerator ?? throw new ArgumentNullException(nameof(shiftAuditGenerator));
        }

        #endregion Constructors

        #region Methods

        protected override void Process()
        {
            // The job switch applies only from version 30 upward. For example, an event at version
            // 29.5 skips it and leaves CurrentJob unchanged.
            if (CurrentStateVersion >= 30.0m)
            {
                if (_updatedShift.IsClockedIn != _existingShift.IsClockedIn)
                {
                    // Clocking in sets the job resolved in Validate, and clocking out clears it.
                    _employeeState.CurrentJob = _updatedShift.IsClockedIn ? _employeeJob : null;
                }
            }

            // Audits are built before the stored shift is replaced, because the generator reads
            // the old shift from state to compare against.
            _updatedShift.Edits.AddRange(_shiftAuditGenerator.GenerateShiftEditAudits(_event));
            // The stored copy is cloned after the audits are attached, so it includes them.
            _employeeState.Shifts[_updatedShift.Id] = _updatedShift.Clone();

            EventArgs = new ShiftUpdatedEventArgs(_updatedShift, _event.EmployeeId, _event.ReasonId);
        }

        protected override void Validate()
        {
            var shiftEmployeeId = _event.EmployeeInformation.Shift.EmployeeId;
            var shiftJobId = _event.EmployeeInformation.Shift.JobId;

            // The provider turns the event's employee information into the shift and job used by
            // Process.
            var provider = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(shiftEmployeeId, _locationSettings, _event, shiftJobId);

            _updatedShift = provider.GetShift();
            _employeeJob = provider.GetEmployeeJob();

            _employeeState = _state.GetEmployeeState(_updatedShift.EmployeeId);
            // Looks the shift up by Id, while the audit generator finds the original by shift
            // Number.
            _existingShift = _employeeState.Shifts.GetById(_updatedShift.Id) ?? throw new InvalidShiftException();
        }

        #endregion Methods
    }
}
