/*
 * Runs the dialog in which staff set up a future or delivery order for the current order:
 * customer, pickup date and time, destination, delivery address and phone. The constructor builds
 * the destination list, the collection views and the caller-ID lines. OnLoaded then seeds the
 * pickup time, restores customer and delivery data from the current order, and sets which panels
 * are visible. Lookup, edit and caller-ID actions all end in CustomerSelected, which fills the
 * fields and loads the customer's past orders. The Edit, Save and Repeat buttons each run
 * ProcessParameters, then SetOrderDestination, then HandleDeliveryOrder for delivery, before
 * setting Result and DialogResult; Save adds payment, till, deposit and item checks. The pickup
 * time is split between _pickUpTime (time of day) and the date held in _customDate.Tag, and the
 * PickUpTime getter combines the two.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Syrator.Collections.Generic;
using Syrator.Services;
using Syrator.Windows;
using Pos.Exceptions;
using Pos.GeoCoding;
using Pos.Historical;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Models;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Service;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for NewFutureOrderWindow.xaml
    /// </summary>
    public partial class NewFutureOrderWindow : PosBaseWindow
    {
        #region Enums
        /// <summary>
        /// Tells the caller how the dialog closed. Cancel has the underlying value 0, so Result
        /// reads Cancel until a handler assigns another value. That includes closing with Escape,
        /// which sets only DialogResult.
        /// </summary>
        public enum NewFutureOrderWindowResult
        {
            Cancel,
            EditOrder,
            SaveOrder,
            None
        }
        #endregion

        #region Constants
        /// <summary>
        /// Passed as the count argument to GetHistoricalOrders, so it caps how many past orders the
        /// orders panel can list.
        /// </summary>
        private const byte HISTORICAL_ORDER_DISPLAY_COUNT = 5;
        /// <summary>
        /// Indent that goes before each modifier row in the past-orders list. AddModifiers adds it
        /// once more for each level of nesting, so a modifier of a modifier is indented by six
        /// spaces.
        /// </summary>
        const string SPACES = "   ";
        #endregion

        #region Private Members
        /// <summary>
        /// View over _customerAddresses that feeds the address combo. The list is a plain List and
        /// raises no change notices, so every Clear or AddRange on it must be followed by
        /// View.Refresh() before the combo shows the change.
        /// </summary>
        private readonly CollectionViewSource _addressesSource;

        private readonly List<CustomerAddress> _customerAddresses = new List<CustomerAddress>();

        /// <summary>
        /// Rows shown in the past-orders list, built by UpdatePastOrders. Like _customerAddresses,
        /// it is a plain list, so _ordersSource.View.Refresh() has to run after it changes.
        /// </summary>
        private readonly List<CustomerOrder> _customerOrders = new List<CustomerOrder>();

        private readonly IClientInterface _clientInterface;
        /// <summary>
        /// Address text box that the on-screen keyboard is editing at the moment. It is set when an
        /// address field is pressed, moved by the Next and Prev buttons, and written to live by
        /// OnKeyboardAddressChanged.
        /// </summary>
        private TextBox _currentAddressTextBox;

        /// <summary>
        /// Full historical orders keyed by order Id, filled alongside _customerOrders. The Repeat
        /// button finds the order to copy here through the Id stored on the clicked CustomerOrder
        /// row.
        /// </summary>
        private readonly Dictionary<long, HistoricalOrder> _historicalOrders = new Dictionary<long, HistoricalOrder>();

        /// <summary>
        /// When true, ProcessParameters skips both the "time is in the past" check and the
        /// business-hours and exception-date checks. It is set by the ASAP choice in the time
        /// picker and, unconditionally, by OnLoaded.
        /// </summary>
        private bool _isAsapOrder;

        /// <summary>
        /// Created anew on every press of a text field in OnPreviewMouseDown. The Next/Prev
        /// handlers and OnKeyboardAddressChanged work on whichever instance is currently showing.
        /// </summary>
        private ModalKeyboard _keyboard;

        private DataTemplate _keyboardTitleTemplate;

        private readonly CollectionViewSource _ordersSource;

        /// <summary>
        /// DateTime.MinValue means "no pickup time chosen yet". OnLoaded and
        /// OnPromiseTimeButtonClick test for that value before falling back to the ASAP time. Only
        /// the hour and minute of this field reach PickUpTime.
        /// </summary>
        private DateTime _pickUpTime = DateTime.MinValue;

        private Customer _selectedCustomer;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        #endregion

        #region Public Properties
        public string CustomerEmail
        {
            get
            {
                return _email.Text;
            }
            set
            {
                _email.Text = value;
            }
        }

        public string CustomerFullName
        {
            get
            {
                return _customerName.Text;
            }
            set
            {
                _customerName.Text = value;
            }
        }

        public string CustomerPhone
        {
            get
            {
                return _customerPhoneTextBox.Text;
            }
            set
            {
                _customerPhoneTextBox.Text = value;
            }
        }

        public DestinationModel Destination
        {
            get
            {
                // Returns null for no selection or for a selected item that is not a
                // DestinationModel. Many callers dereference the result, so they rely on
                // ProcessParameters having rejected a null destination first.
                return _destinationsListBox.SelectedItem is DestinationModel ? _destinationsListBox.SelectedItem as DestinationModel : null;
            }
            set
            {
                // A null value leaves the current selection as it is instead of clearing it.
                if (value == null)
                {
                    return;
                }

                // ItemsSource is the List<DestinationModel> assigned in InitDestinationLane. The
                // match is by Id, not by reference, so a model built elsewhere still selects the
                // list's own instance. If no Id matches, the selection does not change.
                foreach (var destinationModel in ((IEnumerable<DestinationModel>)_destinationsListBox.ItemsSource))
                {
                    if (destinationModel.Id == value.Id)
                    {
                        _destinationsListBox.SelectedItem = destinationModel;
                        break;
                    }
                }
            }
        }

        public DateTime PickUpTime
        {
            get
            {
                // The date comes from the custom-date button's Tag, which holds either a
                // ClientDateTime (set by OnCustomDateClick and UpdatedDateTime) or a DateTime (set
                // early in OnLoaded). The hour and minute come from _pickUpTime, and seconds are
                // always zero. For example, a Tag for tomorrow and _pickUpTime at 17:45 give
                // tomorrow at 17:45:00. If the Tag holds neither type, today is used.
                if (_settings.Options.FutureOrdering.AllowFutureDateOrdering)
                {
                    var date = DateTime.Now;
                    if (_customDate.Tag is ClientDateTime)
                    {
                        date = ((ClientDateTime)_customDate.Tag).Date;
                    }
                    else if (_customDate.Tag is DateTime)
                    {
                        date = (DateTime)_customDate.Tag;
                    }
                    return new DateTime(date.Year, date.Month, date.Day, _pickUpTime.Hour, _pickUpTime.Minute, 0);
                }
                // When future-date ordering is switched off, the stored date is ignored and the
                // result is always today at the chosen time.
                return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _pickUpTime.Hour, _pickUpTime.Minute, 0);
            }
            set
            {
                // The whole value is stored, but the getter reads only its hour and minute. The
                // date shown to the user therefore has to be put into _customDate.Tag separately,
                // which UpdatedDateTime does.
                _pickUpTime = value;
            }
        }

        public NewFutureOrderWindowResult Result { get; set; }

        public Customer SelectedCustomer
        {
            get
            {
                return _selectedCustomer;
            }
            set
            {
                // The buttons update only when a different instance is assigned. Assigning the
                // same customer again does nothing, while assigning null disables the Clear and
                // Edit buttons.
                if (!ReferenceEquals(value, _selectedCustomer))
                {
                    _selectedCustomer = value;
                    _customerClearBtn.IsEnabled = _customerEditBtn.IsEnabled = _selectedCustomer != null;
                }
            }
        }
        #endregion

        #region Events
        public NewFutureOrderWindow(IClientInterface clientInterface)
        {
            _clientInterface = clientInterface;
            _settings = clientInterface.Settings;
            _state = clientInterface.State;

            // InitializeComponent must run first, because InitDestinationLane and the lines below
            // use the named controls created from the XAML.
            InitializeComponent();

            InitDestinationLane();

            Loaded += OnLoaded;
            KeyDown += (object o, KeyEventArgs k) =>
            {
                if (k.Key == Key.Escape)
                {
                    // Escape closes the dialog as a cancel without touching Result, so the caller
                    // sees the enum's default, Cancel.
                    DialogResult = false;
                }
            };

            // The dialog takes on the active POS window's size and window state so that it covers
            // that window. With no active window, it keeps the size set in its XAML.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }

            _ordersSource = new CollectionViewSource
            {
                Source = _customerOrders
            };

            _ordersListBox.ItemsSource = _ordersSource.View;

            _addressesSource = new CollectionViewSource { Source = _customerAddresses };
            _addressesComboBox.ItemsSource = _addressesSource.View;

            // Phone-line buttons appear only when a caller-ID model is configured. Null lines are
            // skipped. Lines are added in the order the PhoneLines dictionary yields them, and the
            // loop stops after the line whose LineNumber equals the configured LineCount.
            if (_settings.Options.System.CallerId.Model != CallerIdModel.None)
            {
                _phonesPanel.Visibility = Visibility.Visible;

                var phoneLines = new List<PhoneModel>();

                foreach (var phoneLine in _state.PhoneLines.Values)
                {
                    if (phoneLine != null)
                    {
                        phoneLines.Add(new PhoneModel(phoneLine));

                        if (phoneLine.LineNumber == _settings.Options.System.CallerId.LineCount)
                        {
                            break;
                        }
                    }
                }

                _phoneLinesList.ItemsSource = phoneLines;
            }
        }

        #region Helper Methods
        /// <summary>
        /// Flattens a modifier tree into indented display rows under an item. Each modifier becomes
        /// one row with its price and a quantity of 0, directly after its parent. If its modifier
        /// code is not the default code, the code name goes in front of the description, giving for
        /// example "   &lt;code name&gt; &lt;description&gt;". Child modifiers then follow, one
        /// indent deeper.
        /// </summary>
        void AddModifiers(string spaces, HistoricalOrderItemModifiers modifiers, ObservableCollection<CustomerOrder.CustomerOrderItem> items)
        {
            foreach (var modifier in modifiers)
            {
                var name = modifier.Description;

                if (modifier.ModifierCodeId != Pos.ModifierCode.Default.Id)
                {
                    name = _settings.ModifierCodes.GetById(modifier.ModifierCodeId).Name + ' ' + name;
                }

                items.Add(new CustomerOrder.CustomerOrderItem(spaces + name, modifier.Price, 0));

                if (modifier.Modifiers != null && modifier.Modifiers.Any())
                {
                    AddModifiers(spaces + NewFutureOrderWindow.SPACES, modifier.Modifiers, items);
                }
            }
        }

        /// <summary>
        /// Decides whether two past-order items count as the same line for display grouping. They
        /// must match on item Id, note, price, units, modifier count and, last, modifier contents
        /// via CompareModifiers. Comparing the counts first avoids the deeper comparison for trees
        /// of different sizes.
        /// </summary>
        private bool AreOrderItemsEqual(HistoricalItem first, HistoricalItem second)
        {
            if (first.ItemId != second.ItemId)
            {
                return false;
            }

            if (first.Note != second.Note)
            {
                return false;
            }

            if (first.Price != second.Price)
            {
                return false;
            }

            if (first.Units != second.Units)
            {
                return false;
            }

            if (first.Modifiers.Count != second.Modifiers.Count)
            {
                return false;
            }

            if (!first.CompareModifiers(first.Modifiers, second.Modifiers))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks moving the pickup time onto a future business date while the current order still
        /// has any payment that is not deleted. In that case it shows a message and returns false.
        /// Pickup times that the state does not treat as a future date are always allowed.
        /// </summary>
        private bool CanChangePickupTime(DateTime newPickupTime)
        {
            var order = OrderController.OrderManager.CurrentOrder;
            if (_state.IsOrderPickupTimeForFutureDate(newPickupTime, true))
            {
                // Check for payments.
                if (order.Payments.Any(i => !i.Deleted))
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.RemovePayments);
                    return false;
                }
            }
            return true;
        }

        private void CustomerPhoneCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the chosen number, with its extension, into the hidden phone text box. That
            // text box is what GetTempCustomer and the delivery code read, even when the combo is
            // the visible control. Clearing the selection empties the text.
            var item = _customerPhoneCombo.SelectedItem as CustomerPhoneNumber;

            if (item == null)
            {
                _customerPhoneTextBox.Text = string.Empty;
                return;
            }

            _customerPhoneTextBox.Text = item.FormattedPhoneNumberWithExtension;
        }

        /// <summary>
        /// Loads a chosen customer into the form. The order of steps matters. SelectedCustomer is
        /// assigned first, because the restore helpers read it. GetTempCustomer then captures the
        /// phone and address the user had typed or selected before the fields are overwritten. The
        /// restore helpers can then re-select the matching entry in the new customer's lists
        /// instead of defaulting. A null customer only clears the selection and leaves all fields
        /// as they are.
        /// </summary>
        private void CustomerSelected(Customer customer)
        {
            SelectedCustomer = customer;

            if (customer == null)
            {
                return;
            }

            var tempCustomer = GetTempCustomer();

            _customerName.Text = customer.FullName;

            // An existing email is kept when the customer record has none. Name and email are then
            // locked, so they stay read-only until Clear is pressed.
            if (!string.IsNullOrEmpty(customer.EmailAddress))
            {
                _email.Text = customer.EmailAddress;
            }

            _email.IsEnabled = false;
            _customerName.IsEnabled = false;

            var phoneNumbers = customer.PhoneNumbers;

            // RestoreCustomerPhoneSelection falls back to First() on the customer's list, so it is
            // only called when that list is non-empty.
            if (phoneNumbers.Count > 0)
            {
                _customerPhoneCombo.ItemsSource = phoneNumbers;

                RestoreCustomerPhoneSelection(tempCustomer.PhoneNumbers.FirstOrDefault());
            }
            else
            {
                _customerPhoneCombo.ItemsSource = null;
            }

            UpdatePhoneNumberVisibility();
            UpdatePastOrders();

            // The same pattern applies to addresses: clear, refill, refresh the view, then restore
            // the selection. The restore runs only when there is at least one address, for the
            // same First() reason as phones.
            _customerAddresses.Clear();

            var addresses = customer.Addresses;

            if (addresses.Count > 0)
            {
                _customerAddresses.AddRange(addresses);
                _addressesSource.View.Refresh();

                RestoreCustomerAddressSelection(tempCustomer.Addresses.FirstOrDefault());
            }
            else
            {
                _addressesSource.View.Refresh();
            }

            UpdateAddressVisibility();
        }

        /// <summary>
        /// Pre-fills city, state and zip from location defaults, but only into fields that are
        /// empty and only while the address line-1 box has Visible set. Text the user has already
        /// typed is never overwritten.
        /// </summary>
        private void DefaultAddress()
        {
            if (_txtAddress1.Visibility != Visibility.Visible)
            {
                return;
            }
            if (string.IsNullOrEmpty(_txtCity.Text))
            {
                _txtCity.Text = OptionsHelper.GetDefaultCustomerCity(_settings);
            }
            if (string.IsNullOrEmpty(_txtState.Text))
            {
                _txtState.Text = OptionsHelper.GetDefaultCustomerState(_settings);
            }
            if (string.IsNullOrEmpty(_txtZip.Text))
            {
                _txtZip.Text = OptionsHelper.GetDefaultCustomerZip(_settings);
            }
        }

        /// <summary>
        /// The earliest pickup is the location's current time plus the larger of the lead and prep
        /// minutes. For example, with a lead of 20 and a prep of 35, the result is now + 35
        /// minutes.
        /// </summary>
        private DateTime GetASAPTime()
        {
            var asap = Math.Max(GetLeadMinutes(), GetPrepMinutes());
            var currentTime = _settings.Options.Location.GetCurrentTime();
            return currentTime.AddMinutes(asap);
        }

        /// <summary>
        /// With a current order, lead minutes are calculated for that order by the data set.
        /// Without one, the configured FutureOrderLeadTime is used.
        /// </summary>
        private int GetLeadMinutes()
        {
            var dataSet = _clientInterface.GetDataSet();

            var order = OrderController.OrderManager.CurrentOrder;
            int lead;
            if (order != null)
            {
                lead = dataSet.CalculateLeadMinutes(order);
            }
            else
            {
                lead = dataSet.FutureOrderLeadTime;
            }
            return lead;
        }

        /// <summary>
        /// Rebuilds an order-item modifier tree from a past order's modifiers for the Repeat
        /// feature. Any modifier whose menu item is missing, inactive or deleted is dropped
        /// together with its whole subtree, and itemSkipped is set. The flag is only ever set to
        /// true, never reset, so one flag shared across all items of an order reports whether
        /// anything was dropped.
        /// </summary>
        private OrderItemModifiers GetModifiersRecursively(HistoricalOrderItemModifiers modifiers, ref bool itemSkipped)
        {
            var settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(false);
            var orderItemModifiers = new OrderItemModifiers();
            var itemHelper = new ItemHelper(settings);
            foreach (var modifier in modifiers)
            {
                // Make sure the item from the historical order is still active in the menu
                var modifierItem = settings.Items.GetById(modifier.ItemId);
                if (modifierItem == null || !modifierItem.Active || modifierItem.IsDeleted)
                {
                    itemSkipped = true;
                    continue;
                }

                // The description comes from the current menu item's name, not the stored
                // historical description. The price is looked up again through ItemHelper for the
                // currently selected destination at the current time, so repeated modifiers carry
                // today's prices. This reads Destination.Id, so a destination must already be
                // selected.
                var currentModifier = new OrderItemModifier
                {
                    Description = modifierItem.Name,
                    Id = modifier.Id,
                    IsExceptionModifier = modifier.IsExceptionModifier,
                    ItemId = modifier.ItemId,
                    ModifierCodeId = modifier.ModifierCodeId,
                    ModifierGroupId = modifier.ModifierGroupId,
                    ParentEntryId = modifier.ParentId,
                    Price = itemHelper.GetItemPrice(modifierItem, Destination.Id, System.DateTime.Now, 50.0160m,
                                                     modifier.ModifierGroupId)
                };

                currentModifier.Modifiers = GetModifiersRecursively(modifier.Modifiers, ref itemSkipped);
                orderItemModifiers.Add(currentModifier);
            }

            return orderItemModifiers;
        }

        /// <summary>
        /// Removes only the first '(', ')', '-' and ' ' from the string. For example, "(555)
        /// 123-4567" becomes "5551234567". A string with two dashes keeps its second dash.
        /// OnKeyboardPhoneTextChanged calls this on each keystroke, and its input then holds at
        /// most one of each of these characters.
        /// </summary>
        private string GetNumbersOnly(string resource)
        {
            string localResource = resource;
            if (localResource.IndexOf('(') >= 0)
            {
                localResource = localResource.Remove(localResource.IndexOf('('), 1);
            }

            if (localResource.IndexOf(')') >= 0)
            {
                localResource = localResource.Remove(localResource.IndexOf(')'), 1);
            }

            if (localResource.IndexOf('-') >= 0)
            {
                localResource = localResource.Remove(localResource.IndexOf('-'), 1);
            }

            if (localResource.IndexOf(' ') >= 0)
            {
                localResource = localResource.Remove(localResource.IndexOf(' '), 1);
            }

            return localResource;
        }

        /// <summary>
        /// With a current order, the state calculates prep minutes for that order. Without one, the
        /// configured MinimumPrepMinutes is used.
        /// </summary>
        private int GetPrepMinutes()
        {
            var order = OrderController.OrderManager.CurrentOrder;

            var minPrepMinutes = 0;
            if (order != null)
            {
                minPrepMinutes = _state.CalculatePrepMinutes(order);
            }
            else
            {
                minPrepMinutes = _settings.Options.FutureOrdering.MinimumPrepMinutes;
            }
            return minPrepMinutes;
        }

        private Customer GetTempCustomer()
        {
            var customer = new Customer
                           {
                               EmailAddress = _email.Text,
                               LastName = _customerName.Text
                           };

            if (!string.IsNullOrEmpty(_customerPhoneTextBox.Text))
            {
                var phoneNumber = _customerPhoneCombo.SelectedItem as CustomerPhoneNumber;

                var number = phoneNumber == null
                    ? CustomerPhoneNumber.Parse(_customerPhoneTextBox.Text)
                    : phoneNumber.Clone();

                customer.PhoneNumbers = new CustomerPhoneNumbers { number };
            }

            if (!string.IsNullOrEmpty(_txtAddress1.Text))
            {
                var customerAddress = _addressesComboBox.SelectedItem as CustomerAddress;

                var address = customerAddress == null
                    ? new CustomerAddress
                      {
                          Address1 = _txtAddress1.Text,
                          Address2 = _txtAddress2.Text,
                          City = _txtCity.Text,
                          Country = _settings.Options.Location.Country,
                          PostalCode = _txtZip.Text,
                          State = _txtState.Text
                      }
                    : customerAddress.Clone();

                customer.Addresses = new CustomerAddresses { address };
            }

            return customer;
        }

        /// <summary>
        /// Maps a text box to the keyboard prompt for it. Any other box gets an empty title.
        /// </summary>
        private string GetTitle(TextBox txBox)
        {
            if (txBox == _customerName)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.PleaseEnterCustomerName;
            }

            if (txBox == _customerPhoneTextBox)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.PleaseEnterCustomerPhoneNumber;
            }

            if (txBox == _email)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.PleaseEnterEmailAddress;
            }

            if (txBox == _txtAddress1)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.EnterAddress1;
            }

            if (txBox == _txtAddress2)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.EnterAddress2;
            }

            if (txBox == _txtCity)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.EnterCity;
            }

            if (txBox == _txtState)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.EnterState;
            }

            if (txBox == _txtZip)
            {
                return Pos.Windows.Ordering.Resources.UserMessages.EnterZipcode2;
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the delivery details and records them on the current order. Returns false
        /// after showing a message at the first failed check; returns true once SetDeliveryOrder
        /// succeeds. The shown callers run it only when the destination is a delivery one. For
        /// non-delivery destinations it returns false straight away.
        /// </summary>
        private bool HandleDeliveryOrder()
        {
            if (Destination.IsDelivery)
            {
                // With a customer on file, the customer must have at least one address and one
                // phone, and one of each must be selected in the combos. These checks are what
                // make the casts of the combo selections further down non-null.
                if (SelectedCustomer != null)
                {
                    if (SelectedCustomer.Addresses.IsNullOrEmpty())
                    {
                        PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerNoAddressOnFile);
                        return false;
                    }
                    else
                    {
                        if (SelectedCustomer.PhoneNumbers.IsNullOrEmpty())
                        {
                            PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerNoPhoneNumberOnFile);
                            return false;
                        }
                        else
                        {
                            if (_addressesComboBox.SelectedItem == null)
                            {
                                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerAddressSelectionRequired);
                                return false;
                            }

                            if (_customerPhoneCombo.SelectedItem == null)
                            {
                                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerPhoneSelectionRequired);
                                return false;
                            }
                        }
                    }
                }

                var country = _settings.Options.Location.Country;
                // An empty zip becomes null, and a non-empty one is trimmed. The same value is
                // used for validation, for the postal-code check and for the saved address.
                var zip = string.IsNullOrEmpty(_txtZip.Text) ? null : _txtZip.Text.Trim();
                var errorMessage = global::Pos.Client.ValidationHelper.ValidateAddress(_txtAddress1.Text, _txtAddress2.Text,
                    _txtCity.Text, _txtState.Text, country, zip);
                if (errorMessage != null)
                {
                    PosClientMessageBox.Show(errorMessage);
                    return false;
                }

                if (Destination.IsLimitedByPostalCode)
                {
                    // An unknown postal code does not block the order. It prompts, and only a No
                    // answer stops it. A Yes continues with the zip as entered.
                    if (!Destination.ValidPostalCodes.Contains(zip) && PosClientMessageBox.Show(
                        Pos.Windows.Ordering.Resources.UserMessages.DeliveryPostalCodeNotValid, MessageBoxButtonType.YesNo,
                        returnValueType: PosClientMessageBox.ReturnValueType.MessageBoxResult) == MessageBoxResult.No)
                    {
                        return false;
                    }
                }

                // The Id is 0 for a typed-in address, or the selected address's Id when a customer
                // is chosen. It is passed separately to SetDeliveryOrder together with the full
                // address.
                CustomerAddress address = new CustomerAddress
                {
                    Id = SelectedCustomer == null ? 0 : (_addressesComboBox.SelectedItem as CustomerAddress).Id,
                    Address1 = _txtAddress1.Text,
                    Address2 = _txtAddress2.Text,
                    City = _txtCity.Text,
                    Country = country,
                    State = _txtState.Text,
                    PostalCode = zip
                };

                var coordinates = OrderingClient.Instance.GeocodingProvider.GetAddressCoordinates(address);

                // The zone check prompts in the same way as the postal code: an address outside
                // the zones, or a GeoCodeException while testing it, asks the user, and only No
                // returns false.
                if (Destination.IsLimitedByDeliveryZone)
                {
                    try
                    {
                        if (!GeoCoordinateHelper.IsCoordinateInZones(coordinates, Destination.ValidDeliveryZones))
                        {
                            if (PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.DeliveryAddressNotInZone,
                                MessageBoxButtonType.YesNo, returnValueType: PosClientMessageBox.ReturnValueType.MessageBoxResult) == MessageBoxResult.No)
                            {
                                return false;
                            }
                        }

                    }
                    catch (GeoCodeException)
                    {
                        if (PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.DeliveryAddressNotFound,
                            MessageBoxButtonType.YesNo, returnValueType: PosClientMessageBox.ReturnValueType.MessageBoxResult) == MessageBoxResult.No)
                        {
                            return false;
                        }
                    }
                }

                // The number is taken from the phone text box in both cases. When a customer is
                // chosen, CustomerPhoneCombo_SelectionChanged has already copied the combo's
                // number into that box.
                var phoneNumber = new CustomerPhoneNumber
                {
                    Id = SelectedCustomer == null ? 0 : (_customerPhoneCombo.SelectedItem as CustomerPhoneNumber).Id,
                    Number = _customerPhoneTextBox.Text
                };
                Order order = OrderController.OrderManager.CurrentOrder;
                try
                {
                    // A ClientException from the service is shown to the user and the dialog stays
                    // open.
                    _clientInterface.SetDeliveryOrder(order.Id, address.Id, address, coordinates, phoneNumber.Id,
                                                      phoneNumber);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the destination list from the future-ordering destinations, skipping any that are
        /// inactive. The selection is the default destination if one is active. If several are
        /// marked default, the last one wins. Otherwise the first destination in the list is
        /// selected, and an empty list leaves nothing selected.
        /// </summary>
        private void InitDestinationLane()
        {
            var destinations = new List<DestinationModel>();
            DestinationModel destination = null;

            foreach (OnlineOrderingDestination aDestination in _settings.Options.FutureOrdering.Destinations)
            {
                var destinationModel = new DestinationModel(_settings.Destinations.GetById(aDestination.DestinationId));
                if (destinationModel.IsActive)
                {
                    if (aDestination.IsDefault)
                    {
                        destination = destinationModel;
                    }

                    destinations.Add(destinationModel);
                }
            }

            _destinationsListBox.ItemsSource = destinations;

            if (destination != null)
            {
                _destinationsListBox.SelectedItem = destination;
            }
            else if (destinations.Count > 0)
            {
                _destinationsListBox.SelectedIndex = 0;
            }
        }

        private void OnAddressComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the chosen saved address into the address text boxes, or empties them all
            // when there is no selection. RestoreCustomerAddressSelection depends on this handler
            // firing.
            var customerAddress = _addressesComboBox.SelectedItem as CustomerAddress;

            if (customerAddress == null)
            {
                _txtAddress1.Text = string.Empty;
                _txtAddress2.Text = string.Empty;
                _txtCity.Text = string.Empty;
                _txtState.Text = string.Empty;
                _txtZip.Text = string.Empty;
            }
            else
            {
                _txtAddress1.Text = customerAddress.Address1;
                _txtAddress2.Text = customerAddress.Address2;
                _txtCity.Text = customerAddress.City;
                _txtState.Text = customerAddress.State;
                _txtZip.Text = customerAddress.PostalCode;
            }

            UpdateAddressVisibility();
        }

        private void OnButCancelClick(object sender, RoutedEventArgs e)
        {
            Result = NewFutureOrderWindowResult.Cancel;
            DialogResult = false;
        }

        /// <summary>
        /// Returns the form to a walk-in state. It clears the customer, unlocks name and email,
        /// swaps the phone combo for the text box, and empties addresses and past orders.
        /// DefaultAddress then re-applies the location's default city, state and zip. The orders
        /// panel is Hidden, not Collapsed, so it keeps its layout space.
        /// </summary>
        private void OnButClearCustomerClick(object sender, RoutedEventArgs e)
        {
            SelectedCustomer = null;
            _customerEditBtn.IsEnabled = false;
            _customerClearBtn.IsEnabled = false;

            _email.Text = string.Empty;
            _email.IsEnabled = true;

            _customerName.Text = string.Empty;
            _customerName.IsEnabled = true;

            _customerPhoneCombo.ItemsSource = null;
            _customerPhoneTextBox.Text = string.Empty;
            UpdatePhoneNumberVisibility();

            _customerAddresses.Clear();
            _addressesSource.View.Refresh();

            _txtAddress1.Text = string.Empty;
            _txtAddress2.Text = string.Empty;
            _txtCity.Text = string.Empty;
            _txtState.Text = string.Empty;
            _txtZip.Text = string.Empty;
            _customerOrders.Clear();
            _ordersPanel.Visibility = Visibility.Hidden;
            DefaultAddress();
        }

        private void OnButCustomerLookupClick(object sender, RoutedEventArgs e)
        {
            //don't allow to lookup customers when offline
            var isConnected = OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter;
            // Lookup is refused only when the data-center link is down and a heartbeat service
            // exists and reports itself unhealthy. If no heartbeat service is registered, the
            // lookup goes ahead even while disconnected.
            if (!isConnected)
            {
                var service = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
                if (service?.IsHealthy == false)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerLookupNotAvailableOffline);
                    return;
                }
            }

            var lookupCustomerWindow = new LookupCustomerWindow();
            lookupCustomerWindow.VisibleFields = _settings.Options.FutureOrdering.CustomerDisplayFields;
            lookupCustomerWindow.RequiredFields = _settings.Options.FutureOrdering.CustomerRequiredFields;
            lookupCustomerWindow.CloseWhenNewCustomerCreated = true;
            lookupCustomerWindow.Owner = this;

            string lookupText = string.Empty;

            // The search text is taken from the first non-empty of phone, email and name, in that
            // order. For the phone, every bracket, dash and space is removed, so "(555) 123-4567"
            // is searched as "5551234567".
            if (!string.IsNullOrEmpty(_customerPhoneTextBox.Text))
            {
                lookupText = _customerPhoneTextBox.Text.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
            }
            else if (!string.IsNullOrEmpty(_email.Text))
            {
                lookupText = _email.Text;
            }
            else if (!string.IsNullOrEmpty(_customerName.Text))
            {
                lookupText = _customerName.Text;
            }

            lookupCustomerWindow.LookupText = lookupText;
            lookupCustomerWindow.TempCustomer = GetTempCustomer();

            // A result is applied only when the lookup window returns true and supplies a
            // customer. It then goes through CustomerSelected, like every other way of choosing a
            // customer.
            if (lookupCustomerWindow.ShowDialog().Value)
            {
                Customer customer = lookupCustomerWindow.SelectedCustomer;
                if (customer != null)
                {
                    CustomerSelected(customer);
                }
            }
        }

        private void OnButEditCustomerClick(object sender, RoutedEventArgs e)
        {
            var editCustomer = new EditCustomer(SelectedCustomer);
            editCustomer.Owner = this;
            editCustomer.VisibleFields = _settings.Options.FutureOrdering.CustomerDisplayFields;
            editCustomer.RequiredFields = _settings.Options.FutureOrdering.CustomerRequiredFields;

            // A dialog closed without a result counts as cancelled. On save, the edited customer
            // is reloaded into the form.
            if (editCustomer.ShowDialog().GetValueOrDefault())
            {
                var customer = editCustomer.Customer;
                CustomerSelected(customer);
            }
        }

        private void OnButEditOrderClick(object sender, RoutedEventArgs e)
        {
            // The same three-step order used by Save and Repeat: form validation first, then the
            // destination change on the order, then delivery details. SetOrderDestination updates
            // the order before delivery validation, so a delivery failure leaves the new
            // destination in place.
            if (!ProcessParameters())
            {
                return;
            }

            if (!SetOrderDestination())
            {
                return;
            }

            if (Destination.IsDelivery && !HandleDeliveryOrder())
            {
                return;
            }

            Result = NewFutureOrderWindowResult.EditOrder;
            DialogResult = true;
        }

        private void OnButSaveOrderClick(object sender, RoutedEventArgs e)
        {
            if (!ProcessParameters())
            {
                return;
            }

            if (!SetOrderDestination())
            {
                return;
            }

            var order = OrderController.OrderManager.CurrentOrder;

            // Moving the pickup onto a future date is refused while payments exist. The next
            // checks cover overpaid orders, where any payment with change due on a tender that
            // gives no change must be adjusted first.
            if (!CanChangePickupTime(PickUpTime))
            {
                return;
            }

            if (order.Overpayment > 0)
            {
                foreach (var payment in order.Payments.Where(i => !i.Deleted))
                {
                    var allowChange = _settings.DoesTenderAllowChange(payment.TenderId);
                    if (payment.Change > 0.0m && !allowChange)
                    {
                        var tender = _settings.Tenders.GetById(payment.TenderId);
                        PosClientMessageBox.Show(
                            String.Format(Pos.Windows.Ordering.Resources.UserMessages.OverpaidOrderRequiresAdjustment, tender.Name,
                                          payment.Change.ToString("C")));
                        return;
                    }
                }
            }


            // If change is owed, the employee's till must be able to cover it. VerifyEmployeeTill
            // returning false ends the save.
            if (order.Change > 0)
            {
                // Verify that the employee has sufficient drawer funds for any change back
                if (!OrderingFunctionHelper.VerifyEmployeeTill(EmployeeTillOptions.Change))
                {
                    return;
                }
            }

            if (_state.IsOrderPickupTimeForFutureDate(PickUpTime, true))
            {
                //To save a future order there must be a sufficient deposit but only for orders for a future date
                var orderDepositsAmounts = order.Deposits.Sum(d => d.Amount);
                // The deposit share is a percentage of the balance, and a balance of zero or less
                // counts as 100%. For example, a balance of 200 with 50 in deposits gives 25%.
                // With 30% required, the message asks for 60.00. The cast to int truncates, so
                // 29.9% counts as 29 and fails a 30% rule.
                var depositPercent = order.Balance <= 0 ? 100 : (orderDepositsAmounts * 100) / order.Balance;

                if ((int)depositPercent < _settings.Options.FutureOrdering.RequiredDepositPercent)
                {
                    decimal requiredDeposit = ((decimal)(_settings.Options.FutureOrdering.RequiredDepositPercent) / 100) *
                                              order.Balance;
                    PosClientMessageBox.Show(_settings.Options.FutureOrdering.RequiredDepositPercent +
                                             Pos.Windows.Ordering.Resources.UserMessages.DepositRequired + " " +
                                             requiredDeposit.ToString("C") + ".");
                    return;
                }
            }

            if (Destination == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.DestinationRequired);
                return;
            }

            // A future order must contain at least one item or gift card before it can be saved.
            if (!order.HasAtLeastOneItemOrGiftCard())
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CantSaveFutureOrderWithNoItems);
                return;
            }

            if (Destination.IsDelivery && !HandleDeliveryOrder())
            {
                return;
            }

            Result = NewFutureOrderWindowResult.SaveOrder;
            DialogResult = true;
        }


        /// <summary>
        /// Asks for a pickup date. Dates before today, dates more than MaximumDaysInAdvance days
        /// ahead, and closed exception dates are blacked out. For example, with a maximum of 14,
        /// every date from now + 15 days onward is blocked. The prompt opens on today + 7 days. The
        /// chosen date keeps the current time of day.
        /// </summary>
        private void OnCustomDateClick(object sender, RoutedEventArgs e)
        {
            var blackoutDates = new CalendarBlackoutDatesCollection(new Calendar());
            var range = new CalendarDateRange(DateTime.MinValue, DateTime.Now.AddDays(-1));
            blackoutDates.Add(range);
            range = new CalendarDateRange(DateTime.Now.AddDays(_settings.Options.FutureOrdering.MaximumDaysInAdvance + 1),
                                          DateTime.MaxValue);
            blackoutDates.Add(range);

            foreach (ExceptionDate exceptionDate in _settings.Options.Location.ExceptionDates.Where(i => !i.IsDeleted && !i.IsOpen))
            {
                range = new CalendarDateRange(exceptionDate.Date, exceptionDate.Date);
                blackoutDates.Add(range);
            }

            DateTime? value = PosDatePrompt.Show(null, Pos.Windows.Ordering.Resources.UserMessages.FutureOrderDate, DateTime.Today.AddDays(7),
                blackoutDates);

            if (value != null)
            {
                var tempDate = new ClientDateTime(value.Value);

                // A second guard rejects a date before today even though the calendar blacks those
                // dates out.
                if (tempDate.Date.Date < DateTime.Now.Date)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.SelectFutureDate, MessageBoxButtonType.OK);
                    return;
                }

                var pickus = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, _pickUpTime.Hour,
                                          _pickUpTime.Minute, 0);

                // The Tag, caption and PickUpTime change only after CanChangePickupTime passes. A
                // date refused there leaves the previous date showing.
                if (!CanChangePickupTime(pickus))
                {
                    return;
                }
                _customDate.Tag = tempDate;

                if (tempDate.Date.Date == DateTime.Now.Date)
                {
                    _customDate.Content = Pos.Windows.Ordering.Resources.UserMessages.Today;
                }
                else
                {
                    _customDate.Content = tempDate.Date.ToShortDateString();
                }

                PickUpTime = pickus;

                // UpdatedDateTime rewrites the Tag and caption from _pickUpTime. If the new time
                // is today and no later than the ASAP time, it also snaps the time to ASAP.
                UpdatedDateTime();
            }
        }

        private void OnDateRadioBtnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Switching destination can show or hide the address entry. Defaults are then filled in
        /// for the newly shown fields.
        /// </summary>
        private void OnDestinationsListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateAddressVisibility();
            DefaultAddress();
        }

        /// <summary>
        /// Mirrors each keystroke on the on-screen keyboard into the address box being edited, so
        /// the form updates while the keyboard is still open.
        /// </summary>
        private void OnKeyboardAddressChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentAddressTextBox != null)
            {
                _currentAddressTextBox.Text = _keyboard.Text;
            }
        }

        /// <summary>
        /// This event will check for a trailing ' ' within a screen keyboard and put the keyboard back into shift mode
        /// so that the next letter will be capitalized.  This is will only happen in the customer name field currently.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyboardCustomerNameChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                var textBox = sender as TextBox;
                var text = textBox.Text;

                // Shift is forced back on only when the text ends in a space and the box's
                // DataContext is the keyboard, so each word begins with a capital.
                if (text.Length > 0 && text[text.Length - 1] == ' ' && textBox.DataContext is ModalKeyboard)
                {
                    ((ModalKeyboard)textBox.DataContext).IsShift = true;
                }
            }
        }

        /// <summary>
        /// Reformats phone digits as they are typed on the on-screen keyboard. After
        /// GetNumbersOnly, 4 to 7 characters get a dash after the third, so "5551234" becomes
        /// "555-1234". 8 to 10 characters get brackets, a space and a dash, so "5551234567" becomes
        /// "(555) 123-4567". Any other length is written back with its separators stripped. Text is
        /// assigned only when it has changed, and the caret always moves to the end.
        /// </summary>
        private void OnKeyboardPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                var textBox = sender as TextBox;
                var text = GetNumbersOnly(textBox.Text);

                if (text.Length >= 4 && text.Length < 8)
                {
                    text = text.Insert(3, "-");

                    if (textBox.Text != text)
                    {
                        textBox.Text = text;
                    }
                }
                else if (text.Length >= 8 && text.Length <= 10)
                {
                    // These inserts are applied one after another, so each index counts the
                    // characters already added. "5551234567" becomes "555 1234567", then "(555
                    // 1234567", then "(555) 1234567", then "(555) 123-4567".
                    text = text.Insert(3, " ");
                    text = text.Insert(0, "(");
                    text = text.Insert(4, ")");
                    text = text.Insert(9, "-");

                    if (textBox.Text != text)
                    {
                        textBox.Text = text;
                    }
                }
                else
                {
                    textBox.Text = text;
                }

                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        /// <summary>
        /// Runs once the window is shown. It seeds the pickup time, restores any customer and
        /// delivery data already on the current order, decides whether Edit Customer is offered,
        /// and sets the labels and panel visibility. The current order is read without a null check
        /// in the customer and delivery steps below.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
            {
                Title = Owner.Title;
            }

            var currentDate = _settings.Options.Location.GetCurrentTime();

            Order order = OrderController.OrderManager.CurrentOrder;

            DateTime asap = GetASAPTime();

            // Only a pickup time still at MinValue is seeded: today at the ASAP hour and minute. A
            // time set by the caller through PickUpTime before showing the dialog is kept.
            if (_pickUpTime == DateTime.MinValue)
            {
                _pickUpTime = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, asap.Hour, asap.Minute, 0);
                _customDate.Tag = currentDate;
                _customDate.Content = "Today";

                //init from business hour
                if (!_settings.Options.Location.IsOpen(_pickUpTime))
                {
                    _isAsapOrder = false;
                    //order is closed currently, try to find next business hour of today
                    foreach (var businessHourRange in _settings.Options.Location.BusinessHours.Where(i => i.DayOfWeek == _pickUpTime.DayOfWeek).OrderBy(i => i.OpenTime))
                    {
                        var t = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, businessHourRange.OpenTime.Hour, businessHourRange.OpenTime.Minute, 0);
                        if (t > _pickUpTime)
                        {
                            //found one
                            if (_settings.Options.FutureOrdering.MinimumPrepMinutes > _settings.Options.FutureOrdering.MinimumLeadMinutes)
                            {
                                _pickUpTime = t.AddMinutes(_settings.Options.FutureOrdering.MinimumPrepMinutes);
                            }
                            else
                            {
                                _pickUpTime = t.AddMinutes(_settings.Options.FutureOrdering.MinimumLeadMinutes);
                            }
                            _pickUpTimeBtn.Content = _pickUpTime.ToShortTimeString();
                            break;
                        }
                    }
                }

            }
            // _isAsapOrder ends up true whichever branch ran above. UpdatedDateTime then writes
            // the pickup button's caption, replacing the one set inside the loop.
            _isAsapOrder = true;
            UpdatedDateTime();
            if (_settings.Options.FutureOrdering.AllowFutureDateOrdering)
            {
                _customDatePanel.Visibility = Visibility.Visible;
            }

            _customerName.Focus();

            // A customer preset by the caller is loaded through CustomerSelected. For a new future
            // order, the preferred phone is then selected. When editing an existing future order,
            // the phone saved on it is matched by its formatted text.
            if (SelectedCustomer != null)
            {
                CustomerSelected(SelectedCustomer);

                if (order.FutureOrder == null)
                {
                    _customerPhoneCombo.SelectedItem = SelectedCustomer.PreferredPhoneNumber;
                }
                else
                {
                    //when user edit future order, we should restore phone number first.
                    _customerPhoneCombo.SelectedItem = SelectedCustomer.PhoneNumbers.FirstOrDefault(i => i.FormattedPhoneNumberWithExtension == order.FutureOrder.CustomerPhone);
                }
            }

            // Any delivery already on the order refills the form. With no customer, the address
            // and phone go into the free-text boxes. With a customer, the matching saved entry is
            // selected in each combo instead.
            var delivery = order.Delivery;
            if (delivery != null)
            {
                if (delivery.Address != null)
                {
                    if (SelectedCustomer == null)
                    {
                        _txtAddress1.Text = delivery.Address.Address1;
                        _txtAddress2.Text = delivery.Address.Address2;
                        _txtCity.Text = delivery.Address.City;
                        _txtState.Text = delivery.Address.State;
                        _txtZip.Text = delivery.Address.PostalCode;
                    }
                    else
                    {
                        _addressesComboBox.SelectedItem = SelectedCustomer.Addresses.GetByAddress(delivery.Address);
                    }
                }
                if (delivery.PhoneNumber != null)
                {
                    if (SelectedCustomer == null)
                    {
                        _customerPhoneTextBox.Text = delivery.PhoneNumber.FormattedPhoneNumberWithExtension;
                    }
                    else
                    {
                        _customerPhoneCombo.SelectedItem = SelectedCustomer.PhoneNumbers.GetByPhoneNumber(delivery.PhoneNumber);
                    }
                }
            }

            var visibility = Visibility.Collapsed;

            // Edit Customer is shown only when a loyalty service is registered and either its
            // provider name equals the lower-case Syrator provider name or it allows Syrator
            // customer usage. Without a loyalty service it stays collapsed.
            var loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);

            if (loyaltyService?.LoyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower()
                ||
                loyaltyService?.AllowSyratorCustomerUsage == true)
            {
                visibility = Visibility.Visible;
            }

            _customerEditBtn.Visibility = visibility;

            SetCountrySpecificLabels();
            UpdateAddressVisibility();
        }

        /// <summary>
        /// Moves the keyboard to the next address field in the cycle Address1, Address2, City,
        /// State, Zip and back to Address1. It then reloads the keyboard's title and text from that
        /// box. The text typed so far stays in the previous box because OnKeyboardAddressChanged
        /// wrote it there live.
        /// </summary>
        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            if (ReferenceEquals(_currentAddressTextBox, _txtAddress1))
            {
                _currentAddressTextBox = _txtAddress2;
            }
            else if (ReferenceEquals(_currentAddressTextBox, _txtAddress2))
            {
                _currentAddressTextBox = _txtCity;
            }
            else if (ReferenceEquals(_currentAddressTextBox, _txtCity))
            {
                _currentAddressTextBox = _txtState;
            }
            else if (ReferenceEquals(_currentAddressTextBox, _txtState))
            {
                _currentAddressTextBox = _txtZip;
            }
            else if (ReferenceEquals(_currentAddressTextBox, _txtZip))
            {
                _currentAddressTextBox = _txtAddress1;
            }

            _keyboard.Title = GetTitle(_currentAddressTextBox);
            _keyboard.Text = _currentAddressTextBox.Text;
            _keyboard.SetFocus();
        }

        /// <summary>
        /// Fills name and phone from a caller-ID line. The line's number is kept only if
        /// CustomerPhoneNumber.Parse accepts it. If either a number or a caller name remains, a
        /// customer lookup is opened at once with them.
        /// </summary>
        private void OnPhoneLineButtonClick(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).DataContext is PhoneModel)
            {
                var phoneLine = (sender as Button).DataContext as PhoneModel;

                if (phoneLine.PhoneLine != null)
                {
                    var phoneNumber = phoneLine.PhoneLine.PhoneNumber;

                    if (!string.IsNullOrEmpty(phoneNumber))
                    {
                        if (CustomerPhoneNumber.Parse(phoneLine.PhoneLine.PhoneNumber) == null)
                        {
                            phoneNumber = string.Empty;
                        }
                    }

                    _customerPhoneTextBox.Text = phoneNumber;
                    _customerName.Text = phoneLine.PhoneLine.CallerName;

                    if (!string.IsNullOrEmpty(phoneNumber) || !string.IsNullOrEmpty(phoneLine.PhoneLine.CallerName))
                    {
                        OnButCustomerLookupClick(null, null);
                        _customerClearBtn.IsEnabled = true;
                    }
                    else
                    {
                        _customerClearBtn.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the numeric phone pad instead of a text keyboard. An empty box starts from the
        /// location's default area code. The box gets the pad's number only when the pad is
        /// confirmed, and focus returns to the box in every case.
        /// </summary>
        private void OnPhonePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var txtBox = sender as TextBox;

            if (txtBox == null)
            {
                return;
            }

            var phoneNumber = txtBox.Text;

            if (string.IsNullOrEmpty(phoneNumber))
            {
                phoneNumber = OptionsHelper.GetDefaultCustomerAreaCode(_settings);
            }

            var phonePad = new PhonePadModal { PhoneNumber = phoneNumber };

            if (phonePad.Show())
            {
                txtBox.Text = phonePad.PhoneNumber;
            }

            txtBox.Focus();
        }

        /// <summary>
        /// For walk-in customers, each change to the phone text is parsed. A valid number is
        /// replaced with its formatted form, and any text that does not parse to a valid number
        /// shows the "not valid" message. With a customer selected, the text is not checked here.
        /// </summary>
        private void OnPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            if (SelectedCustomer == null && !string.IsNullOrEmpty(_customerPhoneTextBox.Text))
            {
                var phoneNumber = CustomerPhoneNumber.Parse(_customerPhoneTextBox.Text);

                if (phoneNumber != null && phoneNumber.IsValid)
                {
                    _customerPhoneTextBox.Text = phoneNumber.FormattedPhoneNumberWithExtension;

                    return;
                }

                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.PhoneNumberNotValid);
            }
        }

        private void OnPrevButtonClick(object sender, RoutedEventArgs e)
        {
            if (_currentAddressTextBox == _txtAddress1)
            {
                _currentAddressTextBox = _txtZip;
            }
            else if (_currentAddressTextBox == _txtZip)
            {
                _currentAddressTextBox = _txtState;
            }
            else if (_currentAddressTextBox == _txtState)
            {
                _currentAddressTextBox = _txtCity;
            }
            else if (_currentAddressTextBox == _txtCity)
            {
                _currentAddressTextBox = _txtAddress2;
            }
            else if (_currentAddressTextBox == _txtAddress2)
            {
                _currentAddressTextBox = _txtAddress1;
            }

            _keyboard.Title = GetTitle(_currentAddressTextBox);
            _keyboard.Text = _currentAddressTextBox.Text;
            _keyboard.SetFocus();
        }

        /// <summary>
        /// Opens the on-screen keyboard for the pressed text box and sets it up for that field. It
        /// handles email (the box tagged ShowDotCom), phone, name and the address fields, wires up
        /// the field's live TextChanged handlers, and removes them again after the keyboard closes.
        /// A new keyboard is built on every press, and the title template is looked up once and
        /// then cached.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _keyboard = new ModalKeyboard();

            if (_keyboardTitleTemplate == null)
            {
                _keyboardTitleTemplate = FindResource("KeyboardTitleTemplate") as DataTemplate;
            }

            var txtBox = sender as TextBox;

            if (txtBox == null)
            {
                return;
            }

            _keyboard.IsShift = true;
            _keyboard.MaxLength = 256;
            _keyboard.Text = txtBox.Text;
            _keyboard.Title = GetTitle(txtBox);

            if (txtBox.Tag != null && txtBox.Tag.ToString() == "ShowDotCom")
            {
                _keyboard.IsShift = false;
                _keyboard.ShowKeyboardShortcuts = true;
                _keyboard.ShowDotComButton = true;
                // The email rule requires some text, an '@', more text, a dot and more text, none
                // of it containing spaces or another '@'.
                _keyboard.RegExRule = @"[^\s@]+@[^\s@]+\.[^\s@]+";
                _keyboard.ErrorMessage = Pos.Windows.Ordering.Resources.UserMessages.EnterValidEmailAddress;
            }
            else if (txtBox == _customerPhoneTextBox)
            {
                // The phone rule accepts ten digits in 3-3-4 groups, with optional brackets around
                // the first group and an optional '-', '.' or space between groups. For example,
                // "(555) 123-4567" and "555.123.4567" both match.
                _keyboard.RegExRule = @"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$";
                _keyboard.ErrorMessage = Pos.Windows.Ordering.Resources.UserMessages.EnterValidPhoneNumber;

                _keyboard.TextChanged += OnKeyboardPhoneTextChanged;
                // The phone handler rewrites the text and moves the caret itself, so the keyboard
                // is told to ignore its own caret position.
                _keyboard.IgnoreCaretIndex = true;
            }
            else if (txtBox == _customerName)
            {
                _keyboard.TextChanged += OnKeyboardCustomerNameChanged;
            }

            if (txtBox == _txtAddress1 || txtBox == _txtAddress2 || txtBox == _txtCity || txtBox == _txtState || txtBox == _txtZip)
            {
                _keyboard.TitleTemplate = _keyboardTitleTemplate;
                _currentAddressTextBox = txtBox;

                _keyboard.TextChanged += OnKeyboardAddressChanged;
            }

            if (_keyboard.Show())
            {
                // Confirming any keyboard entry drops the selected customer, treating the data as
                // a new customer's. Only the selection and the Clear/Edit buttons change here; the
                // locked fields and the phone combo stay as they were.
                SelectedCustomer = null; // need to be null if this is a new customer

                if (txtBox == _txtAddress1 || txtBox == _txtAddress2 || txtBox == _txtCity || txtBox == _txtState || txtBox == _txtZip)
                {
                    _currentAddressTextBox.Text = _keyboard.Text; // update to be last address
                    _currentAddressTextBox.Focus();
                }
                else
                {
                    txtBox.Text = _keyboard.Text;
                }
            }

            if (txtBox == _customerPhoneTextBox)
            {
                _keyboard.TextChanged -= OnKeyboardPhoneTextChanged;
            }
            else if (txtBox == _customerName)
            {
                _keyboard.TextChanged -= OnKeyboardCustomerNameChanged;
            }

            if (txtBox == _txtAddress1 || txtBox == _txtAddress2 || txtBox == _txtCity || txtBox == _txtState || txtBox == _txtZip)
            {
                _keyboard.TextChanged -= OnKeyboardAddressChanged;
            }

            txtBox.Focus();
        }

        /// <summary>
        /// Lets the user choose a pickup time or ASAP. ASAP recomputes the earliest time from lead
        /// and prep minutes. A specific time keeps the date already in _pickUpTime. Both choices
        /// must pass CanChangePickupTime before anything changes. UpdatedDateTime(true) is used so
        /// the caption set here is not replaced by the ASAP snapping.
        /// </summary>
        private void OnPromiseTimeButtonClick(object sender, RoutedEventArgs e)
        {
            var timeMenu = new TimePickerPopup();
            timeMenu.Title = Pos.Windows.Ordering.Resources.UserMessages.SelectTime;
            timeMenu.IsASAPVisible = true;
            var editableDateTime = _pickUpTime;
            if (_pickUpTime == DateTime.MinValue)
            {
                editableDateTime = GetASAPTime();
            }

            DateTime futureOrderTime = editableDateTime;

            TimeSpan timespan = new TimeSpan(futureOrderTime.Hour, futureOrderTime.Minute, 0);

            if (timeMenu.Show(timespan))
            {
                var newPickUpTime = DateTime.MinValue;
                if (timeMenu.IsASAP)
                {
                    newPickUpTime = GetASAPTime();
                    if (!CanChangePickupTime(newPickUpTime))
                    {
                        return;
                    }
                    _isAsapOrder = true;
                    _pickUpTimeBtn.Content = Pos.Windows.Ordering.Resources.EditorCaptions.ASAP;
                }
                else
                {

                    newPickUpTime = new DateTime(_pickUpTime.Year, _pickUpTime.Month, _pickUpTime.Day, timeMenu.Time.Hours, timeMenu.Time.Minutes, 0);
                    if (!CanChangePickupTime(newPickUpTime))
                    {
                        return;
                    }
                    _isAsapOrder = false;
                    _pickUpTimeBtn.Content = newPickUpTime.ToShortTimeString();
                }
                PickUpTime = newPickUpTime;

                UpdatedDateTime(true);
            }
        }

        /// <summary>
        /// Copies a past order's items into the current order and closes the dialog for editing. A
        /// customer must be selected, and the same validations as Edit Order run first. Gift cards
        /// and cleared, deleted or voided items are passed over. Items no longer active on the menu
        /// are skipped and reported in a single message at the end.
        /// </summary>
        private void OnRepeatOrderButtonClick(object sender, RoutedEventArgs e)
        {
            if (SelectedCustomer == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.SelectGuest);
                return;
            }

            Order order = OrderController.OrderManager.CurrentOrder;

            if (sender is Button && (sender as Button).DataContext is CustomerOrder)
            {
                if (!ProcessParameters())
                {
                    return;
                }

                if (!SetOrderDestination())
                {
                    return;
                }

                try
                {
                    if (Destination.IsDelivery && !HandleDeliveryOrder())
                    {
                        return;
                    }

                    long selectedOrder = ((sender as Button).DataContext as CustomerOrder).Id;

                    if (_historicalOrders.ContainsKey(selectedOrder))
                    {
                        var repeatOrder = _historicalOrders[selectedOrder];
                        bool itemSkipped = false;

                        foreach (HistoricalOrderEntry entry in repeatOrder.Items)
                        {
                            if (entry is HistoricalOrderGiftCard) continue;

                            var createOrderItem = entry as HistoricalItem;

                            if (createOrderItem.Cleared || createOrderItem.Deleted || createOrderItem.Voided)
                            {
                                continue;
                            }

                            var item = _settings.Items.GetById(createOrderItem.ItemId);

                            if (item == null || !item.Active || item.IsDeleted)
                            {
                                itemSkipped = true;
                                continue;
                            }

                            var price = item == null ? createOrderItem.Price : item.Price;

                            var modifiers = GetModifiersRecursively(createOrderItem.Modifiers, ref itemSkipped);

                            // Each past line is ordered again at the current menu price with
                            // quantity 1 and the stored units. Its modifiers have been rebuilt
                            // from the current menu by GetModifiersRecursively.
                            _clientInterface.OrderItems(order.Id,
                                                         createOrderItem.ItemId,
                                                         createOrderItem.Description,
                                                         createOrderItem.Note,
                                                         price,
                                                         1,
                                                         createOrderItem.Units,
                                                         1,
                                                         modifiers,
                                                         new DeferredModifiers(),
                                                         0,
                                                         0,
                                                         string.Empty,
                                                         0,
                                                         null);
                        }


                        if (itemSkipped)
                        {
                            PosClientMessageBox.
                                Show(Pos.Windows.Ordering.Resources.UserMessages.
                                         RepeatOrderItemsSkipped);
                        }
                    }
                    else
                    {
                        PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.UnableToRepeatOrder);
                        return;
                    }

                    Result = NewFutureOrderWindowResult.EditOrder;
                    DialogResult = true;
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Validates the form before any button changes the order, showing a message and returning
        /// false at the first failure. The checks cover a required name, a pickup time not in the
        /// past unless ASAP, a parseable phone, and a selected destination with a non-zero Id. For
        /// non-ASAP orders, the pickup time is also checked against exception dates or business
        /// hours.
        /// </summary>
        private bool ProcessParameters()
        {
            if (string.IsNullOrEmpty(_customerName.Text))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.EnterCustomerName);
                _customerName.Focus();
                return false;
            }

            if (PickUpTime < DateTime.Now && !_isAsapOrder)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.SelectFutureTime);
                return false;
            }

            var phone = string.Empty;

            // The phone is read from whichever control is showing: the text box for a walk-in, or
            // the combo's formatted number for a selected customer. An empty phone passes this
            // check.
            if (_customerPhoneTextBox.Visibility == Visibility.Visible)
            {
                if (!string.IsNullOrEmpty(_customerPhoneTextBox.Text))
                {
                    phone = _customerPhoneTextBox.Text;
                }
            }
            else if (_customerPhoneCombo.SelectedItem is CustomerPhoneNumber)
            {
                phone = (_customerPhoneCombo.SelectedItem as CustomerPhoneNumber).FormattedPhoneNumberWithExtension;
            }

            if (!string.IsNullOrEmpty(phone))
            {
                var customerPhone = CustomerPhoneNumber.Parse(phone);

                if (customerPhone == null || !customerPhone.IsValid)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.PhoneNumberNotValid);
                    return false;
                }
            }

            if (Destination == null || Destination.Id == 0)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.DestinationRequired);
                return false;
            }

            if (!_isAsapOrder)
            {
                // Exception dates for the pickup day take over from regular business hours. A
                // closed exception rejects the order and names the exception. Otherwise, every
                // open exception that day is validated with its own hours.
                var exceptionsDates = _settings.Options.Location.ExceptionDates.Where(i => !i.IsDeleted && i.Date.Date == PickUpTime.Date).ToList();

                if (exceptionsDates.Any())
                {
                    var closeException = exceptionsDates.FirstOrDefault(i => !i.IsOpen);
                    if (closeException != null)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.LocationClosedOnSelectedDate + " " + closeException.Name);
                        return false;
                    }

                    foreach (var exceptionDate in exceptionsDates)
                    {
                        if (!(ValidateTime(exceptionDate.OpenTime, exceptionDate.CloseTime, exceptionDate.Name)))
                        {
                            return false;
                        }
                    }

                }
                else
                {
                    // Without exceptions, every business-hour range for the pickup's weekday is
                    // passed to ValidateTime. Any range that fails and is not overridden rejects
                    // the order.
                    foreach (var businessHourRange in _settings.Options.Location.BusinessHours)
                    {
                        if (businessHourRange.DayOfWeek == PickUpTime.DayOfWeek)
                        {
                            if (!(ValidateTime(businessHourRange.OpenTime, businessHourRange.CloseTime)))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            UpdateAddressVisibility();
            return true;
        }

        /// <summary>
        /// Re-selects the address the user had before switching customers. It matches first by Id,
        /// then by address contents. Failing both, it takes the preferred address, or the first one
        /// if none is preferred, so the customer must have at least one address.
        /// </summary>
        private void RestoreCustomerAddressSelection(CustomerAddress existingAddress)
        {
            CustomerAddress address = null;

            if (existingAddress != null)
            {
                address = SelectedCustomer.Addresses.GetById(existingAddress.Id);

                if (address == null)
                {
                    address = SelectedCustomer.Addresses.GetByAddress(existingAddress);
                }
            }

            if (address == null)
            {
                if (SelectedCustomer.PreferredAddress == null)
                {
                    address = SelectedCustomer.Addresses.First();
                }
                else
                {
                    address = SelectedCustomer.PreferredAddress;
                }
            }

            // Setting null first makes SelectionChanged fire even when the same address is chosen
            // again, so OnAddressComboBoxSelectionChanged always refills the text boxes.
            _addressesComboBox.SelectedItem = null;
            _addressesComboBox.SelectedItem = address;
        }

        /// <summary>
        /// Same matching order as for addresses: by Id, then by number, then the preferred number,
        /// then the first one. The customer must have at least one phone number.
        /// </summary>
        private void RestoreCustomerPhoneSelection(CustomerPhoneNumber existingPhone)
        {
            CustomerPhoneNumber phone = null;

            if (existingPhone != null)
            {
                phone = SelectedCustomer.PhoneNumbers.GetById(existingPhone.Id);

                if (phone == null)
                {
                    phone = SelectedCustomer.PhoneNumbers.GetByPhoneNumber(existingPhone);
                }
            }

            if (phone == null)
            {
                if (SelectedCustomer.PreferredPhoneNumber == null)
                {
                    phone = SelectedCustomer.PhoneNumbers.First();
                }
                else
                {
                    phone = SelectedCustomer.PreferredPhoneNumber;
                }
            }

            _customerPhoneCombo.SelectedItem = phone;
        }

        /// <summary>
        /// The state/province and postal-code captions follow the location's country, for example a
        /// province label for a country that uses provinces.
        /// </summary>
        private void SetCountrySpecificLabels()
        {
            var currentCountry = _settings.Options.Location.Country;
            _stateProvinceLabel.Text = Pos.Globalization.CountryStore.GetCountry(currentCountry).StateProvinceLabel;
            _postalCodeLabel.Text = Pos.Globalization.CountryStore.GetCountry(currentCountry).PostalCodeLabel;
        }

        /// <summary>
        /// Sends a destination change only when it differs from the order's current destination. A
        /// ClientException is shown and returns false. Destination is read without a null check,
        /// which relies on ProcessParameters having run first.
        /// </summary>
        private bool SetOrderDestination()
        {
            var destinationId = Destination.Id;
            var order = OrderController.OrderManager.CurrentOrder;

            if (destinationId == order.DestinationId)
            {
                return true;
            }

            try
            {
                _clientInterface.SetOrderDestination(order.Id, destinationId);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        private void ShowAddressCombo()
        {
            if (Destination != null && Destination.IsDelivery && SelectedCustomer != null)
            {
                _addressesStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                _addressesStackPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Delivery with a walk-in shows the free-text address panel. Delivery with a selected
        /// customer shows the saved-address combo instead. Any other destination hides both.
        /// </summary>
        private void UpdateAddressVisibility()
        {
            if (Destination != null && Destination.IsDelivery)
            {
                if (SelectedCustomer == null)
                {
                    _addressPanel.Visibility = Visibility.Visible;
                    _addressesStackPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _addressesStackPanel.Visibility = Visibility.Visible;
                    _addressPanel.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                _addressPanel.Visibility = Visibility.Collapsed;
                _addressesStackPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Set all places where the date time is shown..
        /// </summary>
        private void UpdatedDateTime(bool ignoreASAP = false)
        {
            // Unless ignoreASAP is set, a pickup today that is no later than the current ASAP time
            // is moved to ASAP and labelled "ASAP". For example, at 12:00 with an ASAP of 12:30, a
            // pickup today at 12:15 becomes 12:30 "ASAP", while a pickup tomorrow at 12:15 keeps
            // its time.
            if (ignoreASAP == false)
            {
                var content = string.Empty;

                var asap = GetASAPTime();
                if (asap >= _pickUpTime)
                {
                    if (_pickUpTime.Date == DateTime.Now.Date)
                    {
                        _pickUpTime = asap;
                        content = "ASAP";
                    }
                    else
                    {
                        content = _pickUpTime.ToShortTimeString();
                    }
                }
                else
                {
                    content = _pickUpTime.ToShortTimeString();
                }

                _pickUpTimeBtn.Content = content;
            }
            // Button Tag and date caption are always refreshed from _pickUpTime, so PickUpTime
            // reads the date stored here as a ClientDateTime.
            _pickUpTimeBtn.Tag = _pickUpTime;

            var clientDateTime = new ClientDateTime(_pickUpTime);
            _customDate.Tag = clientDateTime;

            if (clientDateTime.Date.Date == DateTime.Now.Date)
            {
                _customDate.Content = Pos.Windows.Ordering.Resources.EditorCaptions.Today;
            }
            else
            {
                _customDate.Content = clientDateTime.Date.ToShortDateString();
            }
        }

        /// <summary>
        /// Loads the selected customer's recent past orders when the data center or a healthy
        /// heartbeat service is reachable; otherwise the list is cleared. The fetch runs on a
        /// background task, and the continuation runs on the UI synchronization context so it can
        /// touch the controls.
        /// </summary>
        private void UpdatePastOrders()
        {
            var customer = SelectedCustomer;
            var isConnected = OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter;
            if (!isConnected)
            {
                var service = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
                isConnected = service?.IsHealthy == true;
            }
            if (isConnected)
            {
                Task
                    .Factory
                    .StartNew
                    (
                        () => _clientInterface.GetHistoricalOrders
                                               (
                                                   customer.Id,
                                                   OrderSort.TimeAscending,
                                                   HISTORICAL_ORDER_DISPLAY_COUNT
                                               )
                    )
                    .ContinueWith
                    (
                        i =>
                        {
                            global::Pos.Historical.HistoricalOrders orders = null;

                            // The customer was captured before the fetch. If a different customer
                            // is selected by the time the result arrives, the result is dropped
                            // and null is passed on, which empties the list.
                            if (ReferenceEquals(customer, SelectedCustomer))
                            {
                                if (i.Exception != null)
                                {
                                    // A faulted task is expected to hold exactly one inner
                                    // exception, which Single() takes. A ClientException is shown
                                    // to the user, and any other exception is rethrown from the
                                    // continuation.
                                    var e = i.Exception.InnerExceptions.Single();

                                    if (e is global::Pos.Windows.Exceptions.ClientException)
                                    {
                                        WindowController.PromptUser(e.Message);
                                    }
                                    else
                                    {
                                        throw e;
                                    }
                                }
                                else
                                {
                                    orders = i.Result;
                                }
                            }

                            UpdatePastOrders(orders);
                        },
                        TaskScheduler.FromCurrentSynchronizationContext()
                    );
            }
            else
            {
                UpdatePastOrders(null);
            }
        }

        /// <summary>
        /// Rebuilds both past-order collections from the fetched orders; null or empty input just
        /// clears them. Deleted and voided items are left out. Items equal under AreOrderItemsEqual
        /// are merged into the first such item, one row per distinct item, each followed by its
        /// indented modifier rows.
        /// </summary>
        private void UpdatePastOrders(global::Pos.Historical.HistoricalOrders orders)
        {
            _customerOrders.Clear();
            _historicalOrders.Clear();

            if (!orders.IsNullOrEmpty())
            {
                foreach (HistoricalOrder order in orders)
                {
                    var items = new List<HistoricalItem>();

                    foreach (var orderItem in order.Items.OfType<HistoricalItem>()
                        .Where(i => !i.Deleted && !i.Voided))
                    {
                        bool itemExists = false;

                        foreach (HistoricalItem existingOrderItem in items)
                        {
                            if (AreOrderItemsEqual(orderItem, existingOrderItem))
                            {
                                // We found a duplicate item.  Increase
                                // the item count and break since we have
                                // already found the duplicate item.
                                itemExists = true;
                                // Each later duplicate adds one to the ItemCount of the first
                                // match. The increment changes the HistoricalItem object itself,
                                // which is also the one held in _historicalOrders.
                                existingOrderItem.ItemCount++;
                                break;
                            }
                        }

                        if (!itemExists)
                        {
                            items.Add(orderItem);
                        }
                    }

                    _historicalOrders.Add(order.Id, order);

                    var customerOrder = new CustomerOrder
                    {
                        CloseTime = order.CloseTime,
                        Id = order.Id,
                        Items = new ObservableCollection<CustomerOrder.CustomerOrderItem>(),
                        LocationId = order.LocationId,
                        Name = order.Name,
                        Total = order.TotalSales
                    };

                    foreach (HistoricalItem item in items)
                    {
                        customerOrder.Items.Add(new CustomerOrder.CustomerOrderItem(item.Description,
                                                                                       item.Price,
                                                                                       (int)item.ItemCount));

                        AddModifiers(NewFutureOrderWindow.SPACES, item.Modifiers, customerOrder.Items);
                    }

                    _customerOrders.Add(customerOrder);
                }
            }

            // Hidden, unlike Collapsed, keeps the panel's layout space when there are no orders.
            _ordersPanel.Visibility = _customerOrders.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            _ordersSource.View.Refresh();
        }

        /// <summary>
        /// A walk-in customer types a number into the text box. A selected customer picks from
        /// their saved numbers in the combo.
        /// </summary>
        private void UpdatePhoneNumberVisibility()
        {
            if (SelectedCustomer == null)
            {
                _customerPhoneTextBox.Visibility = Visibility.Visible;
                _customerPhoneCombo.Visibility = Visibility.Collapsed;
            }
            else
            {
                _customerPhoneCombo.Visibility = Visibility.Visible;
                _customerPhoneTextBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks PickUpTime against one open/close window and the minimum notice. It returns true
        /// when both are met. When either is not met, it returns true only if the user answers Yes
        /// to the explanation and a manager then approves through the FutureOrderProcessing
        /// permission. The exception name, if given, is appended to the message.
        /// </summary>
        private bool ValidateTime(DateTime openTime, DateTime closeTime, string exceptionName ="")
        {
            // Set the current time and the opening and closing times.
            var currentTime = DateTime.Now;
            // The current time is truncated to the minute so that it compares like PickUpTime,
            // which always has zero seconds.
            currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, 0, currentTime.Kind);

            // The open and close times keep only their time of day, moved onto the pickup date. A
            // close earlier than the open is treated as the next day, so opening at 17:00 and
            // closing at 02:00 ends at 02:00 the following day.
            openTime = new DateTime(PickUpTime.Year, PickUpTime.Month, PickUpTime.Day, openTime.Hour, openTime.Minute, openTime.Second);
            closeTime = new DateTime(PickUpTime.Year, PickUpTime.Month, PickUpTime.Day, closeTime.Hour, closeTime.Minute, closeTime.Second);

            // Close time spans the next day.
            if (closeTime < openTime)
            {
                closeTime = closeTime.AddDays(1d);
            }

            int leadMins = GetLeadMinutes();
            int prepMins = GetPrepMinutes();
            // A pickup on a later date than the state's business date needs only the configured
            // minimum lead minutes. The current business date uses the larger of the order's lead
            // and prep minutes.
            int requiredMinutes = (PickUpTime.Date > _state.BusinessDate) ? _settings.Options.FutureOrdering.MinimumLeadMinutes :
                                                                                     Math.Max(leadMins, prepMins);

            // Calculate the earliest possible pickup time using the given parameters.
            DateTime earliestPickupTime = openTime.AddMinutes(requiredMinutes);

            // Calculate the pickup time that is required ASAP.
            DateTime pickupTimeASAP = currentTime.AddMinutes(requiredMinutes);

            bool requestIsWithinBackofficeHoursOfOperation = false;
            bool requestIsWithinMinimumMinutes = false;

            // Validate the requested pickup time.
            StringBuilder validationMessage = new StringBuilder();

            // Start with the hours of operation.
            if (PickUpTime < earliestPickupTime)
            {
                // Earliest allowed is the opening time plus the required minutes. For example,
                // opening at 11:00 with 30 required minutes makes 11:15 fail with "cannot be
                // before 11:30". Only one of the before/after messages can be added. The flag is
                // set whenever the time falls outside the window.
                validationMessage.AppendFormat("\n\n" + Pos.Windows.Ordering.Resources.UserMessages.TimeCannotBeBefore + " " + earliestPickupTime.ToShortTimeString());
                requestIsWithinBackofficeHoursOfOperation = true;
            }
            else if (closeTime < PickUpTime)
            {
                validationMessage.AppendFormat("\n\n" + Pos.Windows.Ordering.Resources.UserMessages.TimeCannotBeAfter + " " + closeTime.ToShortTimeString());
                requestIsWithinBackofficeHoursOfOperation = true;
            }

            // Then validate the minimum pickup time constraint, unless a later date is allowed and selected.
            if (!(_settings.Options.FutureOrdering.AllowFutureDateOrdering && PickUpTime.Date > DateTime.Now.Date))
            {
                if (PickUpTime < pickupTimeASAP)
                {
                    if (validationMessage.Length > 0)
                    {
                        validationMessage.Append(", " + Pos.Windows.Ordering.Resources.UserMessages.And);
                    }
                    else
                    {
                        validationMessage.Append("\n\n" + Pos.Windows.Ordering.Resources.UserMessages.Time);
                    }

                    validationMessage.AppendFormat(Pos.Windows.Ordering.Resources.UserMessages.MinutesFromNow, requiredMinutes);
                    requestIsWithinMinimumMinutes = true;
                }
            }

            if (validationMessage.Length > 0)
            {
                validationMessage.AppendFormat(". {0}", exceptionName);

                var reason = new StringBuilder();

                if (requestIsWithinMinimumMinutes)
                {
                    // The reason names Prep when prep minutes exceed lead minutes, and Lead
                    // otherwise, including when they are equal.
                    reason.AppendFormat(Pos.Windows.Ordering.Resources.UserMessages.RequiredTime, leadMins < prepMins ? Pos.Windows.Ordering.Resources.UserMessages.Prep : Pos.Windows.Ordering.Resources.UserMessages.Lead);
                }

                if (requestIsWithinBackofficeHoursOfOperation)
                {
                    if (reason.Length > 0)
                    {
                        reason.Append(" " + Pos.Windows.Ordering.Resources.UserMessages.And + " ");
                    }

                    reason.Append(Pos.Windows.Ordering.Resources.UserMessages.HoursOfOperation);
                }

                var result = PosClientMessageBox.Show(string.Format(Pos.Windows.Ordering.Resources.UserMessages.SelectedTimeInvalid, reason, validationMessage), MessageBoxButtonType.YesNo,
                    returnValueType: PosClientMessageBox.ReturnValueType.MessageBoxResult);

                // Any answer other than Yes rejects the time without asking for a manager.
                if (result != MessageBoxResult.Yes)
                {
                    return false;
                }

                // Manager pin override is required if outside the backoffice hours of operation or within the minimum allowable time.
                int tempEmployeeId = 0;
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.FutureOrderProcessing, Pos.Windows.Ordering.Resources.UserMessages.EnterManagerPinToApprove, out tempEmployeeId) !=
                    CheckForPermissionResult.Approved)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion
    }
}
