using System;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.State;
using Pos.State.Data;
using Pos.Windows;
using Pos.Windows.Exceptions;

namespace Pos.Register.Service
{
    /// <summary>
    /// Set Login's writes of an employee's PIN and card, and the fingerprint consent date: the
    /// POS service first (the client interface's SetLogin and SaveFingerprintConsent), whose
    /// refusal (or its validator's, run at the terminal) is the result's message, then the in-store frontend service through the ISFS
    /// outbox, which sends them later.
    /// </summary>
    public class WriteEmployeeCredentialService : IWriteEmployeeCredentialService
    {
        private readonly IClientInterface _clientInterface;
        private readonly IIsfsOutboxRepository _isfsOutboxRepository;
        private readonly ILogger<WriteEmployeeCredentialService> _logger;

        public WriteEmployeeCredentialService(IClientInterface clientInterface, IIsfsOutboxRepository isfsOutboxRepository, ILogger<WriteEmployeeCredentialService> logger)
        {
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _isfsOutboxRepository = isfsOutboxRepository ?? throw new ArgumentNullException(nameof(isfsOutboxRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// The card number is kept encrypted, as a card login sends it.
        /// </summary>
        public WriteEmployeeCredentialResult UpdateCard(int employeeId, string cardNumber)
        {
            var card = Encryptor.Encrypt(cardNumber);
            return Write(employeeId, LoginType.Card, card, IsfsOutboxCommandType.EmployeeCard,
                new UpdateEmployeeCardRequest(employeeId, Convert.ToBase64String(card)));
        }

        /// <summary>
        /// The PIN goes to the POS service encrypted, and to the frontend service hashed with a
        /// new salt (both Base64).
        /// </summary>
        public WriteEmployeeCredentialResult UpdatePin(int employeeId, string pin)
        {
            var salt = Encryptor.GenerateSalt();
            return Write(employeeId, LoginType.Pin, Encryptor.Encrypt(pin), IsfsOutboxCommandType.EmployeePin,
                new UpdateEmployeePinRequest(employeeId, Convert.ToBase64String(Encryptor.Hash(pin, salt)), Convert.ToBase64String(salt)));
        }

        public void UpdateFingerprintConsentDate(int employeeId, DateTime consentDate)
        {
            _clientInterface.SaveFingerprintConsent(employeeId, consentDate);
            Queue(employeeId, IsfsOutboxCommandType.EmployeeFingerprint, new UpdateEmployeeFingerprintRequest(consentDate, employeeId, null));
        }

        private WriteEmployeeCredentialResult Write<T>(int employeeId, LoginType type, byte[] data, IsfsOutboxCommandType commandType, T request)
        {
            try
            {
                _clientInterface.SetLogin(employeeId, type, data, null);
            }
            catch (Exception e) when (e is ClientException || e is Pos.State.Validation.StateValidationException)
            {
                _logger.LogWarning(e, $"Setting the {type} login of employee {employeeId} failed.");
                return new WriteEmployeeCredentialResult { Success = false, ErrorMessage = e.Message };
            }

            Queue(employeeId, commandType, request);
            return new WriteEmployeeCredentialResult { Success = true };
        }

        /// <summary>
        /// A change the POS service took stays taken when it cannot be queued: that is logged.
        /// </summary>
        private void Queue<T>(int employeeId, IsfsOutboxCommandType commandType, T request)
        {
            try
            {
                _logger.LogInformation($"Storing {commandType} for employee id '{employeeId}' to outbox. Will attempt to send to Isfs later.");
                _isfsOutboxRepository.InsertOutboxMessage(employeeId, commandType, request);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to queue {commandType} for employee id '{employeeId}'.");
            }
        }
    }
}
