/*
 * View model for entering an offer code. Digits come from a numeric pad, the pad's second
 * auxiliary button deletes the last character, and a barcode scan replaces the whole code. Every
 * change to the code re-evaluates the OK command, which is enabled only for a non-empty code. The
 * barcode reader is subscribed when the window is set and unsubscribed on closing, but only if
 * that subscription happened.
 */
using Pos.Common.Mvvm.Base;
using Pos.Hardware.Devices;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.ViewModels;
using System;
using System.Windows;

namespace Pos.Loyalty.SessionM
{
    public class SessionMGetOfferCodeDialogViewModel : DialogViewModel
    {
        #region Fields
        private string _redemptionCode;
        private bool _subscribedToBarcodeReader;
        #endregion

        #region Constructors
        public SessionMGetOfferCodeDialogViewModel()
        {
            NumericPadControlViewModel = new NumericPadControlViewModel();
            NumericPadControlViewModel.DigitPressed += OnNumericPadDigitPressed;
            // The second auxiliary button of the pad acts as backspace.
            NumericPadControlViewModel.AuxiliaryButton2Pressed += OnBackButtonPressed;
        }
        #endregion

        #region Properties
        public NumericPadControlViewModel NumericPadControlViewModel { get; }
        public string OfferCode
        {
            get
            {
                return _redemptionCode;

            }
            set
            {
                if (SetProperty(ref _redemptionCode, value))
                {
                    // Only a real change to the code re-evaluates whether OK can run.
                    OnOfferCodeChanged();
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// OK stays disabled for a null or empty code.
        /// </summary>
        protected override bool CanExecuteOkCommand( object state) => !string.IsNullOrEmpty(OfferCode);

        private void OnBackButtonPressed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(OfferCode))
            {
                // Drops the last character, e.g. "1234" becomes "123". A null or empty code is
                // left alone.
                OfferCode = OfferCode.Substring(0, OfferCode.Length - 1);
            }
        }

        private void OnBarcodeDataRead(IBarcodeData data)
        {
            // An empty scan is ignored, so it cannot clear a typed code.
            if (!string.IsNullOrEmpty(data.Data))
            {
                OfferCode = data.Data;
            }
        }

        protected override void OnClosing()
        {
            // The flag keeps closing from unsubscribing a reader that was never subscribed.
            if (_subscribedToBarcodeReader)
            {
                DeviceManager.UnsubscribeBarcodeReader();
            }
        }

        private void OnNumericPadDigitPressed(object sender, DigitPressedEventArgs e)
        {
            // Caps the code at 32 characters. Appending to a null code gives just the digit,
            // because string concatenation treats null as empty.
            if ((OfferCode == null) || (OfferCode.Length < 32))
            {
                OfferCode = OfferCode + e.Digit;
            }
        }

        private void OnOfferCodeChanged()
        {
            RaiseCanExecuteOkCommandChanged();
        }

        protected override void OnWindowSet()
        {
            DeviceManager.SubscribeBarcodeReader(Window, OnBarcodeDataRead);
            _subscribedToBarcodeReader = true;
        }
        #endregion
    }
}
