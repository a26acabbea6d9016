/*
 * On-screen keyboard view model: key buttons append their command parameter to Text, Clear empties
 * it, and Caps and Shift each flip their own flag. The other properties configure the keyboard UI
 * and raise change notification through SetProperty. IsValid looks only at RegExRule and Text.
 */
using System.Text.RegularExpressions;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.ViewModels
{
    public class KeyboardViewModel : ComputedBindableBase
    {
        private DelegateCommand _backspaceCommand;
        private DelegateCommand _buttonClickCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _capsCommand;
        private DelegateCommand _clearCommand;
        private DelegateCommand _doneCommand;
        private bool _isCaps;
        private bool _isUpper;
        private int _maxLength;
        private DelegateCommand _shiftCommand;
        private bool _showDotComButton;
        private bool _showTitleLabel;
        private string _errorMessage = string.Empty;
        private bool _isCharactersEnabled = true;
        private bool _isNumbersEnabled = true;
        private string _regExRule = string.Empty;
        private string _text = string.Empty;

        #region Properties

        /// <summary>
        /// Each command is created on first access and cached, so every binding receives the same
        /// instance.
        /// </summary>
        public DelegateCommand BackspaceCommand
        {
            get
            {
                return _backspaceCommand ?? (_backspaceCommand = new DelegateCommand(
                    ExecuteBackspaceCommand));
            }
        }

        public DelegateCommand ButtonClickCommand
        {
            get
            {
                return _buttonClickCommand ?? (_buttonClickCommand = new DelegateCommand(
                    ExecuteButtonClickCommand));
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
                    ExecuteCancelCommand));
            }
        }

        public DelegateCommand CapsCommand
        {
            get
            {
                return _capsCommand ?? (_capsCommand = new DelegateCommand(
                    ExecuteCapsCommand));
            }
        }

        public DelegateCommand ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new DelegateCommand(
                    ExecuteClearCommand));
            }
        }

        public DelegateCommand DoneCommand
        {
            get
            {
                return _doneCommand ?? (_doneCommand = new DelegateCommand(
                    ExecuteDoneCommand));
            }
        }

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
        
        public bool IsCaps { get => _isCaps; set => SetProperty(ref _isCaps, value); }

        public bool IsCharactersEnabled
        {
            get => _isCharactersEnabled;
            set => SetProperty(ref _isCharactersEnabled, value);
        }

        public bool IsNumbersEnabled
        {
            get => _isNumbersEnabled;
            set => SetProperty(ref _isNumbersEnabled, value);
        }
        /// <summary>
        /// A plain auto-property, so unlike IsUpper it raises no change notification.
        /// </summary>
        public bool IsShift { get; set; }
        public bool IsUpper { get => _isUpper; set => SetProperty(ref _isUpper, value); }

        public int MaxLength { get => _maxLength; set => SetProperty(ref _maxLength, value); }

        public string RegExRule { get => _regExRule; set => SetProperty(ref _regExRule, value); }

        public DelegateCommand ShiftCommand
        {
            get
            {
                return _shiftCommand ?? (_shiftCommand = new DelegateCommand(
                    ExecuteShiftCommand));
            }
        }

        /// <summary>
        /// Write-only: bindings can set it, but there is no getter.
        /// </summary>
        public bool ShowDotComButton { set => SetProperty(ref _showDotComButton, value); }
        
        public bool ShowTitleLabel { get => _showTitleLabel; set => SetProperty(ref _showTitleLabel, value); }
        
        public string Text { get => _text; set => SetProperty(ref _text, value); }

        /// <summary>
        /// TextRequired and TextRequiredMessage are plain auto-properties without change
        /// notification.
        /// </summary>
        public bool TextRequired { get; set; }
        public string TextRequiredMessage { get; set; }

        #endregion Properties

        #region Private Methods

        private void ExecuteBackspaceCommand(object param)
        {

        }

        private void ExecuteButtonClickCommand(object param)
        {
            // "as string" yields null for a non-string parameter, and appending null leaves Text
            // unchanged. For example, Text "AB" with parameter "C" becomes "ABC".
            Text += param as string;
        }

        private void ExecuteCancelCommand(object param)
        {

        }

        private void ExecuteCapsCommand(object param)
        {
            // Only toggles the flag; Text is not converted here.
            IsCaps = !IsCaps;
        }

        private void ExecuteClearCommand(object param)
        {
            Text = string.Empty;
        }

        private void ExecuteDoneCommand(object param)
        {

        }

        private void ExecuteShiftCommand(object param)
        {
            // Shift toggles IsUpper, which is separate from the IsCaps flag used by Caps.
            IsUpper = !IsUpper;
        }

        #endregion Private Methods

        public bool IsValid()
        {
            // A null or empty rule means no restriction, so any Text, including an empty one, is
            // valid.
            if (string.IsNullOrEmpty(RegExRule) == false)
            {
                // The Regex is built on every call, and an invalid pattern throws
                // ArgumentException here. IsMatch is unanchored, so the rule "[0-9]+" accepts
                // "ab1" unless the pattern uses ^ and $.
                var regex = new Regex(RegExRule);

                if (regex.IsMatch(Text) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
