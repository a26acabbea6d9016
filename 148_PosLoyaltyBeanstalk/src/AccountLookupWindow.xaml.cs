/*
 * Lets a user look up one loyalty member by member number and choose it for the caller. The
 * constructor binds the view to the window itself and copies the active window's size and state.
 * The on-screen keyboard types into whichever text box last got focus. Search reads the
 * member-number field and runs the provider lookup under a wait dialog. It then publishes the
 * result through AccountsFound, whose setter raises PropertyChanged. OK closes with a true dialog
 * result only once an account is selected, and Escape closes with false.
 */
using Syrator.Windows;
using Pos.Loyalty.Beanstalk.Models;
using Pos.Loyalty.Beanstalk.Properties;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Exceptions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Pos.Loyalty.Beanstalk
{
    public partial class AccountLookupWindow : PosBaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Used by Search for the member lookup; the constructor rejects a null provider.
        /// </summary>
        private readonly BeanstalkLoyaltyProvider _beanstalkLoyaltyProvider;

        /// <summary>
        /// Starts as an empty list, so bindings have a value before the first search.
        /// </summary>
        private List<BeanstalkMember> _accountsFound = new List<BeanstalkMember>();
        
        public AccountLookupWindow(BeanstalkLoyaltyProvider beanstalkLoyaltyProvider)
        {
            _beanstalkLoyaltyProvider = beanstalkLoyaltyProvider.ArgumentNotNull("beanstalkLoyaltyProvider");

            this.InitializeComponent();
            // XAML bindings such as AccountsFound and SearchableFields resolve against this
            // window's own properties.
            this.DataContext = this;

            // There may be no active PosBaseWindow, so Owner can be null; that is why the size
            // copy below is guarded.
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            this.Loaded += OnLoaded;

            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }

            // Setting DialogResult to false closes the modal window as cancelled.
            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                    DialogResult = false;
            };

            // SearchableFields is an auto-property that raises no PropertyChanged, so replacing it
            // after the view binds would not refresh the view.
            this.SearchableFields = InitSearchableFields();
        }
        
        /// <summary>
        /// The Beanstalk results.
        /// </summary>
        public List<BeanstalkMember> AccountsFound
        {
            get { return _accountsFound; }
            // Only assigning a new list notifies; adding to the existing list in place does not.
            set
            {
                _accountsFound = value;
                this.OnPropertyChanged("AccountsFound");
            }
        }

        public List<AccountSearchableField> SearchableFields { get; set; }

        /// <summary>
        /// Read by OnOKButtonClick; while it is null, OK shows a prompt and the window stays open.
        /// </summary>
        public BeanstalkMember SelectedAccount { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        List<AccountSearchableField> InitSearchableFields()
        {
            return new List<AccountSearchableField>
            {
                new AccountSearchableField(AccountSearchableField.SearchableFieldType.MemberNumber)
            };
        }

        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The as-cast leaves TextBox null when the focused sender is not a TextBox.
            _keyboard.TextBox = sender as TextBox;
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            //there is no close button on accout lookup window
            _keyboard.DoneButton.Visibility = Visibility.Collapsed;
            _keyboard.CancelButton.Visibility = Visibility.Collapsed;
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.SelectedAccount == null)
            {
                PosClientMessageBox.Show(Properties.Resources.PleaseSelectAnAccount, MessageBoxButton.OK);
                return;
            }

            this.DialogResult = true;
        }

        protected void OnPropertyChanged(string name)
        {
            // Raises the event only when a handler is attached.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Runs as each field's text box loads; only the box bound to the first item takes focus.
        /// The count check keeps Items[0] from throwing on an empty list.
        /// </summary>
        private void OnSearchableFieldLoaded(object sender, RoutedEventArgs e)
        {
            if (_searchableFieldsItemsControl.Items.Count <= 0)
                return;

            // Set keyboard focus to the first searchable field by default
            if ((AccountSearchableField)((TextBox)sender).DataContext == _searchableFieldsItemsControl.Items[0])
                ((TextBox)sender).Focus();
        }

        private void OnSearchButtonClick(object sender, RoutedEventArgs e)
        {
            Search();
        }

        /// <summary>
        /// Of the MemberNumber fields, the last non-empty value wins. For example, a field holding
        /// "12345" makes memberIdentifier "12345"; an empty field stops with a prompt.
        /// </summary>
        private void Search()
        {
            var beanstalkResults = new BeanstalkMember();
            var searchResultsList = new List<BeanstalkMember>();

            string memberIdentifier = string.Empty;
            // Check member number
            foreach (var member in SearchableFields)
            {
                if (member.FieldType == AccountSearchableField.SearchableFieldType.MemberNumber
                    && !string.IsNullOrEmpty(member.Value))
                {
                    memberIdentifier = member.Value;
                }
            }

            // At least one field must be populated
            if (string.IsNullOrEmpty(memberIdentifier))
            {
                PosClientMessageBox.Show(Properties.Resources.PleaseEnterSearchValue, MessageBoxButton.OK);
                return;
            }

            try
            {
                // A ClientException from the lookup shows its message and returns before
                // AccountsFound is touched, so earlier results stay on screen.
                WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor,
                    () =>
                    {
                        beanstalkResults = _beanstalkLoyaltyProvider.LookupCustomer(memberIdentifier, false);
                    }, allowContinue: false);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message, MessageBoxButton.OK);
                return;
            }

            searchResultsList.Add(beanstalkResults);
            // Assigning a new list through the setter fires PropertyChanged so the results view
            // refreshes.
            this.AccountsFound = searchResultsList;
            this._noItemsFound.Visibility = this.AccountsFound.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
