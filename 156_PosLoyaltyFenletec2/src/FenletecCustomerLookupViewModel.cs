/*
 * Backs the customer search dialog. The user picks card, email or phone search through three
 * radio-style flags that all read and write one mode, then types or scans the search text and
 * presses Done. Only phone searches are validated before the dialog closes with OK, and a barcode
 * read fills the text only in phone mode.
 */
using System.Text.RegularExpressions;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2.Properties;
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecCustomerLookupViewModel : DialogViewModel
    {
        public enum CustomerLookupMode
        {
            CardNumber = 0,
            EmailAddress = 1,
            PhoneNumber = 2,
        }

        private CustomerLookupMode _lookupMode;
        private string _lookupText;


        /// <summary>
        /// Setting false does nothing; the mode changes only when another flag is set true, so the
        /// three flags behave as one radio group.
        /// </summary>
        public bool IsLookupByCardNumber
        {
            get
            {
                return _lookupMode == CustomerLookupMode.CardNumber;
            }
            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.CardNumber;
                }
            }
        }

        public bool IsLookupByEmailAddress
        {
            get
            {
                return _lookupMode == CustomerLookupMode.EmailAddress;
            }
            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.EmailAddress;
                }
            }
        }

        public bool IsLookupByPhoneNumber
        {
            get
            {
                return _lookupMode == CustomerLookupMode.PhoneNumber;
            }
            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.PhoneNumber;
                }
            }
        }

        public CustomerLookupMode LookupMode
        {
            get => _lookupMode;
            // SetProperty returns true only when the value changed. Then all three flag properties
            // are re-announced so every bound radio button updates together.
            private set
            {
                if (SetProperty(ref _lookupMode, value))
                {
                    RaiseModePropertiesChanged();
                }
            }
        }

        public string LookupText
        {
            get => _lookupText;
            set => SetProperty(ref _lookupText, value);
        }

        public FenletecCustomerLookupViewModel()
        {
            // configure the initial state
            LookupMode = CustomerLookupMode.PhoneNumber;            
        }

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            if (IsLookUpTextValid())
            {
                OnExecuteOkCommand(null);
            }
        }

        public void OnBarcodeRead(IBarcodeData data)
        {
            // Scans are ignored outside phone mode, and an empty scan leaves the typed text
            // unchanged.
            if (data == null || LookupMode != CustomerLookupMode.PhoneNumber)
            {
                return;
            }
            var phoneNumber = data?.Data;
            if (phoneNumber != null && !string.IsNullOrEmpty(phoneNumber))
            {
                LookupText = phoneNumber; 
            }
        }

        /// <summary>
        /// Card and email text pass unchecked. Phone text is trimmed and written back, then must be
        /// 8 to 11 digits with no dashes, unlike the new-customer form: "5551234567" passes and
        /// "555-1234567" fails the digit check.
        /// </summary>
        public bool IsLookUpTextValid()
        {
            if (IsLookupByPhoneNumber)
            {
                var formattedPhone = LookupText?.Trim();
                LookupText = formattedPhone;
                if (!Regex.IsMatch(formattedPhone, @"^\d+$"))
                {
                    ShowMessageBox(Properties.Resources.PhoneNumberNumericOnly);
                    return false;
                }
                if (formattedPhone.Length < 8 || formattedPhone.Length > 11)
                {
                    ShowMessageBox(Properties.Resources.InvalidPhoneNumber);
                    return false;
                }
            }

            return true;
        }

        #region Helper

        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }

        private void RaiseModePropertiesChanged()
        {
            // These strings must match the property names exactly, or the bound controls are not
            // refreshed.
            OnPropertyChanged("IsLookupByCardNumber");
            OnPropertyChanged("IsLookupByEmailAddress");
            OnPropertyChanged("IsLookupByPhoneNumber");
        }
        #endregion
    }
}
