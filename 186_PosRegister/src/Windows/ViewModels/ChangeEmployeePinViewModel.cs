/*
 * Dialog model for changing one employee's PIN from an on-screen keypad, using up to three fields:
 * current PIN, new PIN and a repeat of the new PIN. FocusedFieldIndex (0 to 2) selects the field
 * that the digit, clear and next commands act on, and each change of focus repaints the field
 * backgrounds so that the active field is light blue. Keypad input is passed to the window's
 * per-field setters rather than assigned to the PIN properties here. On OK the inputs are
 * validated one rule at a time, then UpdatePin writes the new PIN. On failure the service's error
 * is shown in a message box and the dialog stays open.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Collections.Generic;
using Pos.Common.Mvvm.Commands;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Windows;
using Pos.Windows.ViewModels;
using Pos.Utilities;

namespace Pos.Register.Windows.ViewModels {
    public class ChangeEmployeePinViewModel : DialogViewModel, IDisposable {
        /// <summary>
        /// The light blue brush marks the focused field, and the white brush marks every other
        /// field.
        /// </summary>
        private readonly SolidColorBrush _focusedBrush = new SolidColorBrush(Colors.LightBlue);
        private readonly SolidColorBrush _whiteBrush = new SolidColorBrush(Colors.White);

        private readonly DelegateCommand _clearCommand;
        private readonly IClientInterface _clientInterface;
        private string _currentPin;
        private Brush _currentPinBackground;
        private readonly DelegateCommand _digitCommand;
        private readonly Employee _employee;
        private readonly IWriteEmployeeCredentialService _writeEmployeeCredentialService;
        /// <summary>
        /// Index of the active field: 0 is the current PIN, 1 the new PIN and 2 the repeat. The
        /// switches that read this index throw for any other value.
        /// </summary>
        private byte _focusedFieldIndex;
        private string _message;
        private readonly System.Threading.Timer _messageResetTimer;
        private string _newPin;
        private SolidColorBrush _newPinBackground;
        private string _newPinRepeat;
        private SolidColorBrush _newPinRepeatBackground;
        private readonly DelegateCommand _nextCommand;
        /// <summary>
        /// Decides whether the current-PIN field is shown, focused first, visited by Next and
        /// checked on OK.
        /// </summary>
        private readonly bool _showCurrentPin;

        public ICommand ClearCommand => _clearCommand;

        public string CurrentPin {
            get => _currentPin;
            set => this.SetProperty(ref _currentPin, value, nameof(CurrentPin));
        }

        public Brush CurrentPinBackground {
            get => _currentPinBackground;
            private set => this.SetProperty(ref _currentPinBackground, value, nameof(CurrentPinBackground));
        }

        public System.Windows.Visibility CurrentPinVisibility { get; }

        public ICommand DigitCommand => _digitCommand;

        public string EmployeeName { get; }

        public byte FocusedFieldIndex {
            get => _focusedFieldIndex;
            set {
                // Values above 2 are rejected, because GetActivePinValue and SetActivePinValue
                // only handle indexes 0 to 2.
                if (value < 0 || value > 2) {
                    throw new ArgumentException();
                }
                // Backgrounds are repainted only when SetProperty returns true for the new index.
                if (this.SetProperty(ref _focusedFieldIndex, value, nameof(FocusedFieldIndex))) {
                    SetFieldBackgrounds();
                }
            }
        }

        public string Message {
            get => _message;
            set => this.SetProperty(ref _message, value, nameof(Message));
        }

        /// <summary>
        /// Digits stop being accepted once the active field holds 12 characters, and OK rejects a
        /// new PIN shorter than 3.
        /// </summary>
        public int MaxPinLength { get; } = 12;

        public int MinPinLength { get; } = 3;

        public string NewPin {
            get => _newPin;
            set => this.SetProperty(ref _newPin, value, nameof(NewPin));
        }

        public SolidColorBrush NewPinBackground {
            get => _newPinBackground;
            private set => this.SetProperty(ref _newPinBackground, value, nameof(NewPinBackground));
        }

        public string NewPinRepeat {
            get => _newPinRepeat;
            set => this.SetProperty(ref _newPinRepeat, value, nameof(NewPinRepeat));
        }

        public SolidColorBrush NewPinRepeatBackground {
            get => _newPinRepeatBackground;
            set => this.SetProperty(ref _newPinRepeatBackground, value, nameof(NewPinRepeatBackground));
        }

        public ICommand NextCommand => _nextCommand;

        /// <summary>
        /// Gives the base Window back as the typed PIN window, so SetActivePinValue can call its
        /// per-field setters.
        /// </summary>
        private ChangeEmployeePinWindow Window {
            get => (ChangeEmployeePinWindow)base.Window;
            set => base.Window = value;
        }

        public ChangeEmployeePinViewModel(ChangeEmployeePinWindow window, IClientInterface clientInterface, Employee employee, IWriteEmployeeCredentialService writeEmployeeCredentialService) {
            Window = window;
            _clientInterface = clientInterface.ArgumentNotNull(nameof(clientInterface));
            _employee = employee.ArgumentNotNull(nameof(employee));
            _writeEmployeeCredentialService = writeEmployeeCredentialService.ArgumentNotNull("employeeCredentialService");

            _clearCommand = new DelegateCommand(OnExecuteClearCommand);
            _digitCommand = new DelegateCommand(OnExecuteDigitCommand);
            _nextCommand = new DelegateCommand(OnExecuteNextCommand);

            // These starting brushes match focus on field 0. When field 1 is chosen below, the
            // index changes and SetFieldBackgrounds repaints them.
            _currentPinBackground = _focusedBrush;
            _newPinBackground = _whiteBrush;
            _newPinRepeatBackground = _whiteBrush;

            this.EmployeeName = _employee.FullName;

            if (_showCurrentPin) {
                CurrentPinVisibility = System.Windows.Visibility.Visible;
                FocusedFieldIndex = 0;
            } else {
                CurrentPinVisibility = System.Windows.Visibility.Collapsed; 
                FocusedFieldIndex = 1;
            }
            // The timer is created without a due time, so it stays idle until ShowMessage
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

        private bool EmployeeHasPin() {
            // The stored PIN is the hash that ValidateInputs compares against; null or empty means
            // the employee has no PIN yet.
            return !_employee.Pin.IsNullOrEmpty();
        }

        /// <summary>
        /// Next moves 0 to 1 to 2 and back to 0 when the current-PIN field is shown. Otherwise it
        /// moves 1 to 2 and back to 1, skipping the hidden field.
        /// </summary>
        private void FocusNextField() {
            switch (FocusedFieldIndex) {
                case 0:
                    FocusedFieldIndex = 1;
                    break;
                case 1:
                    FocusedFieldIndex = 2;
                    break;
                case 2:
                    FocusedFieldIndex = _showCurrentPin ? (byte)0 : (byte)1;
                    break;
            }
        }

        private string GetActivePinValue() {
            switch (_focusedFieldIndex) {
                case 0:
                    return CurrentPin;
                case 1:
                    return NewPin;
                case 2:
                    return NewPinRepeat;
                default:
                    throw new InvalidOperationException();
            }
        }

        private void OnExecuteClearCommand(object state) {
            SetActivePinValue(null);
        }

        private void OnExecuteDigitCommand(object state) {
            var activePin = GetActivePinValue();

            // A digit is accepted while the active field is empty or shorter than 12 characters;
            // with 12 digits already entered, a 13th press is ignored.
            if (string.IsNullOrEmpty(activePin) || activePin.Length < MaxPinLength) {
                // The appended value is handed to the window's setter for the focused field
                // instead of being assigned to the PIN property here.
                SetActivePinValue(activePin + (string)state);
            }
        }

        private void OnExecuteNextCommand(object state) {
            FocusNextField();
        }

        protected override void OnExecuteOkCommand(object state) {
            if (!ValidateInputs()) {
                return;
            }

            // Clears any earlier validation message and stops its reset timer before the write is
            // attempted.
            ShowMessage(null);
            WriteEmployeeCredentialResult writeCredential = _writeEmployeeCredentialService.UpdatePin(_employee.Id, NewPin);

            if (writeCredential.Success) {
                // Marks the dialog as accepted before closing, so the caller can tell a completed
                // change from a cancel.
                WasCanceled = false;
                CloseWindow(true);
            } else {
                // The dialog stays open with the entered values, so the user can retry after the
                // error.
                PosClientMessageBox.Show(((System.Windows.Window)Window).Owner as PosBaseWindow, writeCredential.ErrorMessage, Pos.Windows.Enums.MessageBoxButtonType.OK);
            }
        }

        private void OnMessageResetTimerTick(object state) {
            Message = null;
        }

        private void SetActivePinValue(string value) {
            switch (_focusedFieldIndex) {
                case 0:
                    Window.SetCurrentPin(value);
                    break;
                case 1:
                    Window.SetNewPin(value);
                    break;
                case 2:
                    Window.SetNewPinRepeat(value);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        private void SetFieldBackgrounds() {
            // Exactly one of the three fields receives the focus brush, chosen by the current
            // index.
            CurrentPinBackground = FocusedFieldIndex == 0 ? _focusedBrush : _whiteBrush;
            NewPinBackground = FocusedFieldIndex == 1 ? _focusedBrush : _whiteBrush;
            NewPinRepeatBackground = FocusedFieldIndex == 2 ? _focusedBrush : _whiteBrush;
        }

        /// <summary>
        /// A non-empty message is cleared by the timer five seconds later in a single tick. A null
        /// or empty message stops the timer.
        /// </summary>
        private void ShowMessage(string message) {
            Message = message;
            if (!string.IsNullOrEmpty(message)) {
                _messageResetTimer.Change(5000, 0);
            } else {
                _messageResetTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
        }

        private bool ValidateInputs() {
            // The current PIN is required only when its field is shown and the employee already
            // has a PIN; the new PIN and its repeat are required every time.
            if ((_showCurrentPin && EmployeeHasPin() && string.IsNullOrEmpty(_currentPin))
                || string.IsNullOrEmpty(_newPin) || string.IsNullOrEmpty(_newPinRepeat)) {
                ShowMessage(UserMessages.PleaseEnterAllValues);
                return false;
            }
            // The entered current PIN is hashed with the employee's salt and compared byte by byte
            // with the stored hash.
            if (_showCurrentPin && EmployeeHasPin() && !Encryptor.Hash(_currentPin, _employee.PinSalt).SequenceEqual(_employee.Pin)) {
                ShowMessage(UserMessages.CurrentPinIsIncorrect);
                return false;
            }
            // The checks stop at the first failure. The match check runs before the length check,
            // so entering "12" and "13" reports a mismatch rather than a PIN that is too short.
            if (_newPin != _newPinRepeat) {
                ShowMessage(UserMessages.NewPinsDoNotMatch);
                return false;
            }
            // For example, "12" has length 2, which is less than 3, so it is rejected even when
            // both entries match.
            if (_newPin.Length < MinPinLength) {
                ShowMessage(UserMessages.PinNotMinLength);
                return false;
            }

            // If GetByPin returns any employee for the new PIN, the change is blocked.
            var alreadyInUsePinEmployee = _clientInterface.Settings.Employees.GetByPin(_newPin);
            if (alreadyInUsePinEmployee != null) {
                ShowMessage(UserMessages.PinAlreadyInUse);
                return false;
            }

            return true;
        }
    }
}
