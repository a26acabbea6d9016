/*
 * Dialog model for giving one employee a new card number, typed on a keypad through the digit and
 * clear commands or taken from a magnetic stripe read, and written through the credential service.
 * On OK the number must be non-empty and must not match the encrypted card of any non-deleted
 * employee. Only then is UpdateCard called: success closes the dialog as accepted, and failure
 * shows the service's error in a message box. Validation messages clear themselves after five
 * seconds through a timer, which Dispose releases.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Syrator.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.ViewModels;
using Pos.Utilities;

namespace Pos.Register.Windows.ViewModels {
    public class ChangeEmployeeCardNumberViewModel : DialogViewModel, IDisposable {
        private string _cardNumber;
        private readonly DelegateCommand _clearCommand;
        private readonly IClientInterface _clientInterface;
        private readonly DelegateCommand _digitCommand;
        private readonly Employee _employee;
        private readonly ILogger<ChangeEmployeeCardNumberViewModel> _logger;
        private string _message;
        private readonly ILocationSettings _locationSettings;
        private readonly IWriteEmployeeCredentialService _writeEmployeeCredentialService;
        private readonly System.Threading.Timer _messageResetTimer;

        public string CardNumber {
            get => _cardNumber;
            set => this.SetProperty(ref _cardNumber, value, nameof(CardNumber));
        }

        public ICommand ClearCommand => _clearCommand;

        public ICommand DigitCommand => _digitCommand;

        public string Message {
            get => _message;
            set => this.SetProperty(ref _message, value, nameof(Message));
        }

        public ChangeEmployeeCardNumberViewModel(ChangeEmployeeCardNumberWindow window, IClientInterface clientInterface, Employee employee, IWriteEmployeeCredentialService writeEmployeeCredentialService) {
            this.Window = window;
            _clientInterface = clientInterface.ArgumentNotNull(nameof(clientInterface));
            this._locationSettings = clientInterface.Settings;
            _employee = employee.ArgumentNotNull(nameof(employee));
            _logger = _clientInterface.LoggerFactory.CreateLogger<ChangeEmployeeCardNumberViewModel>();
            _writeEmployeeCredentialService = writeEmployeeCredentialService.ArgumentNotNull("employeeCredentialService");

            _clearCommand = new DelegateCommand(OnExecuteClearCommand);
            _digitCommand = new DelegateCommand(OnExecuteDigitCommand);
            // The timer is created without a due time, so it does not fire until ShowMessage
            // schedules it.
            _messageResetTimer = new System.Threading.Timer(OnMessageResetTimerTick);
        }

        public void Dispose() {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                _messageResetTimer?.Dispose();
            }
        }

        private void OnExecuteClearCommand(object state) {
            CardNumber = null;
        }

        private void OnExecuteDigitCommand(object state) {
            // Digits are appended to the current text with no length limit; after Clear,
            // CardNumber is null, which concatenates as an empty string, so pressing "4" gives
            // "4".
            CardNumber += (string)state;
        }

        protected override void OnExecuteOkCommand(object state) {
            if (!ValidateInput()) {
                return;
            }

            // Clears any earlier validation message and stops its reset timer before the write is
            // attempted.
            ShowMessage(null);

            WriteEmployeeCredentialResult writeCredential = _writeEmployeeCredentialService.UpdateCard(_employee.Id, CardNumber);

            if (writeCredential.Success) {
                // Marks the dialog as accepted before closing, so the caller can tell a completed
                // change from a cancel.
                WasCanceled = false;

                CloseWindow(true);
            } else {
                // On failure the dialog stays open with the entered number, so the user can
                // correct it and press OK again.
                PosClientMessageBox.Show(((System.Windows.Window)Window).Owner as PosBaseWindow, writeCredential.ErrorMessage, Pos.Windows.Enums.MessageBoxButtonType.OK);
            }
        }

        internal void OnMagStripeRead(IMagStripeData magStripeData) {
            // Null means no card number could be taken from the stripe data.
            var rfidCardNumber = RegisterEmployeeHelper.GetEmployeeCardNumber(magStripeData);
            if (rfidCardNumber != null) {
                CardNumber = rfidCardNumber;

                // A successful read submits at once, going through DispatcherService.Invoke and
                // through the same validation as a number typed on the keypad.
                DispatcherService.Invoke(() => OnExecuteOkCommand(null));
            } else {
                ShowMessage(UserMessages.UnableToReadCardNumber);
            }
        }

        private void OnMessageResetTimerTick(object state) {
            Message = null;
        }

        /// <summary>
        /// A non-empty message starts a one-shot timer of five seconds (a period of 0 means no
        /// repeat) whose tick sets Message to null. A null or empty message stops the timer, so a
        /// pending tick is cancelled.
        /// </summary>
        private void ShowMessage(string message) {
            Message = message;
            if (!string.IsNullOrEmpty(message)) {
                _messageResetTimer.Change(5000, 0);
            } else {
                _messageResetTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
        }

        private bool ValidateInput() {
            if (string.IsNullOrEmpty(CardNumber)) {
                ShowMessage(UserMessages.PleaseEnterACardNumber);
                return false;
            }

            // Stored card numbers are kept as encrypted bytes, so the entered number is encrypted
            // the same way and the bytes are compared rather than the text.
            var cardNumberBytes = Encryptor.Encrypt(CardNumber);

            // Deleted employees and employees without a card are skipped. Any remaining match
            // blocks the change, and this includes the edited employee's own current card.
            var existingEmployee = _locationSettings.Employees.Values
                .Where(i => !i.IsDeleted && !i.CardNumber.IsNullOrEmpty())
                .Where(i => i.CardNumber.SequenceEqual(cardNumberBytes))
                .FirstOrDefault();

            if (existingEmployee != null) {
                ShowMessage(UserMessages.CardNumberAlreadyInUse);
                return false;
            }

            return true;
        }
    }
}
