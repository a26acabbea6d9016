/*
 * Backs the customer lookup dialog: it holds the lookup text and mode, fills the text from card
 * swipes and barcode scans, and maps the on-screen keyboard's Cancel and Done to the dialog's
 * cancel and OK commands. Hardware input is accepted only in card number mode, which the
 * parameterless constructor sets and which is also the enum's only and default value, so both
 * constructors end up in that mode. The window sets Window and wires the keyboard and readers to
 * these methods.
 */
using System.Linq;
using System.Windows;
using Pos.Hardware.Devices;
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.VELDALIX.Windows
{
    public class CustomerLookupViewModel : DialogViewModel
    {
        #region Declarations

        private CustomerLookupMode _lookupMode;
        private string _lookupText;

        private readonly ICustomerLookUpMagStripWrapper _magStripWrapper;

        /// <summary>
        /// Derived from the mode, so its change notice comes from RaiseModePropertiesChanged rather
        /// than from a setter of its own.
        /// </summary>
        public bool IsLookupByCardNumber => _lookupMode == CustomerLookupMode.CardNumber;

        public CustomerLookupMode LookupMode
        {
            get => _lookupMode;
            private set
            {
                // The derived flag is announced only when SetProperty reports that the mode
                // actually changed.
                if (SetProperty(ref _lookupMode, value))
                {
                    RaiseModePropertiesChanged();
                }
            }
        }

        public string LookupText
        {
            // Reads are trimmed and a null backing value reads as empty, while the setter stores
            // the raw text; for example " 123 " is stored as typed and read back as "123".
            get => (_lookupText ?? string.Empty).Trim();
            set => SetProperty(ref _lookupText, value);
        }

        #endregion //Declarations

        public CustomerLookupViewModel() : this(new CustomerLookUpMagStripWrapper())
        {
            // The chained constructor runs first, so the wrapper is in place before the mode is
            // set.
            LookupMode = CustomerLookupMode.CardNumber;
        }

        public CustomerLookupViewModel(ICustomerLookUpMagStripWrapper magStripWrapper)
        {
            _magStripWrapper = magStripWrapper;
        }

        #region Events

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            // IsLookUpTextValid returns true for any text, including empty, so Done always
            // confirms the dialog.
            if (IsLookUpTextValid())
            {
                OnExecuteOkCommand(null);
            }
        }

        #endregion //Events

        #region Validation

        public bool IsLookUpTextValid()
        {
            return true;
        }

        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }

        #endregion //Validation

        #region Hardware    

        public void OnMagStripeRead(IMagStripeData data)
        {
            // Swipes are ignored when no data arrives or the mode is not card number.
            if (data == null || LookupMode != CustomerLookupMode.CardNumber)
            {
                return;
            }

            var alertNumber = _magStripWrapper.GetAccountNumber(data);

            // An empty account number leaves the existing text in place instead of clearing it.
            if (!string.IsNullOrEmpty(alertNumber))
            {
                LookupText = alertNumber;
            }
        }

        public void OnBarcodeRead(IBarcodeData data)
        {
            if (data == null || LookupMode != CustomerLookupMode.CardNumber)
            {
                return;
            }

            // Scanned data is reduced to its digits, for example "AB-12 34" becomes "1234"; a
            // result with no digits leaves the text unchanged.
            var barcode = StringDigitsOnly(data.Data);

            if (!string.IsNullOrEmpty(barcode))
            {
                LookupText = barcode;
            }
        }
        #endregion //Hardware

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged("IsLookupByCardNumber");
        }

        #region Helpers

        private string StringDigitsOnly(string s)
        {
            // Null or empty input is returned as is, so the result can be null; the caller checks
            // it with IsNullOrEmpty.
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            return string.Concat(s.Where(c => char.IsDigit(c)));
        }

        #endregion //Helpers

        #region Nested Types

        public enum CustomerLookupMode
        {
            CardNumber,
        }

        #endregion //Nested Types
    }
}
