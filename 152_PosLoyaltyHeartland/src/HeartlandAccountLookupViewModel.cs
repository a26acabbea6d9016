/*
 * Builds the account lookup string for a loyalty dialog from three sources: numeric pad digits and
 * its back button, barcode scans, and mag stripe swipes. Each source writes LookupText, whose
 * setter re-checks the OK command, so OK is enabled only while the text is non-empty. Barcode and
 * mag stripe readers are subscribed once the window is set and unsubscribed when the dialog
 * closes. The file also declares a host interface for prompting for account info and listing
 * selected order item ids.
 */
using Pos.Common.Mvvm;
using Pos.Hardware.Devices;
using Pos.Loyalty.Core;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.ViewModels;
using System;

namespace Pos.Loyalty.Heartland {
    public class HeartlandAccountLookupViewModel : DialogViewModel {
		#region Fields

		string _lookupText;
        /// <summary>
        /// Set only by OnWindowSet, so OnClosing unsubscribes only the readers this dialog actually
        /// subscribed.
        /// </summary>
        bool _subscribedToDevices;

        #endregion

        #region Properties

        public string LookupText {
            get { return _lookupText; }
            set {
                // The OK state is re-checked only when SetProperty reports a real change.
                if (SetProperty(ref _lookupText, value)) {
                    OnLookupTextChanged();
                }
            }
        }

        public NumericPadControlViewModel NumericPadControlViewModel { get; } =
            new NumericPadControlViewModel();

        #endregion

        #region Constructors

        public HeartlandAccountLookupViewModel() {
            NumericPadControlViewModel.AuxiliaryButton2Pressed += OnNumericPadBackButtonPressed;
            NumericPadControlViewModel.DigitPressed += OnNumericPadDigitPressed;
        }

        #endregion

        #region Members

        protected override bool CanExecuteOkCommand(object state) {
            return !String.IsNullOrEmpty(LookupText);
        }

        protected override void OnClosing() {
            if (_subscribedToDevices) {
                DeviceManager.UnsubscribeBarcodeReader();
                DeviceManager.UnsubscribeMagStripeReader();
            }
        }

        void OnLookupTextChanged() {
            RaiseCanExecuteOkCommandChanged();
        }

        private void OnBarcodeDataRead(IBarcodeData data) {
            // A scan with no payload is ignored and keeps the current text.
            if (data != null && data.Data != null) {
                LookupText = data.Data;
            }
        }

        private void OnMagStripeDataRead(IMagStripeData data) {
            if (data != null) {
                string accountNumber = data.GetAccountNumber();
                // A swipe without a readable account number keeps the existing text instead of
                // clearing it.
                if (!String.IsNullOrEmpty(accountNumber)) {
                    LookupText = accountNumber;
                }
            }
        }

        void OnNumericPadBackButtonPressed(object sender, EventArgs e) {
            if (!string.IsNullOrEmpty(LookupText)) {
                // Drops the last character, so "1234" becomes "123"; empty or null text is left
                // alone.
                LookupText = LookupText.Substring(0, LookupText.Length - 1);
            }
        }

        void OnNumericPadDigitPressed(object sender, DigitPressedEventArgs e) {
            // Concatenating onto null gives just the digit, so the first press of 7 on a new
            // dialog yields "7".
            LookupText = LookupText + e.Digit.ToString();
        }

        protected override void OnWindowSet() {
            // When this window is active, we want to be able to read data with the barcode and mag stripe readers.
            DeviceManager.SubscribeBarcodeReader(Window, OnBarcodeDataRead);
            DeviceManager.SubscribeMagStripeReader(Window, OnMagStripeDataRead);
            _subscribedToDevices = true;
        }

        #endregion
    }
    public interface IHeartlandLoyaltyProviderHost
    {
        LoyaltyAccountInfo PromptForAccountInfo();

        System.Collections.Generic.IEnumerable<int> GetSelectedOrderItemIds();
    }
}
