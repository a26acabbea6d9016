/*
 * View model for the customer-lookup window. It holds the member number typed in or filled in by a
 * card swipe or barcode scan. It checks that the number is valid before allowing OK. Lookup works
 * only by card number.
 */
using System.Linq;
using Pos.Common.Mvvm.Base;
using Pos.Loyalty.FENVIVIA.Properties;
using Pos.Loyalty.FENVIVIA.Response;
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.FENVIVIA.Windows
{
    public class CustomerLookupViewModel : DialogViewModel
    {
        /// <summary>
        /// CardNumber is the only mode and the enum default, so IsLookupByCardNumber is true unless
        /// another value is forced.
        /// </summary>
        public enum CustomerLookupMode
        {
            CardNumber,
        }

        public bool IsLookupByCardNumber => _lookupMode == CustomerLookupMode.CardNumber;

        private CustomerLookupMode _lookupMode;
        public CustomerLookupMode LookupMode
        {
            get => _lookupMode;
            private set
            {
                if (!SetProperty(ref _lookupMode, value))
                {
                    return;
                }

                RaiseModePropertiesChanged();
            }
        }

        private string _lookupText;
        public string LookupText
        {
            // Reads return the text trimmed, with null as empty, so validation and callers never
            // see surrounding spaces.
            get => (_lookupText ?? string.Empty).Trim();
            set => SetProperty(ref _lookupText, value);
        }

        private readonly ICustomerLookUpMagStripWrapper _magStripWrapper;

        /// <summary>
        /// The parameterless constructor supplies the real stripe adapter; the other one takes any
        /// implementation.
        /// </summary>
        public CustomerLookupViewModel() :
            this(new CustomerLookUpMagStripWrapper())
        {
            LookupMode = CustomerLookupMode.CardNumber;
        }

        public CustomerLookupViewModel(ICustomerLookUpMagStripWrapper magStripWrapper)
        {
            _magStripWrapper = magStripWrapper;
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

        public bool IsLookUpTextValid()
        {
            // A valid ID is exactly 14 digits starting with 777, such as 77712345678901. The
            // length and digit check runs first, so a short 777 value gets the length message.
            if (LookupText.Length != 14 || !LookupText.All(char.IsDigit))
            {
                ShowMessageBox(Properties.Resources.MemberIdIs14DigitsLong);
                return false;
            }
            else if (!LookupText.StartsWith("777"))
            {
                ShowMessageBox(Properties.Resources.MemberIdBeginsWith777);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so a subclass can replace the UI message box.
        /// </summary>
        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }

        public void OnMagStripeRead(IMagStripeData data)
        {
            // Swipes are ignored when data is null or the mode is not CardNumber; an empty account
            // number leaves the current text unchanged.
            if (data == null || LookupMode != CustomerLookupMode.CardNumber) return;

            var accountNumber = _magStripWrapper.GetAccountNumber(data);
            if (!string.IsNullOrEmpty(accountNumber))
            {
                LookupText = accountNumber;
            }
        }

        public void OnBarcodeRead(IBarcodeData data)
        {
            if (data == null || LookupMode != CustomerLookupMode.CardNumber) return;

            // Barcode text keeps digits only, so "777-1234" becomes "7771234".
            var digits = StringDigitsOnly(data.Data);
            if (!string.IsNullOrEmpty(digits))
            {
                LookupText = digits;
            }
        }

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsLookupByCardNumber));
        }

        private string StringDigitsOnly(string s)
        {
            // Null or empty input is returned as is, which the caller then ignores.
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            return string.Concat(s.Where(c => char.IsDigit(c)));
        }
    }
}
