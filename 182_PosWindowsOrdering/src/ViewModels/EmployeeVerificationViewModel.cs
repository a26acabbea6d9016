/*
 * Drives an employee verification dialog that accepts a PIN from keypad commands, a magnetic
 * stripe swipe or a fingerprint sample. Each path asks the IEmployeeVerification model to validate
 * and stores the returned EmployeeVerificationResult and login status. When a reverification
 * employee id was supplied, it then asks the model to reverify that result before closing through
 * the base OK command. Fingerprint reads are subscribed in the constructor, card reads only after
 * SetMSRTargetElement, and UnsubscribeDeviceManager releases both.
 */
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Service;
using Pos.Windows.ViewModels;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.Ordering.Model;
using System;
using System.Windows;

namespace Pos.Windows.Ordering.ViewModels
{
    public class EmployeeVerificationViewModel : DialogViewModel, IEmployeeVerificationViewModel
    {
        private readonly IDeviceManagerService _deviceManagerService;
        /// <summary>
        /// With EnableVariablePin false, reaching this many digits submits the PIN automatically;
        /// with it true, PinMaxLength plays that role.
        /// </summary>
        public const int PinLength = 4;
        public const int PinMaxLength = 12;
        public const int PinMinLength = 3;
        private readonly ILogger<IEmployeeVerificationViewModel> _logger;
        private IPosConsentBoxService _posConsentBoxService;
        private string _currentPin = string.Empty;
        private bool _enableVariablePin;
        private Pos.InStoreClientService.Data.LoginStatus _loginStatus;
        private string _header;
        private string _instructions;
        /// <summary>
        /// Set once the card reader is subscribed, so SetMSRTargetElement subscribes at most once.
        /// </summary>
        private bool _isMSRTargetSet;
        private readonly DelegateCommand _digitCommand;
        private readonly DelegateCommand _backspaceCommand;
        private readonly DelegateCommand _clearCommand;
        private readonly IEmployeeVerification _employeeVerificationModel;
        private string _errorMessage;
        /// <summary>
        /// Set by the card and fingerprint callbacks and cleared by their validation paths; while
        /// it is true, further device reads are ignored and the digit command is disabled.
        /// </summary>
        private bool _processingLogin = false;
        private int _lockoutThreshold;
        /// <summary>
        /// Zero, the int default, means no reverification; any other value is passed to the model's
        /// ReverifyEmployee.
        /// </summary>
        private int _reverificationEmployeeId;

        public bool EnableVariablePin
        {
            get { return _enableVariablePin; }
            set { _enableVariablePin = value; }
        }

        public int LockoutThreshold
        {
            get { return _lockoutThreshold; }
            set { _lockoutThreshold = value; }
        }

        /// <summary>
        /// Replaced by each validation and reverification call, and set to null on cancel or
        /// refused fingerprint consent.
        /// </summary>
        public EmployeeVerificationResult EmployeeVerificationResult { get; private set; }

        public System.Windows.Input.ICommand DigitCommand { get { return _digitCommand; } }
        public System.Windows.Input.ICommand BackspaceCommand { get { return _backspaceCommand; } }
        public System.Windows.Input.ICommand ClearCommand { get { return _clearCommand; } }
        public string CurrentPin
        {
            get
            {
                return _currentPin;
            }
            set
            {
                // Any PIN change clears the shown error, so failure paths empty CurrentPin before
                // setting ErrorMessage; the reverse order would erase the message at once.
                ErrorMessage = string.Empty;
                SetProperty(ref _currentPin, value);
            }
        }

