using System;
using System.ComponentModel;
using System.Windows;
using Syrator.Windows;
using Pos.Hardware.Devices;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec2
{
    /// <summary>
    /// Interaction logic for FenletecCustomerLookupWindow.xaml
    /// </summary>
    public partial class FenletecCustomerLookupWindow : PosBaseWindow
    {

        #region Fields
        public FenletecCustomerLookupViewModel ViewModel
        {
            get { return (FenletecCustomerLookupViewModel)DataContext; }
        }
        #endregion

        #region Constructor
        public FenletecCustomerLookupWindow()
        {
            InitializeComponent();
            var viewModel = new FenletecCustomerLookupViewModel
            {
                Window = this,
                LookupText = "",			// default to empty string instead of null
            };

            DataContext = viewModel;
            Loaded += OnLoaded;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The window takes the active POS window as its owner and, with an expanded
                // keyboard, matches its width. This is skipped at design time.
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
                if (HasExpandedKeyboard && (Owner != null))
                {
                    Width = Owner.ActualWidth;
                }
            }
        }
        #endregion
        /// <summary>
        /// Pairs with the subscribe call in OnLoaded so that the reader is released when the dialog
        /// closes. Base OnClosed is then called.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _keyboard.TextBox = _lookupTextTextBox;
            _keyboard.CancelButton.Click += (s, e1) => ViewModel.OnKeyboardCancelClick();
            _keyboard.DoneButton.Click += (s, e1) => ViewModel.OnKeyboardDoneClick();
            // Barcode scans are routed to the view model, which accepts them only in phone mode.
            DeviceManager.SubscribeBarcodeReader(this, ViewModel.OnBarcodeRead);
        }
    }
}
