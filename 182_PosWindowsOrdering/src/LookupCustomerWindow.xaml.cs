/*
 * Customer lookup dialog. Typing in the search box arms a one-shot timer, and once typing pauses
 * the callback queries the client for matches on a timer thread, then sends the results back to
 * the UI through Update. A card swipe instead parses the track data and looks the customer up by
 * account number. The Edit and New buttons open EditCustomer dialogs and then refresh the list.
 * Done publishes the selection, adds TempCustomer's first phone and address if they are new, and
 * saves. _lockObject and _closed keep the timer callback from queuing UI work after OnClosed has
 * run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Geocoding;
using Pos.State;
using Syrator.Hardware.Msr;
using Syrator.Services;
using Pos.Hardware.Devices;
using Pos.Loyalty.Core;
using Pos.Windows.Exceptions;
using Pos.Windows.Service;
using Syrator.Windows;
using Pos.Windows.Interfaces;
using Syrator.Collections.Generic;
using Pos.Historical;
using Pos.Security;
using Pos.Settings;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Ordering
{
    public partial class LookupCustomerWindow : PosBaseWindow, IDisposable
    {
        public delegate void ProcessLoyaltyDataDelegate();
        /// <summary>
        /// Guards _closed and _timer so the timer callback and OnClosed cannot interleave between
        /// the closed check and queuing a UI update.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Each keystroke resets the timer, so a search runs only after the text has been unchanged
        /// for this long.
        /// </summary>
        private const int AutoSearchDelayMilliseconds = 800;
        /// <summary>
        /// Texts of one or two characters never start a search, and the previous results stay in
        /// the list.
        /// </summary>
        private const int AutoSearchMinimumCharacters = 3;
        private const int RowCountMax = 30;
        /// <summary>
        /// Used as placeholder text, and compared so that it is never passed on as real search
        /// input.
        /// </summary>
        private static readonly string DefaultSearchString = "Enter name, phone, email, or account number";   
        public bool CloseWhenNewCustomerCreated { set; get; }
        public string LookupText { get; set; }
        public MagStripeReader MagStripeReader { get; set; }
        public Customer SelectedCustomer { set; get; }
        public Customer TempCustomer { set; get; }
        public string Track1Data { get; set; }
        public string Track2Data { get; set; }
        /// <summary>
        /// Set while the placeholder is written back into the box, so that write does not cancel
        /// the timer or start a search of the placeholder itself.
        /// </summary>
        private bool _changingText = false;
        private bool _closed = false;
        /// <summary>
        /// Captured on the UI thread when the timer is armed, so the callback never reads the
        /// TextBox from the timer thread.
        /// </summary>
        private string _searchText;
        /// <summary>
        /// Created in the constructor with no due time, so it stays idle until SetTimer arms it.
        /// </summary>
        private Timer _timer;
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
        public CustomerFieldOptions RequiredFields { get; set; } = new CustomerFieldOptions();
        public CustomerFieldOptions VisibleFields { get; set; } = new CustomerFieldOptions();
        private ILoyaltyService _loyaltyService;
        public LookupCustomerWindow()
        {
            InitializeComponent();
            // Without a registered Syrator loyalty service, the default empty field options stay
            // in place and the Edit and New buttons are hidden in OnLoaded.
            var settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(false);
            _loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);
            // The provider name is compared with the lowercase enum name. The Syrator provider takes
            // its fields from its own options. Otherwise the future-ordering settings apply when
            // Syrator customers are allowed, and failing both, the empty default options stay.
            if (_loyaltyService?.LoyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower())
            {
                var providerOptions = (SyratorLoyaltyOptions)settings.Options.Loyalty.ProviderOptions;
                VisibleFields = providerOptions.CustomerDisplayFields;
                RequiredFields = providerOptions.InStoreRegistrationRequiredFields;
            }
            else if (_loyaltyService?.AllowSyratorCustomerUsage ?? false)
            {
                VisibleFields = settings.Options.FutureOrdering.CustomerDisplayFields;
                RequiredFields = settings.Options.FutureOrdering.CustomerRequiredFields;
            }

            // When there is an owner, the dialog takes the owner's size and window state.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
            DataContext = this;
            Loaded += OnLoaded;
            SelectedCustomer = null;
            // This constructor overload leaves the timer unscheduled until Change is called.
            _timer = new Timer(TimerCallback);
            _keyboard.ShowKeyboardShortcuts(true);
            _keyboard.DoneButton.Visibility = Visibility.Collapsed;
            _keyboard.CancelButton.Visibility = Visibility.Collapsed;
        }        

        private void OnButEditCustomer(object sender, RoutedEventArgs e)
        {
            if (m_listBox.SelectedItem == null)
            {
                return;
            }

            object result = m_listBox.SelectedItem;
            if (result != null)
            {
                LookupCustomerWindow lookupWindow = this;
                EditCustomer editCustomerWindow = new EditCustomer(result as Customer);
                editCustomerWindow.VisibleFields = VisibleFields;
                editCustomerWindow.RequiredFields = RequiredFields;
                editCustomerWindow.TempCustomer = TempCustomer;
                editCustomerWindow.Owner = lookupWindow;
                // After a successful edit, the current search text is looked up again, so the list
                // shows server data rather than the edited object.
                if (editCustomerWindow.ShowDialog() == true)
                {
                    CustomerDictionary customers = null;
                    try
                    {
                        customers = PosWindowsClient.ClientInterface.LookupCustomer(_txtValue.Text, RowCountMax);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message, MessageBoxButton.OK);
                        return;
                    }
                    Update(customers);
                }
            }
        }

        private void OnButNewCustomer(object sender, RoutedEventArgs e)
        {
            string accountNumber = string.Empty;
            var loyaltyOptions = ((LocationSettings)PosWindowsClient.ClientInterface).Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // When the provider requires a swipe, enrollment must finish before the new customer
            // form opens; cancelling enrollment abandons creation, and the swiped account number
            // seeds the form.
            if (loyaltyOptions != null && loyaltyOptions.RequireSwipeToCreateAccount)
            {
                var enrollNew = new EnrollNewCardWindow();
                enrollNew.Owner = this;
                enrollNew.IsLoyalty = true;
                if (!((bool)enrollNew.ShowDialog()))
                {
                    return;
                }

                accountNumber = enrollNew.AccountNumber;
            }

            EditCustomer editCustomerWindow = new EditCustomer(null);
            editCustomerWindow.Owner = this;
            editCustomerWindow.AccountNumber = accountNumber;
            // The placeholder is never passed as a search string; real typed text is, so the form
            // can be prefilled from it.
            editCustomerWindow.SearchString = _txtValue.Text != DefaultSearchString ? _txtValue.Text : string.Empty;
            editCustomerWindow.VisibleFields = VisibleFields;
            editCustomerWindow.RequiredFields = RequiredFields;
            editCustomerWindow.TempCustomer = TempCustomer;
            if ((bool)editCustomerWindow.ShowDialog())
            {
                if (editCustomerWindow.Customer != null)
                {
                    // Clearing triggers TextChanged, which restores the placeholder and empties
                    // the list synchronously. The Update that follows must come after it, or the
                    // new customer would be wiped from the list.
                    _txtValue.Clear();
                    CustomerDictionary customers = new CustomerDictionary();
                    customers.Add(editCustomerWindow.Customer.Id, editCustomerWindow.Customer);
                    // A single entry is auto-selected by Update, so OnDone below picks the new
                    // customer. fromSearch false keeps the no-customers label hidden.
                    Update(customers, false);
                    if (CloseWhenNewCustomerCreated)
                    {
                        OnDone(null, null);
                    }
                }
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Closes with a true result and does not touch SelectedCustomer.
            DialogResult = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            // After this block, a callback either sees _closed and does nothing, or has already
            // queued its update.
            lock (_lockObject)
            {
                _closed = true;
                _timer.Dispose();
                _timer = null;
            }

            // Releases the reader subscription taken in OnLoaded.
            DeviceManager.UnsubscribeMagStripeReader();
            base.OnClosed(e);
        }

        private void OnDone(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the dialog still closes with a true result and
            // SelectedCustomer keeps its prior value.
            if (m_listBox.SelectedItem != null)
            {
                SelectedCustomer = (Customer)m_listBox.SelectedItem;
                if (TempCustomer != null)
                {
                    bool needsUpdate = false;
                    // Only TempCustomer's first phone number is checked. It is added when the
                    // selected customer lacks it; for example, temp phone X not on the selected
                    // customer means X is added and a save is needed.
                    if (TempCustomer.PhoneNumbers.Any() && SelectedCustomer.PhoneNumbers.GetByPhoneNumber(TempCustomer.PhoneNumbers.First()) == null)
                    {
                        SelectedCustomer.PhoneNumbers.Add(TempCustomer.PhoneNumbers.First());
                        needsUpdate = true;
                    }

                    if (TempCustomer.Addresses.Any() && SelectedCustomer.Addresses.GetByAddress(TempCustomer.Addresses.First()) == null)
                    {
                        SelectedCustomer.Addresses.Add(TempCustomer.Addresses.First());
                        needsUpdate = true;
                    }

                    if (needsUpdate)
                    {
                        // On failure the message is shown and the dialog stays open.
                        // SelectedCustomer is already set and its in-memory lists already changed.
                        try
                        {
                            PosWindowsClient.ClientInterface.UpdateCustomer(SelectedCustomer);
                        }
                        catch (ClientException ex)
                        {
                            PosClientMessageBox.Show(ex.Message, MessageBoxButton.OK);
                            return;
                        }
                    }
                }
            }
            DialogResult = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            DeviceManager.SubscribeMagStripeReader(this, OnReadMagStripe);
            // The placeholder is written before TextChanged is hooked further down, so it does not
            // start a search.
            _txtValue.Text = DefaultSearchString;
            _keyboard.TextBox = _txtValue;
            _keyboard.CancelButton.Click += OnCancel;
            _keyboard.DoneButton.Click += OnDone;
            // Enter behaves like Done, and Escape closes with a false result.
            KeyDown += (object o, KeyEventArgs k) => { if (k.Key == Key.Enter) OnDone(null, null); };
            KeyDown += (object o, KeyEventArgs k) => { if (k.Key == Key.Escape) DialogResult = false; };
            if (Owner != null)
            {
                Title = Ordering.Resources.EditorCaptions.CustomerLookup;
            }
            _txtValue.SelectAll();
            _txtValue.Focus();
            _txtValue.TextChanged += txtValue_TextChanged;
            // This runs after the handler is attached, so a preset text of three or more
            // characters goes through the normal delayed search. A preset equal to the placeholder
            // becomes empty text, which restores the placeholder.
            if (!String.IsNullOrEmpty(LookupText))
            {
                _txtValue.Text = LookupText != DefaultSearchString ? LookupText : string.Empty;
            }

            var visibility = System.Windows.Visibility.Collapsed;
            // Same provider test as in the constructor. Edit and New appear only when field
            // options were taken from Syrator settings.
            if (_loyaltyService?.LoyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower() ||
                (_loyaltyService?.AllowSyratorCustomerUsage ?? false))
            {
                visibility = System.Windows.Visibility.Visible;
            }
            _editCustomerButton.Visibility = visibility;
            _newCustomerButton.Visibility = visibility;
        }
        internal void OnReadMagStripe(IMagStripeData data)
        {
            // Tracks are stored on the window and read later by ProcessLoyaltyData through the
            // dispatcher.
            Track1Data = data.Track1;
            Track2Data = data.Track2;
            ProcessLoyaltyCardData();
        }

        public void ProcessLoyaltyCardData()
        {
            // Queues the card lookup onto the window's dispatcher, so parsing, lookup and list
            // updates run on the UI thread after this call returns.
            Dispatcher.BeginInvoke(new ProcessLoyaltyDataDelegate(ProcessLoyaltyData));
        }

        private void ProcessLoyaltyData()
        {
            OrderingUIHelper.ParseLoyaltyCardData(Track1Data, Track2Data, out string accountNumber, out string name, out string loyaltyNumber);
            Customer customer = null;
            //search on this cards account number
            CustomerDictionary customers = new CustomerDictionary();
            try
            {
                customer = CustomerService.GetByAccountNumber(accountNumber, true);
            }
            catch (ClientException exc)
            {
                PosClientMessageBox.Show(exc.Message, MessageBoxButton.OK);
                return;
            }

            // An unknown card clears the box, which also cancels any pending typed search. It then
            // shows an empty list with the no-customers label, followed by the not-enrolled
            // message.
            if (customer == null)
            {
                _txtValue.Clear();
                Update(customers);
                PosClientMessageBox.Show(Ordering.Resources.UserMessages.CardNotEnrolled2, MessageBoxButton.OK);
            }
            else
            {
                // Writing the account number triggers TextChanged. At three or more characters
                // this arms a delayed text search, while the immediate Update shows the card's
                // customer.
                _txtValue.Text = customer.AccountNumber;
                customers.Add(customer.Id, customer);
                Update(customers);
            }
        }

        private void SetTimer(int dueTime)
        {
            // The period is always infinite, so the timer fires at most once per arming. A due
            // time of Timeout.Infinite cancels a pending search.
            _timer.Change(dueTime, Timeout.Infinite);
        }

        private void TimerCallback(object state)
        {
            // An early exit avoids a network call after close. The check is repeated under the
            // lock because the window may close while the lookup is running.
            if (_closed)
            {
                return;
            }

            CustomerDictionary customers = null;
            try
            {
                customers = PosWindowsClient.ClientInterface.LookupCustomer(_searchText, RowCountMax);
                lock (_lockObject)
                {
                    if (!_closed)
                    {
                        DispatcherService.BeginInvoke(() =>
                        {
                            Update(customers);
                        });
                    }
                }
            }
            catch (ClientException)
            {
                // A failed lookup closes the dialog only when there is no data center connection
                // and the heartbeat service reports unhealthy. In every other case the
                // ClientException is dropped and the list is left as it was.
                if (!((PosWindowsClient)OrderingClient.Instance).PrimaryConnection.IsConnectedToDataCenter)
                {
                    if (Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>()?.IsHealthy == false)
                    {
                        lock (_lockObject)
                        {
                            if (!_closed)
                            {
                                DispatcherService.BeginInvoke(() =>
                                {
                                    PosClientMessageBox.Show(Ordering.Resources.UserMessages.RegisterOfflineNoSearchForCustomers, MessageBoxButton.OK);
                                    DialogResult = false;
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any other failure is logged, and the list keeps its previous contents.
                var msg = "Unhandled exception searching customers";
                Logger.LogCritical(exc, msg);
            }
        }

        private void txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_changingText)
            {
                return;
            }

            _noCustomersFound.Visibility = Visibility.Collapsed;
            // Every real edit cancels a pending search before deciding whether to arm a new one.
            SetTimer(Timeout.Infinite);
            if (_txtValue.Text.Length == 0)
            {
                // Deferred through the dispatcher so the write happens after this handler returns.
                // _changingText makes that write skip this handler, and SelectAll lets the next
                // keystroke replace the placeholder.
                DispatcherService.BeginInvoke(() =>
                {
                    _changingText = true;
                    _txtValue.Text = DefaultSearchString;
                    _changingText = false;
                    _txtValue.Foreground = Brushes.Gray;
                    _txtValue.SelectAll();
                });
                // Empties the list. fromSearch false keeps the no-customers label hidden for empty
                // input.
                Update(new CustomerDictionary(), false);
            }
            else if (_txtValue.Text.Length >= AutoSearchMinimumCharacters)
            {
                _searchText = _txtValue.Text;
                SetTimer(AutoSearchDelayMilliseconds);
            }
        }

        /// <summary>
        /// Null customers leave the list untouched. When fromSearch is true, a null or empty result
        /// shows the no-customers label. Exactly one result is auto-selected, so Done or Enter
        /// picks it without a tap.
        /// </summary>
        public void Update(CustomerDictionary customers, bool fromSearch = true)
        {
            if (customers != null)
            {
                var itemCollectionViewSource = (CollectionViewSource)FindResource("OrderListViewSource");
                if (itemCollectionViewSource != null)
                {
                    // The view is bound to the dictionary's values, and Refresh re-applies any
                    // sorting or grouping declared on the source.
                    itemCollectionViewSource.Source = customers.Values;
                    itemCollectionViewSource.View.Refresh();
                    if (customers.Values.Count == 1)
                    {
                        m_listBox.SelectedIndex = 0;
                    }
                    _noCustomersFound.Visibility = Visibility.Collapsed;
                }
            }

            if (fromSearch && customers.IsNullOrEmpty())
            {
                _noCustomersFound.Visibility = Visibility.Visible;
            }
        }
    }
}
