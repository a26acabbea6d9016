/*
 * Decides whether a terminal may log an employee in, leaving the outcome in Status, EmployeeId and
 * RequireFingerprintConsent after one call to Execute. Execute runs the checks in a fixed order
 * and stops at the first failure. It finds the employee from the credentials, then rejects a
 * deleted or terminated employee. It then rejects a login type that none of the employee's login
 * options allow, and finally a login held on another terminal. Only when every check passes does
 * it report a LoginEvent to the state, and it skips that when only authenticating.
 */
namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Collections.Generic;
    using Pos.InStoreClientService.Data;
    using Pos.InStoreClientService.Utilities;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Events;

    /// <summary>
    /// Logs an employee in on a terminal with a PIN, card or fingerprint: finds the employee the
    /// credentials belong to, checks the employee may log in that way and is not logged in on
    /// another terminal, and (unless only authenticating) reports the login.
    /// </summary>
    internal class LoginEmployeeTask
    {
        private readonly Guid _locationId;
        private readonly int _terminalId;
        private readonly LoginType _loginType;
        private readonly byte[] _credentials;
        private readonly bool _authenticateOnly;
        /// <summary>
        /// Given an employee id, returns the id of the terminal that employee is logged in on, with
        /// 0 meaning none; it may be null.
        /// </summary>
        private readonly Func<int, int> _getDuplicateTerminalFunc;
        private readonly IState _state;
        private readonly ILocationSettings _settings;

        internal LoginEmployeeTask(Guid locationId, int terminalId, LoginType loginType, byte[] credentials, bool authenticateOnly,
            Func<int, int> getDuplicateTerminalFunc, IState state, ILocationSettings settings)
        {
            _locationId = locationId;
            _terminalId = terminalId;
            _loginType = loginType;
            _credentials = credentials;
            _authenticateOnly = authenticateOnly;
            _getDuplicateTerminalFunc = getDuplicateTerminalFunc;
            _state = state;
            _settings = settings;
        }

        /// <summary>
        /// Stays Failed until Execute reaches a decision, so reading it before Execute runs reports
        /// a failed login.
        /// </summary>
        public LoginStatus Status { get; private set; } = LoginStatus.Failed;

        public bool RequireFingerprintConsent { get; private set; }

        public int? EmployeeId { get; private set; }

        public void Execute()
        {
            Employee employee = FindEmployee();
            if (employee == null)
            {
                Status = LoginStatus.Failed;
                return;
            }

            // Set before the deleted and terminated checks, so the caller learns whose credentials
            // these were even when the login is refused.
            EmployeeId = employee.Id;
            if (employee.IsDeleted)
            {
                Status = LoginStatus.Deleted;
                return;
            }

            if (employee.Terminated)
            {
                Status = LoginStatus.Terminated;
                return;
            }

            // Null entries are skipped. An employee with no jobs and no override has no options,
            // so every login type is refused.
            if (!GetLoginOptions(employee).Any(i => i != null && i.CanLoginViaLoginType(_loginType)))
            {
                // Only Pin, Card and Fingerprint get this far, because FindEmployee throws for any
                // other type. The last branch therefore always means Fingerprint.
                Status = _loginType == LoginType.Pin ? LoginStatus.PINNotAllowed
                    : _loginType == LoginType.Card ? LoginStatus.CardNotAllowed
                    : LoginStatus.FingerprintNotAllowed;
                return;
            }

            // A null function or a result of 0 means no other login. With terminal 7, a result of
            // 7 passes as the same terminal, while a result of 3 gives AlreadyLoggedIn.
            int duplicateTerminalId = _getDuplicateTerminalFunc?.Invoke(employee.Id) ?? 0;
            if (duplicateTerminalId != 0 && duplicateTerminalId != _terminalId)
            {
                Status = LoginStatus.AlreadyLoggedIn;
                return;
            }

            // Set even when only authenticating. It is true for a fingerprint login when the
            // employee has no fingerprint data or no consent date.
            RequireFingerprintConsent = _loginType == LoginType.Fingerprint && employee.FingerprintData?.ConsentDate == null;
            if (!_authenticateOnly)
            {
                _state.ReportEvent(new LoginEvent(employee.Id) { TerminalId = _terminalId, LocationId = _locationId });
            }

            Status = LoginStatus.Success;
        }

        private Employee FindEmployee()
        {
            // Null or empty credentials fail before the type switch, so even an unsupported login
            // type gives Failed rather than an exception.
            if (CollectionHelper.IsNullOrEmpty(_credentials))
            {
                return null;
            }

            switch (_loginType)
            {
                case LoginType.Pin:
                    // PIN credentials arrive encrypted and are decrypted before the lookup.
                    return _settings.Employees.GetByPin(Encryptor.Decrypt(_credentials));

                case LoginType.Card:
                    // Compares the card bytes with those of each employee who is not deleted and
                    // takes the first match.
                    return _settings.Employees.Values.FirstOrDefault(i => !i.IsDeleted && CollectionHelper.EqualsArray(i.CardNumber, _credentials));

                case LoginType.Fingerprint:
                    var found = _state.Host?.GetEmployeeByFingerprint(_locationId, _credentials);
                    // Prefers the location settings' employee with the host's id and falls back to
                    // the host's own object. Without a host, found is null and the login fails.
                    return found == null ? null : _settings.Employees.GetById(found.Id) ?? found;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// An employee-level override replaces the job settings; otherwise each job's settings count.
        /// </summary>
        private IEnumerable<ILoginOptions> GetLoginOptions(Employee employee)
        {
            if (employee.OverrideJobLoginOptions)
            {
                return new ILoginOptions[] { employee };
            }

            // Each job's options are looked up lazily by its JobId when Any enumerates them.
            return employee.Jobs.Select(i => (ILoginOptions)_settings.Jobs.GetById(i.JobId));
        }
    }
}
