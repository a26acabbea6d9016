/*
 * Holds the state of a customer lookup dialog: which field the lookup searches by and the text
 * entered. The three boolean properties mirror the single LookupMode, so option-style bindings can
 * choose one mode at a time. Setting any of them to true changes LookupMode, which then raises
 * change notifications for all three. The keyboard's done and cancel buttons map to the dialog's
 * OK and cancel commands. A card swipe fills the text only in card-number mode.
 */
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.Fenletec
{
    public class FenletecCustomerLookupViewModel : DialogViewModel
    {
        private CustomerLookupMode _lookupMode;
        private string _lookupText;

        public bool IsLookupByCardNumber
        {
            get => _lookupMode == CustomerLookupMode.CardNumber;
            set
            {
                // Setting false is ignored, so clearing one option never leaves the mode unset;
                // only choosing another option changes it.
                if (value)
                    LookupMode = CustomerLookupMode.CardNumber;
            }
        }

        public bool IsLookupByEmailAddress
        {
            get => _lookupMode == CustomerLookupMode.EmailAddress;
            set
            {
                if (value)
                    LookupMode = CustomerLookupMode.EmailAddress;
            }
        }

        public bool IsLookupByPhoneNumber
        {
            get => _lookupMode == CustomerLookupMode.PhoneNumber;
            set
            {
                if (value)
                    LookupMode = CustomerLookupMode.PhoneNumber;
            }
        }

        public CustomerLookupMode LookupMode
        {
            get => _lookupMode;
            private set
            {
                // The three flags are re-notified only when the mode actually changes, since
                // SetProperty reports whether the value differed.
                if (SetProperty(ref _lookupMode, value))
                    RaiseModePropertiesChanged();
            }
        }

        public string LookupText
        {
            get => _lookupText;
            set => SetProperty(ref _lookupText, value);
        }

        public FenletecCustomerLookupViewModel()
        {
            // Phone number is the starting mode; assigning through the setter also raises the flag
            // notifications.
            LookupMode = CustomerLookupMode.PhoneNumber;
        }

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            OnExecuteOkCommand(null);
        }

        internal void OnMagStripeRead(Pos.Windows.IMagStripeData data)
        {
            // Swipes in email or phone mode are ignored, and an empty account number keeps
            // whatever text is already there.
            if (data != null && LookupMode == CustomerLookupMode.CardNumber)
            {
                string accountNumber = data.GetAccountNumber();

                if (!string.IsNullOrEmpty(accountNumber))
                    LookupText = accountNumber;
            }
        }

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsLookupByCardNumber));
            OnPropertyChanged(nameof(IsLookupByEmailAddress));
            OnPropertyChanged(nameof(IsLookupByPhoneNumber));
        }

        public enum CustomerLookupMode
        {
            CardNumber = 0,
            EmailAddress,
            PhoneNumber
        }
    }
}
