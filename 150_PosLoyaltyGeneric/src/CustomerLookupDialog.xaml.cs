/*
 * Builds the customer lookup window and gives it a view model that starts in phone-number mode and
 * holds a reference back to this window. The window is then sized to match the active POS window.
 * Once the window is loaded, the on-screen keyboard is bound to the lookup text box, and its
 * Cancel and Done clicks are forwarded to the view model's cancel and OK handling.
 */
namespace Pos.Loyalty.Generic
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Syrator.Windows;
    using Pos.Windows;

    /// <summary>
    /// Customer lookup view
    /// </summary>
    public partial class CustomerLookupDialog : PosBaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerLookupDialog"/> class
        /// </summary>
        public CustomerLookupDialog()
        {
            InitializeComponent();

            var viewModel = new GenericCustomerLookupViewModel
            {
                Window = this,
                IsLookupByPhoneNumber = true
            };
            DataContext = viewModel;

            Loaded += OnLoaded;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The owner is only looked up outside the designer, so in design mode Owner stays
                // null and both sizing blocks are skipped.
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

                if (HasExpandedKeyboard && Owner != null)
                {
                    Width = Owner.ActualWidth;
                }
            }

            // This runs after the keyboard width adjustment, so whenever an owner exists its Width
            // replaces the ActualWidth set above. Height and window state also follow the owner.
            if (Owner != null)
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
        }

        /// <summary>
        /// Gets a cast version of the ViewModel
        /// </summary>
        public GenericCustomerLookupViewModel ViewModel
        {
            get
            {
                // The cast succeeds only while DataContext is still the view model assigned in the
                // constructor.
                return (GenericCustomerLookupViewModel)DataContext;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _keyboard.TextBox = _lookupTextTextBox;

            // These handlers are attached each time Loaded fires. Each click goes through the
            // ViewModel cast rather than a captured instance.
            _keyboard.CancelButton.Click += (s, e1) => ViewModel.OnKeyboardCancelClick();
            _keyboard.DoneButton.Click += (s, e1) => ViewModel.OnKeyboardDoneClick();
        }
    }
}
