/*
 * Checks whether a login credential of a given type can be assigned to a target employee. Execute
 * first confirms the terminal, that the acting employee exists and is clocked in, and that the
 * target employee exists. ValidateData then applies a uniqueness rule that depends on the login
 * type. Card data must not match another live employee's card number. PIN handling depends on the
 * state version and on whether the request came from an event. Fingerprints get no data check.
 */
using System;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.TillManagement;
using Pos.Utilities;


namespace Pos.State.Validation.Operations
{
    public class SetLoginValidator : IOperationValidator
    {
        #region Members

        private readonly byte[] _data;
        private readonly int _employeeId;
        private readonly bool _fromEvent;
        private readonly ILocationSettings _settings;
        private readonly ILocationState _state;
        private readonly StateValidator _stateValidator;
        private readonly int _targetEmployeeId;
        private readonly int _terminalId;
        private readonly LoginType _type;

        #endregion


        #region Construction

        public SetLoginValidator (int terminalId, int employeeId, int targetEmployeeId, LoginType type, byte[] data, ILocationSettings settings, ILocationState state, bool fromEvent = false)
        {
            Guard.ArgumentNotNull (state, nameof(state));

            _terminalId = terminalId;
            _employeeId = employeeId;
            _targetEmployeeId = targetEmployeeId;
            _type = type;
            _data = data;
            _settings = settings;
            _state = state;
            _fromEvent = fromEvent;
            _stateValidator = StateValidatorFactory.Create (settings, state);
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// Compares _data byte by byte with the value getDataFunc pulls from each non-deleted
        /// employee other than the target, so giving an employee their own existing credential
        /// again passes. Employees with no stored value are skipped, and the first match throws
        /// DuplicateLogin.
        /// </summary>
        private void EnsureUnique (Func <Employee, byte[]> getDataFunc)
        {
            // make sure data is unique across all employees

            var employees = _settings.Employees.Values.Where (i => (!i.IsDeleted) && (i.Id != _targetEmployeeId));

            foreach (Employee employee in employees)
            {
                byte[] currentData = getDataFunc (employee);

                if (!CollectionHelper.IsNullOrEmpty (currentData))
                {
                    if (CollectionHelper.EqualsArray (currentData, _data))
                    {
                        throw new StateValidationException(StateValidationErrorCode.DuplicateLogin);
                    }
                }
            }
        }

        #endregion


        #region IOperationValidator Implementation

        public void Execute()
        {
            _stateValidator.ValidateTerminal (_terminalId);
            _stateValidator.ValidateEmployee (_employeeId);
            _stateValidator.ValidateEmployeeClockedIn (_employeeId, true);

            // The target employee only has to exist; unlike the acting employee, it need not be
            // clocked in.
            _stateValidator.ValidateEmployee (_targetEmployeeId);

            ValidateData();
        }

        private void ValidateData ()
        {
            switch (_type)
            {
                case LoginType.Card:
                    EnsureUnique (i => i.CardNumber);
                    break;

                case LoginType.Pin:
                    // Below version 21.0 the raw Pin bytes are compared the same way as card
                    // numbers. From 21.0 on, the check decrypts _data and looks the PIN up with
                    // GetByPin.
                    if (_state.CurrentStateVersion < 21.0m)
                    {
                        EnsureUnique (i => i.Pin);
                    }
                    else
                    {
                        // When the validator is built from an event, the PIN check is skipped
                        // entirely.
                        if (!_fromEvent)
                        {
                            // Decrypt the data before doing the duplicate pin check
                            string decryptedPin = Encryptor.Decrypt(_data);

                            var employee = _settings.Employees.GetByPin(decryptedPin);

                            // Any employee that GetByPin returns counts as a duplicate.
                            if(employee != null)
                            {
                                throw new StateValidationException(StateValidationErrorCode.DuplicateLogin);
                            }
                        }
                    }
                    break;
                case LoginType.Fingerprint:
                    break;

                default:
                    // Login types other than Card, Pin and Fingerprint are rejected with
                    // NotSupportedException.
                    throw new NotSupportedException ();
            }
        }

        #endregion
    }
}