        public Pos.InStoreClientService.Data.LoginStatus LoginStatus
        {
            get { return _loginStatus; }
            private set { _loginStatus = value; }
        }

        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                SetProperty(ref _header, value);
            }
        }

        public string Instructions
        {
            get
            {
                return _instructions;
            }
            set
            {
                SetProperty(ref _instructions, value);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }

        private void SetInstructionTexts(string header, string instruction)
        {
            Header = header;
            Instructions = instruction;
        }
        public EmployeeVerificationViewModel(
            IEmployeeVerification employeeVerificationModel,
            bool enableVariablePin,
            string header,
            string instruction,
            IDeviceManagerService deviceManagerService,
            ILogger<IEmployeeVerificationViewModel> logger,
            IPosConsentBoxService posConsentBoxService,
            int reverificationEmployeeId)
        {
            _logger = logger;
            _posConsentBoxService = posConsentBoxService;
            EnableVariablePin = enableVariablePin;
            _employeeVerificationModel = employeeVerificationModel;
            _deviceManagerService = deviceManagerService;
            // Fingerprint samples reach OnFingerprint from construction on, while card swipes wait
            // for SetMSRTargetElement.
            _deviceManagerService.SubscribeFingerprintReader(OnFingerprint);

            _reverificationEmployeeId = reverificationEmployeeId;

            SetInstructionTexts(header, instruction);
            _digitCommand = new DelegateCommand(OnExecuteDigitCommand, CanDigitCommandExecute);
            _backspaceCommand = new DelegateCommand(OnExecuteBackspaceCommand);
            _clearCommand = new DelegateCommand(OnExecuteClearCommand);
            
        }

        private bool CanDigitCommandExecute(object obj)
        {
            return !_processingLogin;
        }

        internal void OnFingerprint(IFingerprintData data)
        {
            // Drops a sample that arrives while another card or fingerprint validation is in
            // progress.
            if (_processingLogin)
                return;

            _processingLogin = true;
            if (ValidateEmployeeByFingerprint(data.Sample))
            {
                // Calls the base OK directly, because this class's override would validate
                // CurrentPin as a PIN instead.
                base.OnExecuteOkCommand(null);
            }
        }

        internal void OnReadMagStripe(IMagStripeData data)
        {
            // Checking IsClosing also drops swipes that arrive while the dialog is closing.
            if (_processingLogin || IsClosing)
                return;

            _processingLogin = true;

            if (ValidateEmployeeByMSR(data))
            {
                base.OnExecuteOkCommand(null);
            }
        }

        protected override void OnExecuteOkCommand(object state)
        {
            if (ValidateEmployeeByPin(CurrentPin))
            {
                base.OnExecuteOkCommand(state);
            }
        }

        /// <summary>
        /// OK is only enabled in variable-length mode; fixed-length PINs submit themselves at
        /// PinLength digits.
        /// </summary>
        protected override bool CanExecuteOkCommand(object state)
        {
            return EnableVariablePin;
        }

        protected override void OnExecuteCancelCommand(object state)
        {
            // Clearing the result lets the caller tell a cancel from a successful verification.
            EmployeeVerificationResult = null;
            base.OnExecuteCancelCommand(state);
        }

        private void OnExecuteClearCommand(object obj)
        {
            CurrentPin = string.Empty;
        }

        private void OnExecuteBackspaceCommand(object obj)
        {
            // The null-conditional check treats a null PIN like an empty one; for example, "1234"
            // becomes "123".
            if (CurrentPin?.Length > 0)
            {
                CurrentPin = CurrentPin.Remove(CurrentPin.Length - 1, 1);
            }
        }

        private void OnExecuteDigitCommand(object state)
        {
            if (state is string digit)
            {
                CurrentPin += digit;

                // In fixed mode, typing the fourth digit of "1234" submits it; in variable mode,
                // automatic submission happens only at twelve digits, so shorter PINs need the OK
                // button. On success, OnExecuteOkCommand runs ValidateEmployeeByPin on CurrentPin
                // before closing.
                if ((!EnableVariablePin && CurrentPin.Length == PinLength) ||
                    (EnableVariablePin && CurrentPin.Length == PinMaxLength))
                {
                    if (ValidateEmployeeByPin(CurrentPin))
                    {
                        OnExecuteOkCommand(null);
                    }
                }
            }
        }

        public bool ValidateEmployeeByPin(string pin)
        {
            // The PIN must reach Success with the model and then pass reverification when
            // required; either failure empties the entry and shows the message for the current
            // LoginStatus.
            if (!ValidatePin(pin))
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                return false;
            }

            if (!ReverifyEmployee())
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                return false;
            }

            return true;
        }

        private bool ValidateEmployeeByMSR(IMagStripeData msrData)
        {
            // Card and fingerprint paths reset _processingLogin on every return so that the next
            // read is accepted.
            if (!ValidateMSR(msrData))
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                _processingLogin = false;
                return false;
            }

            if (!ReverifyEmployee())
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                _processingLogin = false;
                return false;
            }

            _processingLogin = false;
            return true;
        }

        private bool ValidateEmployeeByFingerprint(byte[] fingerprint)
        {
            if (!ValidateByFingerprint(fingerprint))
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                _processingLogin = false;
                return false;
            }
            // Reached only after validation returned Success, so the result was just set by the
            // model.
            var employee = EmployeeVerificationResult.Employee;

            // Check for fingerprint consent
            if(employee?.FingerprintData != null && employee.FingerprintData.ConsentDate == null)
            {
                // The dispatcher runs the consent box on the UI thread and waits for the user's
                // answer.
                var result = Application.Current.Dispatcher.Invoke(() =>
                {
                    return _posConsentBoxService.Show(
                        UserMessages.FingerprintNoticeAndConsent,
                        UserMessages.UserDoesConsent,
                        UserMessages.UserDoesNotConsent,
                        true);
                }
                );

                if (result == MessageBoxResult.Yes)
                {
                    // Consent is stored with the current UTC time, and reverification still runs
                    // afterwards.
                    _employeeVerificationModel.UpdateFingerPrintConsentDate(employee.Id, employee.FingerprintData.Data, DateTime.UtcNow);
                }
                else
                {
                    // A refusal fails the login without calling DisplayLoginError, so no error
                    // text appears, and the result is cleared.
                    CurrentPin = string.Empty;
                    _loginStatus = Pos.InStoreClientService.Data.LoginStatus.Failed;
                    EmployeeVerificationResult = null;
                    _processingLogin = false;
                    return false;
                }
            }

            if (!ReverifyEmployee())
            {
                CurrentPin = string.Empty;
                DisplayLoginError();
                _processingLogin = false;
                return false;
            }

            _processingLogin = false;
            return true;

        }

        private bool ValidateMSR(IMagStripeData msrData)
        {
            // If the model throws, the exception is logged and the login counts as failed.
            // EmployeeVerificationResult and LoginStatus then keep their earlier values, which
            // DisplayLoginError reads. ValidateByFingerprint and ValidatePin follow the same
            // pattern.
            try
            {
                EmployeeVerificationResult = _employeeVerificationModel.ValidateEmployeeByCard(msrData);
                _loginStatus = EmployeeVerificationResult.LoginStatus;
                return _loginStatus == Pos.InStoreClientService.Data.LoginStatus.Success;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            return false;
        }

        private bool ValidateByFingerprint(byte[] fingerprint)
        {
            try
            {
                EmployeeVerificationResult = _employeeVerificationModel.ValidateEmployeeByFingerprint(fingerprint);
                _loginStatus = EmployeeVerificationResult.LoginStatus;
                return _loginStatus == Pos.InStoreClientService.Data.LoginStatus.Success;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            return false;
        }

        private bool ValidatePin(string pin)
        {
            try
            {
                EmployeeVerificationResult = _employeeVerificationModel.ValidateEmployeeByPin(pin);
                _loginStatus = EmployeeVerificationResult.LoginStatus;
                return _loginStatus == Pos.InStoreClientService.Data.LoginStatus.Success;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            return false;
        }

        private void DisplayLoginError()
        {
            // The text comes from SecurityService for the status stored by the last validation or
            // reverification.
            ErrorMessage = SecurityService.GetLoginError(LoginStatus);
        }

        private bool ReverifyEmployee()
        {
            // With no reverification id, the first validation alone decides the outcome.
            if (_reverificationEmployeeId == default)
            {
                return true;
            }
            try
            {
                EmployeeVerificationResult = _employeeVerificationModel.ReverifyEmployee(EmployeeVerificationResult, _reverificationEmployeeId);
                _loginStatus = EmployeeVerificationResult.LoginStatus;
                // Only ReverificationSuccess passes here; a plain Success status counts as
                // failure.
                return _loginStatus == Pos.InStoreClientService.Data.LoginStatus.ReverificationSuccess;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Used to set the element that will be the target of the MSR reads.
        /// </summary>
        public void SetMSRTargetElement(UIElement uIElement)
        {
            // Later calls are ignored even with a different element, and nothing is subscribed
            // when there is no device manager.
            if (!_isMSRTargetSet && _deviceManagerService != null)
            {
                _deviceManagerService.SubscribeMagStripeReader(uIElement, OnReadMagStripe);
                _isMSRTargetSet = true;
            }
        }
        public void UnsubscribeDeviceManager()
        {
            // Both readers are released whether or not SetMSRTargetElement ever subscribed the
            // card reader.
            _deviceManagerService.UnsubscribeFingerprintReader();
            _deviceManagerService.UnsubscribeMagStripeReader();
        }
    }
}
