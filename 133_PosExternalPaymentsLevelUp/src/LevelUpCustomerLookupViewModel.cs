/*
 * Backs a lookup dialog that holds the typed lookup text and a mode, either card number or phone
 * number. The two bool properties expose that one mode to radio-style bindings, and the keyboard
 * done and cancel clicks run the dialog's OK and cancel commands.
 */
using System.Runtime.CompilerServices;
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.ExternalPayments.LevelUp
{
    public class LevelUpCustomerLookupViewModel : DialogViewModel
    {
        private LevelUpEnums.CustomerLookupMode _lookupMode;
        private string _lookupText;

        public bool IsLookupByCardNumber
        {
            get { return _lookupMode == LevelUpEnums.CustomerLookupMode.CardNumber; }
            // Setting false is ignored, so clearing one option never changes the mode; only
            // selecting the other option does.
            set { if (value) LookupMode = LevelUpEnums.CustomerLookupMode.CardNumber; }
        }

        public bool IsLookupByPhoneNumber
        {
            get { return _lookupMode == LevelUpEnums.CustomerLookupMode.PhoneNumber; }
            set { if (value) LookupMode = LevelUpEnums.CustomerLookupMode.PhoneNumber; }
        }

        public LevelUpEnums.CustomerLookupMode LookupMode
        {
            get { return _lookupMode; }
            private set
            {
                // Both bool views read the same field, so both are notified, and only when the
                // mode really changes.
                if (SetProperty(ref _lookupMode, value))
                    RaiseModePropertiesChanged();
            }
        }

        public string LookupText
        {
            get { return _lookupText; }
            set { SetProperty(ref _lookupText, value); }
        }

        public LevelUpCustomerLookupViewModel()
        {
            // Assigning through the setter rather than the field makes both bool views report
            // phone number as the starting choice.
            LookupMode = LevelUpEnums.CustomerLookupMode.PhoneNumber;
        }

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            OnExecuteOkCommand(null);
        }

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsLookupByCardNumber));
            OnPropertyChanged(nameof(IsLookupByPhoneNumber));
        }
    }
}
