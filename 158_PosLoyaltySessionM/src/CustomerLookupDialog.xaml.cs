/*
 * Dialog window for looking up a loyalty customer. It creates its own
 * SessionMCustomerLookupViewModel, starting in phone-number mode, and uses it as the DataContext.
 * At runtime it takes the active POS window as owner and copies that window's size and state. Once
 * loaded, it points the on-screen keyboard at the lookup text box and routes the keyboard's Done
 * and Cancel buttons to the view model's OK and Cancel commands. On close it unsubscribes the mag
 * stripe reader.
 */
using Pos.Hardware.Devices;
using Pos.Windows;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Loyalty.SessionM
{
    /// <summary>
    /// Interaction logic for CustomerLookupDialog.xaml
    /// </summary>
    public partial class CustomerLookupDialog : PosBaseWindow
    {
        #region Constructors

        public CustomerLookupDialog()
        {
            InitializeComponent();

            var viewModel = new SessionMCustomerLookupViewModel()
            {
                Window = this,
                IsLookupByPhoneNumber = true
            };

            DataContext = viewModel;

            Loaded += OnLoaded;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Owner is only assigned outside the designer, so the sizing block below does
                // nothing at design time.
                Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();

                if (HasExpandedKeyboard && (Owner != null))
                {
                    Width = Owner.ActualWidth;
                }
            }
            
            // Runs after the expanded-keyboard width, so when an owner exists this Width replaces
            // that ActualWidth value.
            if(Owner != null)
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// A plain cast, so it throws if DataContext is replaced with another type.
        /// </summary>
        public SessionMCustomerLookupViewModel ViewModel
        {
            get { return (SessionMCustomerLookupViewModel)DataContext; }
        }

        #endregion

        #region Methods
        
        protected override void OnClosed(EventArgs e)
        {
            DeviceManager.UnsubscribeMagStripeReader();
            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Done in Loaded rather than in the constructor; the keyboard's button handlers call
            // back into the view model.
            _keyboard.TextBox = _lookupTextTextBox;

            _keyboard.CancelButton.Click += (s, e1) => ViewModel.OnKeyboardCancelClick();

            _keyboard.DoneButton.Click += (s, e1) => ViewModel.OnKeyboardDoneClick();
        }
        #endregion
    }
}
