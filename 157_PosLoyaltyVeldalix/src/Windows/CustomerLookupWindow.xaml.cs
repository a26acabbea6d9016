/*
 * Code-behind for the lookup window: it creates and binds the view model, takes the active POS
 * window as owner, and on load wires the keyboard to the text box and subscribes the barcode and
 * mag stripe readers, which it unsubscribes when closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Syrator.Windows;
using Pos.Hardware.Devices;
using Pos.Windows;

namespace Pos.Loyalty.VELDALIX.Windows
{
    /// <summary>
    /// Interaction logic for CustomerLookupWindow.xaml
    /// </summary>
    public partial class CustomerLookupWindow : PosBaseWindow
    {
        public CustomerLookupWindow()
        {
            InitializeComponent();

            var viewModel = new CustomerLookupViewModel { Window = this };

            DataContext = viewModel;

            Loaded += OnLoaded;

            // Outside the designer only, the owner is the active POS window, and with an expanded
            // keyboard the window takes the owner's width.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>(); 

                if (HasExpandedKeyboard && Owner != null)
                {
                    Width = Owner.ActualWidth;
                }
            }
        }

        /// <summary>
        /// Casts DataContext, so assigning a DataContext of another type would make this throw.
        /// </summary>
        public CustomerLookupViewModel ViewModel => (CustomerLookupViewModel)DataContext;

        protected override void OnClosed(EventArgs e)
        {
            // Reader subscriptions made in OnLoaded end here, before the base close handling runs.
            DeviceManager.UnsubscribeMagStripeReader();
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _keyboard.TextBox = _lookupTextTextBox;

            _keyboard.CancelButton.Click += (s, e1) => ViewModel.OnKeyboardCancelClick();
            _keyboard.DoneButton.Click += (s, e1) => ViewModel.OnKeyboardDoneClick();

            DeviceManager.SubscribeBarcodeReader(this, ViewModel.OnBarcodeRead);
            DeviceManager.SubscribeMagStripeReader(this, ViewModel.OnMagStripeRead);
        }

        #endregion //Events
    }
}
