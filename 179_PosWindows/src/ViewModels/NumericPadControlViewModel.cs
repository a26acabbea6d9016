/*
 * Numeric keypad view model that turns button commands into events. The digit command parses its
 * string parameter into a byte and raises DigitPressed, while the two auxiliary commands raise
 * AuxiliaryButton1Pressed and AuxiliaryButton2Pressed. Commands are created lazily and cached, and
 * their CanExecute checks always allow execution, so subscribers decide what a press means.
 */
using System;
using Pos.Windows.Controls;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.ViewModels
{
    public class NumericPadControlViewModel : ComputedBindableBase
    {
        private DelegateCommand _auxiliaryOneDelegateCommand;
        private DelegateCommand _auxiliaryTwoDelegateCommand;
        private DelegateCommand _digitDelegateCommand;

        #region Events

        public event EventHandler AuxiliaryButton1Pressed;
        public event EventHandler AuxiliaryButton2Pressed;
        /// <summary>
        /// Carries the pressed digit as a byte inside DigitPressedEventArgs.
        /// </summary>
        public event EventHandler<DigitPressedEventArgs> DigitPressed;

        #endregion Events

        #region Properties

        public DelegateCommand AuxiliaryOneDelegateCommand
        {
            get
            {
                // Created on first access and reused, so every binding shares one instance.
                return _auxiliaryOneDelegateCommand ?? (_auxiliaryOneDelegateCommand = new DelegateCommand(
                    ExecuteAutillaryOneCommand, CanExecuteAuxiliaryButton1Command));
            }
        }

        public DelegateCommand AuxiliaryTwoDelegateCommand
        {
            get
            {
                return _auxiliaryTwoDelegateCommand ?? (_auxiliaryTwoDelegateCommand = new DelegateCommand(
                    ExecuteAuxillaryTwoCommand, CanExecuteAuxiliaryButton2Command));
            }
        }

        public DelegateCommand DigitDelegateCommand
        {
            get
            {
                return _digitDelegateCommand ?? (_digitDelegateCommand = new DelegateCommand(
                    OnExecuteDigitCommand, CanExecuteDigitCommand));
            }
        }

        #endregion Properties

        #region Private Methods

        private bool CanExecuteAuxiliaryButton1Command(object state)
        {
            return true;
        }

        private bool CanExecuteAuxiliaryButton2Command(object state)
        {
            return true;
        }

        private bool CanExecuteDigitCommand(object state)
        {
            return true;
        }

        private void ExecuteAutillaryOneCommand(object state)
        {
            RaiseAuxiliaryButton1PressedEvent();
        }

        private void ExecuteAuxillaryTwoCommand(object state)
        {
            RaiseAuxiliaryButton2PressedEvent();
        }

        private void OnExecuteDigitCommand(object state)
        {
            // The parameter must be a string holding a number from 0 to 255; for example, "7"
            // gives 7. A non-string parameter throws InvalidCastException, and other text throws
            // FormatException or OverflowException.
            var digit = byte.Parse((string)state);
            RaiseDigitPressedEvent(digit);
        }

        private void RaiseAuxiliaryButton1PressedEvent()
        {
            // The null-conditional invoke means no exception is raised when nothing is subscribed.
            AuxiliaryButton1Pressed?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseAuxiliaryButton2PressedEvent()
        {
            AuxiliaryButton2Pressed?.Invoke(this, EventArgs.Empty);
        }
        
        private void RaiseDigitPressedEvent(byte digit)
        {
            DigitPressed?.Invoke(this, new DigitPressedEventArgs(digit));
        }
        #endregion Private Methods
    }
}
