/*
 * Hosts the new-customer dialog: it creates its view model with the account's email and phone and
 * parents itself to the active POS window. It routes the on-screen keyboard to whichever text box
 * has focus and passes Cancel and Done to the view model, which decides whether the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syrator.Windows;
using Pos.Hardware.Devices;
using Pos.Loyalty.Core;
using Pos.Windows;


namespace Pos.Loyalty.Fenletec2
{
    /// <summary>
    /// Interaction logic for FenletecCreateNewUserWindow.xaml
    /// </summary>
    public partial class FenletecCreateNewUserWindow : PosBaseWindow
    {

        #region Fields
        /// <summary>
        /// Casts the DataContext set in the constructor, so it is valid only while that context is
        /// this view model.
        /// </summary>
        public FenletecCreateNewUserViewModel ViewModel
        {
            get { return (FenletecCreateNewUserViewModel)DataContext; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Uses an empty account, so both contact fields start with that object's default values.
        /// </summary>
        public FenletecCreateNewUserWindow() : this(new LoyaltyAccountInfo()) { }

        public FenletecCreateNewUserWindow(LoyaltyAccountInfo accountInfo)
        {
            InitializeComponent();
            var viewModel = new FenletecCreateNewUserViewModel
            {
                Window = this,
                EmailAddress = accountInfo.EmailAddress,
                PhoneNumber = accountInfo.PhoneNumber

            };
            DataContext = viewModel;
            Loaded += OnLoaded;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Skipped in the designer, where no POS window is active. With an expanded
                // keyboard, the dialog is widened to match its owner.
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
                if (HasExpandedKeyboard && (Owner != null))
                {
                    Width = Owner.ActualWidth;
                }
            }
        }
        #endregion

        /// <summary>
        /// Releases the barcode reader on close. This window never subscribes one.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The keyboard types into the first-name box until another box takes focus; the
            // GotKeyboardFocus handlers below then move its target.
            _keyboard.TextBox = _firstNameTextBox;
            _keyboard.CancelButton.Click += (s, e1) => ViewModel.OnKeyboardCancelClick();
            _keyboard.DoneButton.Click += (s, e1) => ViewModel.OnKeyboardDoneClick();
        }

        /// <summary>
        /// Each focus handler points the shared keyboard at the box that just took focus, so keys
        /// go where the cursor is.
        /// </summary>
        private void _PhoneNumberTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyboard.TextBox = _PhoneNumberTextBox;
        }

        private void _firstNameTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyboard.TextBox = _firstNameTextBox;
        }

        private void _lastNameTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyboard.TextBox = _lastNameTextBox;
        }

        private void _emailAddressTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _keyboard.TextBox = _emailAddressTextBox;
        }
    }
}
