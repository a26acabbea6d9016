/*
 * Identifies an employee from a card swipe, a fingerprint or a PIN, and records fingerprint
 * consent. Each validation method collects every non-deleted employee whose stored credential
 * matches. GetEmployeeResult then turns that list into one result: a single active match succeeds,
 * while no match, several matches or a terminated match each fail with their own status and no
 * employee. ReverifyEmployee compares a later employee id with an earlier result.
 * UpdateFingerPrintConsentDate saves consent through the client interface before queuing the
 * fingerprint data in an outbox for later delivery.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Ordering.Model
{
    public class EmployeeVerificationModel : ComputedBindableBase, IEmployeeVerification
    {
        private readonly IClientInterface _clientInterface;
        private readonly IOrderingClient _client;
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly IIsfsOutboxRepository _isfsOutboxRepository;
        private readonly ILogger<IEmployeeVerification> _logger;

        /// <summary>
        /// Both are read through the client interface on every access, so they follow whatever
        /// settings and state it currently holds.
        /// </summary>
        private ILocationSettings _locationSettings => _clientInterface.Settings;
        private IState _state => _clientInterface.State;

        public EmployeeVerificationModel(ILogger<IEmployeeVerification> logger, IClientInterface clientInterface, IOrderingClient orderingClient, IIsfsOutboxRepository isfsOutboxRepository, IFeatureFlagValueService featureFlagService)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _client = orderingClient ?? throw new ArgumentNullException(nameof(orderingClient));
            _featureFlagValueService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _isfsOutboxRepository = isfsOutboxRepository ?? throw new ArgumentNullException(nameof(isfsOutboxRepository));
        }

        public EmployeeVerificationResult ValidateEmployeeByCard(IMagStripeData magStripeData)
        {
            var matchingEmployees = new List<Employee>();
            string cardNumber = string.Empty;
            // Track1 takes priority; Track2 is parsed only when Track1 is null or empty.
            if (!string.IsNullOrEmpty(magStripeData.Track1))
            {
                _logger.LogDebug("Track1 data present");

                if (Employee.ParseTrack1Data(magStripeData.Track1, out cardNumber, out _, out _))
                {
                    _logger.LogDebug("Track1 data cardNumer parsed");
                }
            }
            else if (!string.IsNullOrEmpty(magStripeData.Track2))
            {
                _logger.LogDebug("Track2 data present");

                if (Employee.ParseTrack2Data(magStripeData.Track2, out cardNumber, out _))
                {
                    _logger.LogDebug("Track2 data cardNumer parsed");
                }
            }

            // Deleted employees are skipped. Every other employee with a card number has it
            // decrypted and compared with the swiped number, and all matches are kept so
            // duplicates can be reported.
            foreach (var employee in _locationSettings.Employees.Values.Where(i => !i.IsDeleted))
            {
                _logger.LogDebug("MSR looking for matching employee");
                if (!employee.CardNumber.IsNullOrEmpty() && Encryptor.Decrypt(employee.CardNumber) == cardNumber)
                {
                    _logger.LogDebug($"MSR Adding matching employee: {employee.Id}");
                    matchingEmployees.Add(employee);
                }
            }

            // The encrypted swiped number becomes the result's credentials whatever the match
            // count.
            byte[] cardCredentials = Encryptor.Encrypt(cardNumber);
            return this.GetEmployeeResult(LoginType.Card, cardCredentials, matchingEmployees);
        }

        public EmployeeVerificationResult ValidateEmployeeByFingerprint(byte[] fingerprint)
        {
            var matchingEmployees = new List<Employee>();
            // The ordering client does the fingerprint match; a null return leaves the list empty,
            // which ends as Failed.
            var fingerprintEmployee = _client.GetEmployeeByFingerprint(fingerprint);

            if (fingerprintEmployee != null)
            {
                _logger.LogDebug($"Fingerprint Adding matching employee: {fingerprintEmployee.Id}");
                matchingEmployees.Add(fingerprintEmployee);
            }

            return this.GetEmployeeResult(LoginType.Fingerprint, fingerprint, matchingEmployees);
        }

        public EmployeeVerificationResult ValidateEmployeeByPin(string pin)
        {
            var matchingEmployees = new List<Employee>();
            foreach (var employee in _locationSettings.Employees.Values.Where(i => !i.IsDeleted))
            {
                if (!employee.Pin.IsNullOrEmpty())
                {
                    // The entered PIN is hashed with each employee's own salt, so it is hashed
                    // once per employee that has a stored PIN, and the hashes are compared with
                    // EqualsArray.
                    byte[] hashEnteredPin = Encryptor.Hash(pin, employee.PinSalt);
                    if (employee.Pin.EqualsArray(hashEnteredPin))
                    {
                        matchingEmployees.Add(employee);
                    }
                }
            }

            // The encrypted PIN is kept only for a single match; otherwise the credentials are
            // null.
            byte[] pinCredentials = matchingEmployees.Count == 1 ? Encryptor.Encrypt(pin) : null;
            return this.GetEmployeeResult(LoginType.Pin, pinCredentials, matchingEmployees);
        }

        private EmployeeVerificationResult GetEmployeeResult(LoginType loginType, byte[] credentials, List<Employee> matchingEmployees)
        {
            LoginStatus loginStatus = LoginStatus.Success;
            // Worked cases: no matches gives Failed, two matches give DuplicatedCredentials, and
            // one terminated match gives Terminated, each with a null employee; one active match
            // gives Success with that employee.
            var employee = matchingEmployees?.Count == 1 ? matchingEmployees[0] : null;

            // A null list is treated the same as an empty one.
            if (matchingEmployees == null || matchingEmployees.Count == 0)
            {
                loginStatus = LoginStatus.Failed;
                _logger.LogInformation($"No matching employee found. Login Type: {loginType}, Matching employees: {matchingEmployees}.");
            }
            else if (matchingEmployees.Count > 1)
            {
                employee = null;
                loginStatus = LoginStatus.DuplicatedCredentials;
                _logger.LogInformation($"More than 1 matching employee found. Login Type: {loginType}, Matching Employees Count: {matchingEmployees.Count}.");
                // Every duplicate id is logged so the conflicting employees can be identified.
                foreach (var matchingEmployee in matchingEmployees)
                {
                    _logger.LogInformation($"Matching Employee Id: {matchingEmployee.Id}.");
                }
            }
            else if (matchingEmployees[0].Terminated)
            {
                employee = null;
                loginStatus = LoginStatus.Terminated;
                _logger.LogInformation($"Matching employee is terminated. Login Type: {loginType}, " +
                                       $"Matching Employee Id: {matchingEmployees[0].Id}");
            }

            // The current call stack is captured and written to the debug log along with the
            // outcome.
            StackTrace stackTrace = new StackTrace();
            _logger.LogDebug($"GetEmployeeResult: {matchingEmployees != null} - {matchingEmployees?.Count} - {loginStatus} - {loginType} - {stackTrace}");

            // Credentials are returned for every status, including failures.
            return new EmployeeVerificationResult()
            {
                LoginType = loginType,
                LoginStatus = loginStatus,
                Employee = employee,
                Credentials = credentials,
            };
        }
        /// <summary>
        /// The result passed in is changed in place and returned, and its Employee must be set
        /// because its Id is read. Example: an employee with id 12 reverified with id 12 gives
        /// ReverificationSuccess, and with id 13 gives ReverificationFailed.
        /// </summary>
        public EmployeeVerificationResult ReverifyEmployee(EmployeeVerificationResult currentUserResult, int reverificationEmployeeId)
        {
            if (currentUserResult.Employee.Id != reverificationEmployeeId)
            {
                currentUserResult.LoginStatus = LoginStatus.ReverificationFailed;
                return currentUserResult;
            }

            currentUserResult.LoginStatus = LoginStatus.ReverificationSuccess;
            return currentUserResult;
        }

        public void UpdateFingerPrintConsentDate(int employeeId, byte[] fingerprintData, DateTime consentDate)
        {
            // Consent is saved through the client interface first; the outbox step that follows
            // does not undo it if it fails.
            _clientInterface.SaveFingerprintConsent(employeeId, consentDate);
            ChangeConsentDateViaIsfs(employeeId, fingerprintData, consentDate);
        }

        private void ChangeConsentDateViaIsfs(int employeeId, byte[] fingerprintData, DateTime consentDate)
        {
            try
            {
                // Null or empty fingerprint data is sent as null; otherwise it is Base64-encoded
                // for the request.
                var fingerprintDataString = fingerprintData == null || fingerprintData.Length == 0
                    ? null
                    : Convert.ToBase64String(fingerprintData);

                var request = new UpdateEmployeeFingerprintRequest(consentDate, employeeId, fingerprintDataString);
                _logger.LogInformation($"Storing fingerprint data for employee id '{employeeId}' to outbox. Will attempt to send to Isfs later.");
                // The request is stored in the outbox under the EmployeeFingerprint command type
                // rather than sent now.
                _isfsOutboxRepository.InsertOutboxMessage(employeeId, IsfsOutboxCommandType.EmployeeFingerprint, request);
                
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so callers get no error from the outbox
                // step.
                _logger.LogError("Failed to update fingerprint data by ISFS", e);
            }
        }
    }
}
