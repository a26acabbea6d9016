namespace Pos.Loyalty.Generic
{
    using Pos.Hardware.Devices;
    using Pos.Windows;
    using Pos.Windows.Controls;
    using Pos.Windows.ViewModels;

    /// <summary>
    ///     The view model for the get offer code dialog
    /// </summary>
    public class GenericGetOfferCodeDialogViewModel : DialogViewModel
    {
        private string _offerCode;
        private bool _subscribedToBarcodeReader;

        /// <summary>
        ///     Initializes a new instance of the <see cref="GenericGetOfferCodeDialogViewModel" /> class.
        /// </summary>
        public GenericGetOfferCodeDialogViewModel()
        {
            // The numeric pad and the barcode reader both write to OfferCode, so a scan replaces
            // digits typed earlier.
            NumericPadControlViewModel = new NumericPadControlViewModel();
            NumericPadControlViewModel.DigitPressed += OnNumericPadDigitPressed;
            // The second auxiliary button works as backspace.
            NumericPadControlViewModel.AuxiliaryButton2Pressed += OnBackButtonPressed;
        }

        /// <summary>
        ///     Gets the view model for the numeric pad control
        /// </summary>
        public NumericPadControlViewModel NumericPadControlViewModel { get; }

        /// <summary>
        ///     Gets or sets the actual value of the offer code
        /// </summary>
        public string OfferCode
        {
            get
            {
                return _offerCode;
            }

            set
            {
                // OK is re-evaluated only when the code text really changes.
                if (SetProperty(ref _offerCode, value))
                {
                    OnOfferCodeChanged();
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the OK command is executable.
        /// </summary>
        /// <param name="state">A parametrized command's parameter object; null for non-parametrized commands.</param>
        /// <returns>true if the OK command is executable, otherwise false.</returns>
        protected override bool CanExecuteOkCommand(object state)
        {
            // OK stays disabled while the code is null or empty.
            return !string.IsNullOrEmpty(OfferCode);
        }

        private void OnBackButtonPressed(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(OfferCode))
            {
                // Removes one character; nothing happens when the code is already empty.
                OfferCode = OfferCode.Substring(0, OfferCode.Length - 1);
            }
        }

        private void OnBarcodeDataRead(IBarcodeData data)
        {
            // An empty scan is ignored so a bad read does not clear a typed code.
            if (!string.IsNullOrEmpty(data.Data))
            {
                OfferCode = data.Data;
            }
        }

        /// <summary>
        ///     Called by the <see cref="CloseWindow" /> method before closing the window.
        /// </summary>
        protected override void OnClosing()
        {
            // The flag makes sure the unsubscribe matches an earlier subscribe, because
            // OnWindowSet may not have run before closing.
            if (_subscribedToBarcodeReader)
            {
                DeviceManager.UnsubscribeBarcodeReader();
            }
        }

        private void OnNumericPadDigitPressed(object sender, DigitPressedEventArgs e)
        {
            //// Typed offer codes are limited to 32 characters
            if (OfferCode is null || OfferCode.Length < 32)
            {
                // When OfferCode is null the concatenation starts from the digit alone.
                OfferCode += e.Digit;
            }
        }

        private void OnOfferCodeChanged()
        {
            RaiseCanExecuteOkCommandChanged();
        }

        /// <summary>
        ///     Called via the Window set in the base class after the Window is setup
        /// </summary>
        protected override void OnWindowSet()
        {
            // Subscribing needs the Window, so it waits until the base class has set it and not
            // the constructor.
            DeviceManager.SubscribeBarcodeReader(Window, OnBarcodeDataRead);
            _subscribedToBarcodeReader = true;
        }
    }
}
