/*
 * Sets an employee's login data. The constructor rejects null or empty data. Validate runs
 * SetLoginValidator and, for PIN logins on state versions above 20, also requires a non-empty
 * salt. Process passes the values to SettingsHelper.SetEmployeeLogin and marks the state as
 * changed only when that call reports a change.
 */
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    internal class SetLoginEventProcessor : EventProcessor
    {
        private readonly byte[] _data;
        private readonly int _employeeId;
        private readonly byte[] _salt;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly int _targetEmployeeId;
        private readonly int _terminalId;
        private readonly LoginType _type;

        internal SetLoginEventProcessor(int terminalId,
           int employeeId,
           int targetEmployeeId,
           LoginType type,
           byte[] data,
           byte[] salt,
           IState state,
           ILocationSettings settings)
        {
            Guard.ArgumentNotNullOrEmpty(data, nameof(data));

            _terminalId = terminalId;
            _employeeId = employeeId;
            _targetEmployeeId = targetEmployeeId;
            _type = type;
            _data = data;
            _salt = salt;
            _settings = settings;
            _state = Guard.ArgumentNotNull(state, nameof(state));
        }

        protected override void Process()
        {
            var changed = SettingsHelper.SetEmployeeLogin(_targetEmployeeId, _type, _data, _salt, _settings);

            // An unchanged login leaves HasChanges as it was, so this step never clears a flag
            // that is already set.
            if (changed)
            {
                _state.HasChanges = true;
            }
        }

        protected override void Validate()
        {
            var setLoginValidator = new SetLoginValidator(
               _terminalId,
               _employeeId,
               _targetEmployeeId,
               _type,
               _data,
               _settings,
               _state,
               true);

            setLoginValidator.Execute();

            // The version test is strict, so a state at exactly 20.0 still accepts a PIN without
            // salt; other login types are not checked for salt here.
            if (_state.CurrentStateVersion > 20.0m && _type == LoginType.Pin && CollectionHelper.IsNullOrEmpty(_salt))
            {
                throw new Validation.StateValidationException(Validation.StateValidationErrorCode.SaltMissing);
            }
        }
    }
}
