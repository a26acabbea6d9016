/*
 * Builds the customer lookup window, gives its view model a back reference to the window, and
 * places the window over the active POS window. Once the window is loaded, it connects the
 * on-screen keyboard to the text box and to the view model's done and cancel handlers, and
 * subscribes the mag stripe reader, which closing unsubscribes.
 */
using System.ComponentModel;
using System.Windows;
using Pos.Hardware.Devices;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec
{
    public partial class FenletecCustomerLookupWindow : PosBaseWindow
    {
        public FenletecCustomerLookupViewModel ViewModel => (FenletecCustomerLookupViewModel)DataContext;

        public FenletecCustomerLookupWindow()
        {
            InitializeComponent();

            var viewModel = new FenletecCustomerLookupViewModel { Window = this };
            DataContext = viewModel;

            Loaded += OnLoaded;

            // In the designer no owner is looked up; otherwise the window widens to the owner's
            // width when the keyboard is expanded and an owner exists.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();

                if (HasExpandedKeyboard && Owner != null)
                    Width = Owner.ActualWidth;
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            DeviceManager.UnsubscribeMagStripeReader();
            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _keyboard.TextBox = _lookupTextTextBox;

            _keyboard.CancelButton.Click += (s, e1) =>
            {
                ViewModel.OnKeyboardCancelClick();
            };

            _keyboard.DoneButton.Click += (s, e1) =>
            {
                ViewModel.OnKeyboardDoneClick();
            };

            // Swipes are routed to the view model until OnClosed unsubscribes the reader.
            DeviceManager.SubscribeMagStripeReader(this, ViewModel.OnMagStripeRead);
        }
    }
}
