/*
 * Collects a redemption code from three sources: numeric pad digits, a back key that removes the
 * last character, and barcode scans that replace the whole code. Every change to the code
 * re-evaluates the OK command, which is allowed only with a non-empty code. The barcode reader is
 * subscribed in OnWindowSet and unsubscribed on closing; a flag guards the unsubscribe, so closing
 * before a window was set does not unsubscribe.
 */
using System;
using Pos.Hardware.Devices;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.Fenletec
{
    public class GetRedemptionCodeWindowViewModel : DialogViewModel
    {
        private string _redemptionCode;
        private bool _subscribedToBarcodeReader;

        public NumericPadControlViewModel NumericPadControlViewModel { get; }

        public string RedemptionCode
        {
            get => _redemptionCode;
            set
            {
                if (SetProperty(ref _redemptionCode, value))
                    OnRedemptionCodeChanged();
            }
        }

        public GetRedemptionCodeWindowViewModel()
        {
            NumericPadControlViewModel = new NumericPadControlViewModel();
            NumericPadControlViewModel.DigitPressed += OnNumericPadDigitPressed;
            NumericPadControlViewModel.AuxiliaryButton2Pressed += OnBackButtonPressed;
        }

        protected override bool CanExecuteOkCommand(object state)
        {
            return !string.IsNullOrEmpty(RedemptionCode);
        }

        private void OnBackButtonPressed(object sender, EventArgs e)
        {
            // A null or empty code is left alone; "123" becomes "12".
            if (!string.IsNullOrEmpty(RedemptionCode))
                RedemptionCode = RedemptionCode.Substring(0, RedemptionCode.Length - 1);
        }

        private void OnBarcodeDataRead(IBarcodeData data)
        {
            if (!string.IsNullOrEmpty(data.Data))
                RedemptionCode = data.Data;
        }

        protected override void OnClosing()
        {
            if (_subscribedToBarcodeReader)
                DeviceManager.UnsubscribeBarcodeReader();
        }

        private void OnNumericPadDigitPressed(object sender, DigitPressedEventArgs e)
        {
            // Pad input stops at 20 characters. A null code starts with the digit, because null
            // concatenates as empty; at 20 characters further digits are ignored. Scanned codes
            // are not capped by this check.
            if (RedemptionCode == null || RedemptionCode.Length < 20)
                RedemptionCode = RedemptionCode + e.Digit.ToString();
        }

        private void OnRedemptionCodeChanged()
        {
            // This refreshes the OK button's enabled state after each edit or scan.
            RaiseCanExecuteOkCommandChanged();
        }

        protected override void OnWindowSet()
        {
            DeviceManager.SubscribeBarcodeReader(Window, OnBarcodeDataRead);
            _subscribedToBarcodeReader = true;
        }
    }
}
