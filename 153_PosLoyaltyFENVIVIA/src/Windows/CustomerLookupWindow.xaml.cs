/*
 * Window where a member number is entered on an on-screen keyboard or read from a card swiper or
 * barcode scanner. It creates its own lookup view model and points it back at this window. On load
 * it wires the keyboard buttons and device callbacks to the view model. On close it unsubscribes
 * both readers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Pos.Hardware.Devices;
using Pos.Windows;

namespace Pos.Loyalty.FENVIVIA.Windows
{
    /// <summary>
    /// Interaction logic for CustomerLookupWindow.xaml
    /// </summary>
    public partial class CustomerLookupWindow
    {
        public CustomerLookupViewModel ViewModel => (CustomerLookupViewModel)DataContext;

        public CustomerLookupWindow()
        {
            InitializeComponent();

            var viewModel = new CustomerLookupViewModel
            {
                Window = this
            };

            DataContext = viewModel;

            Loaded += OnLoaded;

            if (DesignerProperties.GetIsInDesignMode(this)) return;

            Owner = (Window)Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();

            // Width follows the owner only when the expanded keyboard is used and an owner was
            // found.
            if (HasExpandedKeyboard && Owner != null)
            {
                this.Width = Owner.ActualWidth;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Reader subscriptions are removed on close, so scans stop reaching this window's view
            // model after it is gone.
            DeviceManager.UnsubscribeMagStripeReader();
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Wiring waits for Loaded, when the keyboard and text box from the XAML exist.
            _keyboard.TextBox = _lookupTextTextBox;

            _keyboard.CancelButton.Click += (s, e1) =>
            {
                ViewModel.OnKeyboardCancelClick();
            };

            _keyboard.DoneButton.Click += (s, e1) =>
            {
                ViewModel.OnKeyboardDoneClick();
            };

            DeviceManager.SubscribeBarcodeReader(this, ViewModel.OnBarcodeRead);

            DeviceManager.SubscribeMagStripeReader(this, ViewModel.OnMagStripeRead);
        }
    }
}
