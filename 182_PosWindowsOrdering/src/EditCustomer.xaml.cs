/*
 * Runs a dialog that creates a new customer or edits an existing one: name, email, birth date,
 * gender, configurable attributes, addresses, phones and stored payment cards. The constructor
 * picks the visible and required fields from the loyalty setup and wires the list views and
 * pickers. OnLoaded fills the controls from an existing customer, SearchString or TempCustomer,
 * and subscribes the card reader, the barcode reader and customer-display mirroring. The edit
 * handlers change only in-memory lists, except card tokens and OnReplaceCard, which act at once.
 * OnDoneButtonClick validates, saves through the client interface and sets DialogResult; OnClosing
 * and OnClosed undo the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Credit;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Service;
using CustomerService = Pos.Windows.Service.CustomerService;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for EditCustomer.xaml
    /// </summary>

    public partial class EditCustomer : PosBaseWindow
    {
        #region Data members

        // Data members
        private CollectionViewSource _addressesSource;
        /// <summary>
        /// Working copy of the addresses. OnLoaded fills it from the customer, the add, edit and
        /// delete handlers change it, and it is copied into the customer only when Done succeeds.
        /// _addressesSource wraps this plain List, which raises no change notifications, so every
        /// change here is followed by View.Refresh; the phone and payment lists below follow the
        /// same pattern.
        /// </summary>
        private List<CustomerAddress> _addresses = new List<CustomerAddress>();
        /// <summary>
        /// Attribute options listed in _attributesListBox. UpdateControlsVisibility replaces this
        /// list when the loyalty options name in-store registration attributes. OnLoaded reads it
        /// to restore saved values and Done reads it to enforce required attributes, so it must be
        /// filled before either runs.
        /// </summary>
        private List<CustomerAttributeOptionMetaData> _attributes =
            new List<CustomerAttributeOptionMetaData>();
        /// <summary>
        /// Entered attribute values, keyed by CustomerAttributeId. A non-option-group attribute
        /// keeps one entry, which is overwritten on change; an option group may hold several
        /// entries with the same id, one per selected label.
        /// </summary>
        private CustomerAttributeValues _attributeValues = new CustomerAttributeValues();
        /// <summary>
        /// Null while a new customer is being created. A successful Done assigns the created
        /// customer here, so the Customer property gives the caller the saved record in both modes.
        /// </summary>
        private Customer _customer;
        /// <summary>
        /// Receives text for the customer-facing display; the handlers clear the display with
        /// CustomerDisplayManager.ClearDisplay before each SetText.
        /// </summary>
        private CustomerDisplayController _customerController;
        private CollectionViewSource _paymentsSource;
        private List<CustomerPayment> _payments = new List<CustomerPayment>();
        private CollectionViewSource _phonesSource;
        private List<CustomerPhoneNumber> _phones = new List<CustomerPhoneNumber>();
        /// <summary>
        /// Border brush that UpdateRequiredFields applies, with a 3-unit border, to controls whose
        /// field is required.
        /// </summary>
        private Brush _requiredBrush = new SolidColorBrush(Color.FromRgb(252, 161, 11));
        /// <summary>
        /// Turns credit card numbers into tokens before a payment is stored and deletes the token
        /// when a stored credit card is removed; gift card numbers never pass through it.
        /// </summary>
        private Common.ITokenizationService _tokenizationService;

        // public delegates
        public delegate void ShowCardDataDelegate();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditCustomer"/> class.
        /// </summary>
        /// <param name="customer">The customer.</param>
        public EditCustomer(Customer customer = null)
        {
            _tokenizationService = new Service.TokenizationService(LoggerFactory.CreateLogger<Service.TokenizationService>());
            _customerController =
                new CustomerDisplayController(LoggerFactory.CreateLogger(typeof(CustomerDisplayController).Name));
            _customer = customer;

            var settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Settings.ILocationSettings>(false);
            var loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Loyalty.Core.ILoyaltyService>(false);
            // The provider name is compared in lower case, so the Syrator enum name must lower-case
            // to exactly the provider string for Syrator loyalty field lists to apply.
            if (loyaltyService?.LoyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower())
            {
                // This cast throws if the provider options are not SyratorLoyaltyOptions, so the
                // provider name check above must stay in step with the options type.
                var syratorLoyaltySettings = (SyratorLoyaltyOptions)settings.Options.Loyalty.ProviderOptions;
                // The chosen field lists are read later by OnLoaded, UpdateControlsVisibility,
                // SubscribeCustomerDisplay, OnClosing and the Done checks. The properties are
                // public, so a caller can still replace them after construction, provided it does
                // so before the window loads.
                VisibleFields = syratorLoyaltySettings.CustomerDisplayFields;
                RequiredFields = syratorLoyaltySettings.InStoreRegistrationRequiredFields;
            }
            else if (loyaltyService?.AllowSyratorCustomerUsage == true)
            {
                // When Syrator customers are used without Syrator loyalty, the future-ordering field
                // lists decide which fields show and which are required.
                VisibleFields = settings.Options.FutureOrdering.CustomerDisplayFields;
                // When neither branch applies, VisibleFields and RequiredFields keep the new
                // CustomerFieldOptions instances from their property initializers.
                RequiredFields = settings.Options.FutureOrdering.CustomerRequiredFields;
            }

            // Named controls exist only after InitializeComponent, so every control access below
            // must follow it; the field lists chosen above need no controls.
            InitializeComponent();
            Loaded += OnLoaded;
            // Escape sets DialogResult to false, which in WPF closes a window shown with
            // ShowDialog and leaves _customer as it was.
            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                {
                    DialogResult = false;
                }
            };

            // The dialog copies the active POS window's size and window state so that it covers
            // the owner; with no active owner it keeps its XAML size.
            Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            // On small screens, make Window appear as a page and maximized
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;

                // Below 1024 units of width, _mainGrid is moved into _viewBox. A WPF element can
                // have only one logical parent, so the grid is detached from LayoutRoot before it
                // becomes the view box child.
                if (Width < 1024)
                {
                    lock (_mainGrid)
                    {
                        if (_mainGrid.Parent != null)
                        {
                            LayoutRoot.Children.Remove(_mainGrid);
                        }

                        _viewBox.Child = _mainGrid;
                    }
                }
            }

            // The embedded keyboard's own cancel and done buttons are hidden; the dialog closes
            // through Escape or its Done handler instead.
            _keyboard.CancelButton.Visibility = Visibility.Collapsed;
            _keyboard.DoneButton.Visibility = Visibility.Collapsed;
            _txtFirstName.SelectAll();
            _txtFirstName.Focus();

            // Each list is exposed through a CollectionViewSource view. The current item of the
            // address and phone views drives the preferred-address and preferred-phone text
            // through the CurrentChanged handlers, and MoveCurrentTo(null) starts with nothing
            // current. The handlers are attached before OnLoaded fills the lists, so the preferred
            // items chosen there update the text too.
            _addressesSource = new CollectionViewSource();
            _addressesSource.Source = _addresses;
            _addressesSource.View.CurrentChanged += OnAddresesViewCurrentChanged;
            _addressesSource.View.MoveCurrentTo(null);
            _addressesListBox.ItemsSource = _addressesSource.View;

            _phonesSource = new CollectionViewSource();
            _phonesSource.Source = _phones;
            _phonesSource.View.CurrentChanged += OnPhonesViewCurrentChanged;
            _phonesSource.View.MoveCurrentTo(null);
            _phonesListBox.ItemsSource = _phonesSource.View;

            _paymentsSource = new CollectionViewSource();
            _paymentsSource.Source = _payments;
            // Payments need no current-changed handler; the current item is moved only to a newly
            // added card.
            _paymentsSource.View.MoveCurrentTo(null);
            _paymentsListBox.ItemsSource = _paymentsSource.View;

            // The first entry matters: ResetAdressControls selects index 0, so Person is the
            // default type after every reset.
            _addressType.ItemsSource = new List<AddressType>
            {
                AddressType.Person,
                AddressType.Business,
                AddressType.Home
            };

            // OnAddPhoneButtonClick resets the selection to index 0, so Cell is the type offered
            // after each added phone.
            _phoneType.ItemsSource = new List<PhoneNumberType>
            {
                PhoneNumberType.Cell,
                PhoneNumberType.Mobile,
                PhoneNumberType.Home,
                PhoneNumberType.Business
            };

            // Gift cards are always offered. Credit cards are inserted at index 0 only when stored
            // credit cards are enabled, so they then appear first in the picker. This list also
            // decides which branch OnAddCardButtonClick takes.
            List<TenderType> cardTypes = new List<TenderType>
            {
                TenderType.GiftCard
            };
            var ccSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>(true);
            var ccSettings = ccSettingsFactory.GetCreditCardOptionSettings<Payment.Common.CreditCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);
            if (ccSettings.EnableStoredCreditCards)
            {
                cardTypes.Insert(0, TenderType.CreditCard);
            }

            _cardType.ItemsSource = cardTypes;

            // Index 0 is a placeholder, so a combo index equals the month number: index 3 is the
            // culture's third month name. MonthNames has 13 entries to allow 13-month calendars,
            // and Take(12) drops the last one. OnLoaded sets SelectedIndex from BirthDate.Month on
            // this basis, and the Done checks treat index 0 as nothing chosen.
            List<string> months = new List<string>
            {
                "[Month]"
            };
            months.AddRange(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames.Take(12));

            _birthdayMonth.ItemsSource = months;
            _birthdayMonth.SelectedIndex = 0;

            // Days use the same placeholder scheme: index 14 is "14". Every month offers 1 to 31;
            // whether the combination is a real date is left to the parse in ParseBirthDate.
            List<string> days = new List<string>
            {
                "[Day]"
            };
            for (int i = 1; i < 32; i++)
            {
                days.Add(i.ToString());
            }

            _birthdayDay.ItemsSource = days;
            _birthdayDay.SelectedIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        /// <value>The account number.</value>
        public string AccountNumber
        {
            // Reads and writes the text box directly. When an existing customer is edited,
            // OnLoaded overwrites any value set before the window loads.
            get { return _txtAccountNumber.Text; }
            set { _txtAccountNumber.Text = value; }
        }

        /// <summary>
        /// Gets the updated customer.
        /// </summary>
        /// <value>The updated customer.</value>
        public Customer Customer
        {
            // Returns the customer passed to the constructor, or the customer created by a
            // successful Done. It stays null if a new-customer dialog is cancelled.
            get { return _customer; }
        }

        /// <summary>
        /// Gets or sets the search string.
        /// </summary>
        /// <value>The search string.</value>
        public string SearchString { get; set; }

        /// <summary>
        /// Gets or sets the temp customer.
        /// </summary>
        public Customer TempCustomer { get; set; }

        /// <summary>
        /// Gets or sets the track1 data.
        /// </summary>
        /// <value>The track1 data.</value>
        public string Track1Data { get; set; }

        /// <summary>
        /// Gets or sets the track2 data.
        /// </summary>
        /// <value>The track2 data.</value>
        public string Track2Data { get; set; }

        /// <summary>
        /// Drives the required checks in OnDoneButtonClick and IsNewPhoneValid, and the highlighted
        /// borders from UpdateRequiredFields.
        /// </summary>
        public CustomerFieldOptions RequiredFields { get; set; } = new CustomerFieldOptions();
        /// <summary>
        /// Drives which controls UpdateControlsVisibility hides and which text boxes are mirrored
        /// to the customer display.
        /// </summary>
        public CustomerFieldOptions VisibleFields { get; set; } = new CustomerFieldOptions();

        #endregion

        #region Methods

        /// <summary>
        /// Records a value for an attribute option in _attributeValues. For any type other than
        /// OptionGroup, an existing entry with the same CustomerAttributeId is overwritten; option
        /// groups always append. For example, typing "A" and then "AB" in a text attribute leaves
        /// one entry, "AB". Adding labels X and Y to an option group leaves two entries with the
        /// same id, which is why the list box handler removes the old entries first.
        /// </summary>
        private void AddCustomerAttributeValue(CustomerAttributeOptionMetaData option, string value)
        {
            if (option == null)
            {
                return;
            }

            bool found = false;
            foreach (CustomerAttributeValue attributeValue in _attributeValues)
            {
                // The type test sits inside the loop, so for option groups no entry ever matches
                // and found stays false.
                if ((option.CustomerAttribute.Type != CustomerAttributeType.OptionGroup) &&
                    (attributeValue.CustomerAttributeId == option.CustomerAttributeId))
                {
                    attributeValue.Value = value;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                CustomerAttributeValue attributeValue = new CustomerAttributeValue
                {
                    CustomerAttributeId = option.CustomerAttributeId,
                    Value = value
                };

                _attributeValues.Add(attributeValue);
            }
        }

        /// <summary>
        /// Called from Done so that an address typed into the fields but never added or saved is
        /// not lost. With both address lines empty nothing happens and true is returned, even if
        /// city, state or zip hold text. In edit mode the text goes into the selected address;
        /// otherwise a new address is validated and appended. False means validation failed and a
        /// message was shown.
        /// </summary>
        private bool AttemptSaveAddress()
        {
            bool result = true;

            if (!string.IsNullOrEmpty(_txtAddress1.Text) ||
                !string.IsNullOrEmpty(_txtAddress2.Text))
            {
                if (_saveAddress.Visibility == Visibility.Visible)
                {
                    // In edit mode with no selected address, nothing is saved and result stays
                    // true.
                    if (_addressesListBox.SelectedItem != null)
                    {
                        var address = _addressesListBox.SelectedItem as CustomerAddress;
                        result = SaveAddress(address);
                    }
                }
                else
                {
                    var address = new CustomerAddress();
                    result = SaveAddress(address);
                    if (result)
                    {
                        // Only an address that passed SaveAddress's validation joins the list.
                        _addresses.Add(address);
                        _addressesSource.View.Refresh();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills city, state and zip from the location's default customer options, overwriting
        /// whatever they hold. It runs after each added address and during OnLoaded, where a
        /// TempCustomer address filled in afterwards still takes precedence.
        /// </summary>
        private void DefaultAddress()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            _txtCity.Text = Helper.OptionsHelper.GetDefaultCustomerCity(clientInterface);
            _txtState.Text = Helper.OptionsHelper.GetDefaultCustomerState(clientInterface);
            _txtZip.Text = Helper.OptionsHelper.GetDefaultCustomerZip(clientInterface);
        }

        /// <summary>
        /// Prefills the area code from the options; runs at load and after each added phone.
        /// </summary>
        private void DefaultPhone()
        {
            _txtAreaCode.Text = Helper.OptionsHelper.GetDefaultCustomerAreaCode(
                PosWindowsClient.ClientInterface);
        }

        /// <summary>
        /// Returns true if options are set to capture birthdate year
        /// </summary>
        /// <returns></returns>
        private static bool DoCaptureBirthDateYear()
        {
            // Year capture is offered only by Syrator loyalty options; any other provider falls back
            // to month and day pickers.
            var syratorLoyaltyOptions = PosWindowsClient.ClientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            return (syratorLoyaltyOptions != null) ? syratorLoyaltyOptions.CaptureBirthDateYear : false;
        }

        /// <summary>
        /// Strips formatting from a phone entry. Each of '(', ')', '-' and ' ' is removed once;
        /// then the first remaining non-digit is removed and that result is returned at once.
        /// Example: "(555) 123-4567" loses '(', ')', '-' and ' ' in turn and returns "5551234567".
        /// "555.1234" has none of the four, so the loop drops '.' and returns "5551234".
        /// </summary>
        private string GetNumbersOnly(string resource)
        {
            string result = resource;

            // Remove special chars
            if (result.IndexOf('(') >= 0)
            {
                result = result.Remove(result.IndexOf('('), 1);
            }

            if (result.IndexOf(')') >= 0)
            {
                result = result.Remove(result.IndexOf(')'), 1);
            }

            if (result.IndexOf('-') >= 0)
            {
                result = result.Remove(result.IndexOf('-'), 1);
            }

            if (result.IndexOf(' ') >= 0)
            {
                result = result.Remove(result.IndexOf(' '), 1);
            }

            foreach (char ch in result)
            {
                if (!char.IsDigit(ch))
                {
                    return result.Remove(result.IndexOf(ch), 1);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the address fields as typed. An address type must be selected first.
        /// Pos.Client.ValidationHelper then returns null for a valid address or an error message,
        /// which is shown when prompt is true. Returns false on either failure.
        /// </summary>
        private bool IsAddressValid(bool prompt = true)
        {
            if (_addressType.SelectedItem == null)
            {
                if (prompt)
                {
                    PosClientMessageBox.Show(UserMessages.AddressTypeRequired);
                }

                return false;
            }

            // The country comes from the location options, not from the form, and SaveAddress
            // stores the same value.
            var country = PosWindowsClient.ClientInterface.Options.Location.Country;
            var error = Pos.Client.ValidationHelper.ValidateAddress(
                _txtAddress1.Text,
                _txtAddress2.Text,
                _txtCity.Text,
                _txtState.Text,
                country,
                _txtZip.Text);
            if (error == null)
            {
                return true;
            }
            else
            {
                if (prompt)
                {
                    PosClientMessageBox.Show(error);
                }
                return false;
            }
        }

        /// <summary>
        /// Validates the phone fields before they become a CustomerPhoneNumber. A type is always
        /// required, and an empty number fails here only when phone numbers are required. With
        /// prompt false the method stops there and skips the full CustomerPhoneNumber.IsValid
        /// check, which is run on a throwaway phone built with the dashes removed from the number.
        /// </summary>
        private bool IsNewPhoneValid(bool prompt = true)
        {
            if (_phoneType.SelectedItem == null)
            {
                if (prompt)
                {
                    PosClientMessageBox.Show(UserMessages.PhoneTypeRequired);
                }

                return false;
            }

            if (RequiredFields.PhoneNumber && string.IsNullOrEmpty(_txtPhone.Text))
            {
                if (prompt)
                {
                    PosClientMessageBox.Show(UserMessages.PhoneNumberRequired);
                }

                return false;
            }
            if (prompt)
            {
                CustomerPhoneNumber phone = new CustomerPhoneNumber
                {
                    Number = _txtPhone.Text.Replace("-", ""),
                    AreaCode = _txtAreaCode.Text,
                    Extension = _txtExtension.Text,
                    Type = (PhoneNumberType)_phoneType.SelectedItem
                };
                if (!phone.IsValid)
                {
                    PosClientMessageBox.Show(UserMessages.PhoneNumberNotValid);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a new address built from the fields. SaveAddress validates it and clears the
        /// fields; only then is the address appended, the view refreshed and the default city,
        /// state and zip restored.
        /// </summary>
        private void OnAddAddressButtonClick(object sender, RoutedEventArgs e)
        {
            var address = new CustomerAddress();
            bool success = SaveAddress(address);
            if (success)
            {
                _addresses.Add(address);
                _addressesSource.View.Refresh();
                DefaultAddress();
            }
        }

        /// <summary>
        /// Validates the card fields and appends a stored payment. The checks run in order: card
        /// type; number; for credit cards, a four-digit expiration whose first two digits are a
        /// month from 1 to 12 and which CardHelper does not report as expired; then the number's
        /// detected card type. Each failure shows one message and returns without changing the
        /// list.
        /// </summary>
        private void OnAddCardButtonClick(object sender, RoutedEventArgs e)
        {
            if (_cardType.SelectedItem == null)
            {
                PosClientMessageBox.Show(UserMessages.CardTypeRequired);
                return;
            }

            if (string.IsNullOrEmpty(_txtCardNumber.Text))
            {
                PosClientMessageBox.Show(UserMessages.CardNumberRequired);
                return;
            }

            // Stays 0 for gift cards, which need no expiration.
            byte month = 0;
            if ((TenderType)_cardType.SelectedItem == TenderType.CreditCard)
            {
                if (string.IsNullOrEmpty(_txtExpiration.Text))
                {
                    PosClientMessageBox.Show(UserMessages.ExpirationDateRequired);
                    return;
                }

                // The expiration is four digits with the month first, so a value starting with 00
                // or 13 passes the digit check but fails the month range below.
                if (_txtExpiration.Text.Length != 4)
                {
                    PosClientMessageBox.Show(UserMessages.InvalidExpirationDate);
                    return;
                }

                for (int i = 0; i < _txtExpiration.Text.Length; i++)
                {
                    if (!char.IsDigit(_txtExpiration.Text[i]))
                    {
                        PosClientMessageBox.Show(UserMessages.InvalidExpirationDate);
                        return;
                    }
                }

                month = byte.Parse(_txtExpiration.Text.Substring(0, 2));
                short.Parse(_txtExpiration.Text.Substring(2));
                if ((month < 1) || (month > 12))
                {
                    PosClientMessageBox.Show(UserMessages.InvalidExpirationDate);
                    return;
                }

                if (CardHelper.IsCardExpired(_txtExpiration.Text))
                {
                    PosClientMessageBox.Show(UserMessages.CardExpired);
                    return;
                }
            }

            // A credit card number must map to a known CardType, and a gift card number must not;
            // a gift card number that looks like a credit card is therefore rejected.
            CardType cardType = CardHelper.GetTypeFromNumber(_txtCardNumber.Text);
            if (((TenderType)_cardType.SelectedItem == TenderType.CreditCard) && (cardType == CardType.Unknown))
            {
                PosClientMessageBox.Show(UserMessages.CreditCardNotValid);
                return;
            }

            if (((TenderType)_cardType.SelectedItem == TenderType.GiftCard) && (cardType != CardType.Unknown))
            {
                PosClientMessageBox.Show(UserMessages.GiftCardNotValid);
                return;
            }

            // Success!
            CustomerPayment payment = null;

            // Credit cards are stored as a token together with the detected card type; the raw
            // number stays only in the text box until it is cleared below. Gift cards keep the raw
            // number and whatever the hidden expiration field holds.
            if ((TenderType)_cardType.SelectedItem == TenderType.CreditCard)
            {
                // Tokenize
                var token = _tokenizationService.Tokenize(_txtCardNumber.Text);
                // When tokenization returns an empty string, the add stops without a message and
                // the entered number and expiration stay in place.
                if (token == string.Empty)
                {
                    return;
                }
                payment = new CustomerPayment
                {
                    AccountNumber = token,
                    CardType = cardType,
                    ExpirationDate = _txtExpiration.Text,
                    TenderType = (TenderType)_cardType.SelectedItem
                };
            }
            else
            {
                payment = new CustomerPayment
                {
                    TenderType = (TenderType)_cardType.SelectedItem,
                    AccountNumber = _txtCardNumber.Text,
                    ExpirationDate = _txtExpiration.Text
                };
            }
            // The new payment becomes current and the fields are cleared, ready for another card.
            _payments.Add(payment);
            _paymentsSource.View.MoveCurrentTo(payment);
            _paymentsSource.View.Refresh();
            _txtCardNumber.Text = string.Empty;
            _txtExpiration.Text = string.Empty;
        }

        /// <summary>
        /// Turns valid phone fields into a CustomerPhoneNumber with the dashes removed from the
        /// number, so "555-1234" is stored as "5551234". The phone is appended and made current so
        /// the preferred-phone text follows it. The fields are then cleared and the default area
        /// code restored.
        /// </summary>
        private void OnAddPhoneButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.IsNewPhoneValid())
            {
                var phone = new CustomerPhoneNumber();
                phone.Number = _txtPhone.Text.Replace("-", "");
                phone.AreaCode = _txtAreaCode.Text;
                phone.Extension = _txtExtension.Text;
                phone.Type = (PhoneNumberType)_phoneType.SelectedItem;

                _phones.Add(phone);
                _phonesSource.View.MoveCurrentTo(phone);
                _phonesSource.View.Refresh();
                _txtPhone.Text = string.Empty;
                _txtAreaCode.Text = string.Empty;
                _txtExtension.Text = string.Empty;
                _phoneType.SelectedIndex = _phoneType.Items.Count > 0 ? 0 : -1;
                this.DefaultPhone();
            }
        }

        /// <summary>
        /// Shows the current address and its notes as the preferred address. If the selection
        /// changes while an address is being edited, the edit is abandoned: the buttons return to
        /// add mode and the fields are cleared.
        /// </summary>
        private void OnAddresesViewCurrentChanged(object sender, EventArgs e)
        {
            if (_addressesSource.View.CurrentItem is CustomerAddress)
            {
                _preferredAddress.Text = (_addressesSource.View.CurrentItem as CustomerAddress).FullAddress;
                _note.Text = (_addressesSource.View.CurrentItem as CustomerAddress).Notes;
            }

            // _editAddress is collapsed only in edit mode, which OnEditAddressButtonClick enters.
            if (_editAddress.Visibility == Visibility.Collapsed)
            {
                OnCancelAddressButtonClick(null, null);
            }
        }

        /// <summary>
        /// Moves focus to the number once exactly three characters are in the area code; pasting a
        /// longer value does not move focus.
        /// </summary>
        private void OnAreaCodeTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_txtAreaCode.Text.Length == 3)
            {
                _txtPhone.Focus();
            }
        }

        /// <summary>
        /// Stores the chosen value for the attribute option in the combo's DataContext and shows it
        /// on the customer display.
        /// </summary>
        private void OnAttributeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender is ComboBox) &&
                (((ComboBox)sender).DataContext is CustomerAttributeOptionMetaData))
            {
                ComboBox combo = sender as ComboBox;
                CustomerAttributeOptionMetaData option = combo.DataContext as CustomerAttributeOptionMetaData;
                AddCustomerAttributeValue(option, combo.SelectedValue.ToString());
                CustomerDisplayManager.ClearDisplay();
                _customerController.SetText(combo.SelectedValue.ToString());
            }
        }

        /// <summary>
        /// Replaces every stored value for this option with the current selection. Entries with the
        /// option's id are removed from the end backwards, so RemoveAt does not shift entries still
        /// to be visited, and then each selected label is added. For an option group, selecting X
        /// and Y leaves two entries; for other types AddCustomerAttributeValue overwrites, leaving
        /// only the last label. The customer display shows the first selected label.
        /// </summary>
        private void OnAttributeListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender is ListBox) &&
                (((ListBox)sender).DataContext is CustomerAttributeOptionMetaData))
            {
                ListBox combo = sender as ListBox;
                CustomerAttributeOptionMetaData option = combo.DataContext as CustomerAttributeOptionMetaData;
                if (option == null)
                {
                    return;
                }

                for (int i = _attributeValues.Count() - 1; i >= 0; i--)
                {
                    if (_attributeValues[i].CustomerAttributeId == option.CustomerAttributeId)
                    {
                        _attributeValues.RemoveAt(i);
                    }
                }

                foreach (var label in combo.SelectedItems)
                {
                    AddCustomerAttributeValue(option, label.ToString());
                }

                if (combo.SelectedItems.Count > 0)
                {
                    CustomerDisplayManager.ClearDisplay();
                    _customerController.SetText(combo.SelectedItems[0].ToString());
                }
            }
        }

        /// <summary>
        /// Stores the text of an attribute text box on every change, overwriting the previous
        /// value, and mirrors it to the customer display.
        /// </summary>
        private void OnAttributeTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if ((sender is TextBox) &&
                (((TextBox)sender).DataContext is CustomerAttributeOptionMetaData))
            {
                TextBox text = sender as TextBox;
                CustomerAttributeOptionMetaData option = text.DataContext as CustomerAttributeOptionMetaData;
                AddCustomerAttributeValue(option, text.Text);
                CustomerDisplayManager.ClearDisplay();
                _customerController.SetText(text.Text);
            }
        }

        /// <summary>
        /// Opens a date picker for the year-capturing birth date. The picker starts on today when
        /// the label is empty, on the label's date when it parses, and on the date 21 years ago
        /// when the label holds text that does not parse. A confirmed date is shown as a short date
        /// string, which ParseBirthDate later parses back.
        /// </summary>
        private void OnBirthDateClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            var datePicker = new DatePickerModal();
            var selectedDate = DateTime.Now.Date;
            if (_birthDate.Content != null &&
                !string.IsNullOrEmpty(_birthDate.Content.ToString()) &&
                !DateTime.TryParse(_birthDate.Content.ToString(), out selectedDate))
            {
                selectedDate = DateTime.Now.AddYears(-21);
            }
            datePicker.SelectedDate = selectedDate;
            if (datePicker.Show())
            {
                _birthDate.Content = datePicker.SelectedDate.ToShortDateString();
                CustomerDisplayManager.ClearDisplay();
            }
        }

        /// <summary>
        /// Shows the combo's current value on the customer display when it gains focus;
        /// OnBirthdayComboBoxSelectionChanged does the same on each change.
        /// </summary>
        private void OnBirthdayComboBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is ComboBox)
            {
                var combo = sender as ComboBox;
                CustomerDisplayManager.ClearDisplay();
                _customerController.SetText(combo.SelectedValue.ToString());
            }
        }

        private void OnBirthdayComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox)
            {
                ComboBox combo = sender as ComboBox;
                CustomerDisplayManager.ClearDisplay();
                _customerController.SetText(combo.SelectedValue.ToString());
            }
        }

        /// <summary>
        /// The expiration box and its label are shown only for credit cards. Hidden, unlike
        /// Collapsed, keeps their layout space, so the form does not shift when the type changes.
        /// </summary>
        private void OnCardTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((_cardType.SelectedValue is TenderType) &&
                ((TenderType)_cardType.SelectedValue == TenderType.CreditCard))
            {
                _txtExpiration.Visibility = Visibility.Visible;
                _expirationLabel.Visibility = Visibility.Visible;
            }
            else
            {
                _txtExpiration.Visibility = Visibility.Hidden;
                _expirationLabel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Leaves address edit mode: Save and Cancel are collapsed, Edit and Add are shown again,
        /// and the fields are cleared without touching the address that was being edited. Also
        /// called with null arguments from OnAddresesViewCurrentChanged.
        /// </summary>
        private void OnCancelAddressButtonClick(object sender, RoutedEventArgs e)
        {
            _saveAddress.Visibility = _cancelAddress.Visibility = Visibility.Collapsed;
            _editAddress.Visibility = _addAddress.Visibility = Visibility.Visible;
            ResetAdressControls();
        }

        /// <summary>
        /// Releases the mag stripe and barcode readers subscribed in OnLoaded.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            Hardware.Devices.DeviceManager.UnsubscribeMagStripeReader();
            Hardware.Devices.DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        /// <summary>
        /// Detaches the customer-display handlers that SubscribeCustomerDisplay attached, using the
        /// same VisibleFields tests, so the two methods must stay in step. If VisibleFields changes
        /// between load and close, handlers attached under the old values stay attached; removing a
        /// handler that was never attached does nothing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            var visibleFields = VisibleFields;
            if (visibleFields.FirstName)
            { 
                _txtFirstName.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.LastName)
            { 
                _txtLastName.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.Address)
            { 
                _txtAddress1.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.Address)
            {
                _txtAddress2.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.Address)
            { 
                _txtCity.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.Address)
            { 
                _txtState.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.Address)
            { 
                _txtZip.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.PhoneNumber)
            { 
                _txtPhone.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
            if (visibleFields.EmailAddress)
            {
                _txtEmail.TextChanged -= _customerController.OnNewCustomerControllerTextChanged;
            }
        }

        /// <summary>
        /// Date picker for a date-type attribute bound through the button's DataContext. The picker
        /// starts on the button's date, on today when the button is empty, or on the current time
        /// when its text does not parse. A confirmed date is stored as a short date string and
        /// shown on the button and the customer display.
        /// </summary>
        private void OnDateTimeButtonClick(object sender, RoutedEventArgs e)
        {
            if ((sender is Button) &&
                (((Button)sender).DataContext is CustomerAttributeOptionMetaData))
            {
                Button button = sender as Button;
                CustomerAttributeOptionMetaData option = button.DataContext as CustomerAttributeOptionMetaData;
                DatePickerModal datePicker = new DatePickerModal();
                DateTime selectedDate = DateTime.Now.Date;
                if (button.Content != null &&
                    !string.IsNullOrEmpty(button.Content.ToString()) &&
                    !DateTime.TryParse(button.Content.ToString(), out selectedDate))
                {
                    selectedDate = DateTime.Now;
                }

                datePicker.SelectedDate = selectedDate;
                if (datePicker.Show())
                {
                    var date = datePicker.SelectedDate;
                    AddCustomerAttributeValue(option, date.ToShortDateString());
                    button.Content = date.ToShortDateString();
                    CustomerDisplayManager.ClearDisplay();
                    _customerController.SetText(date.ToShortDateString());
                }
            }
        }

        /// <summary>
        /// Removes the address bound to the row's button from the working list; the customer record
        /// keeps it until Done saves the list.
        /// </summary>
        private void OnDeleteAddressButtonClick(object sender, RoutedEventArgs e)
        {
            if ((sender is Button) &&
                (((Button)sender).DataContext is CustomerAddress))
            {
                CustomerAddress address = (sender as Button).DataContext as CustomerAddress;
                if (_addresses.Contains(address))
                {
                    _addresses.Remove(address);
                    _addressesSource.View.Refresh();
                }
            }
        }

        /// <summary>
        /// Removes a stored card after the user confirms. For a credit card the token is deleted
        /// first, and if that fails the payment stays in the list. Gift cards are only removed from
        /// the list.
        /// </summary>
        private void OnDeleteCardButtonClick(object sender, RoutedEventArgs e)
        {
            if ((sender is Button) &&
                (((Button)sender).DataContext is CustomerPayment))
            {
                CustomerPayment payment = (sender as Button).DataContext as CustomerPayment;


                MessageBoxResult result = PosClientMessageBox.Show(UserMessages.ConfirmDeleteStoredPayment, MessageBoxButtonType.YesNo);
                if (result == MessageBoxResult.No)
                {
                    return;
                }


                if (payment.TenderType == TenderType.CreditCard)
                {
                    // Delete token 
                    bool success = _tokenizationService.DeleteToken(payment.AccountNumber);
                    if (!success)
                    {
                        return;
                    }
                }

                if (_payments.Contains(payment))
                {
                    _payments.Remove(payment);
                    _paymentsSource.View.Refresh();
                }
            }
        }

        private void OnDeletePhoneButtonClick(object sender, RoutedEventArgs e)
        {
            if ((sender is Button) &&
                (((Button)sender).DataContext is CustomerPhoneNumber))
            {
                CustomerPhoneNumber phone = (sender as Button).DataContext as CustomerPhoneNumber;
                if (_phones.Contains(phone))
                {
                    _phones.Remove(phone);
                    _phonesSource.View.Refresh();
                }
            }
        }

        /// <summary>
        /// Validates the form and saves it. The checks run in this order: the account number
        /// against loyalty cards and, when online, against other customers; the pending address and
        /// phone fields; the required fields, email format, gender and attributes; the address and
        /// phone counts; the birth date parse. Each failure shows a message, often switches to the
        /// tab that holds the problem, and returns with the dialog open.
        /// </summary>
        private void OnDoneButtonClick(object sender, RoutedEventArgs e)
        {
            var clientInterface = PosWindowsClient.ClientInterface;

            // Check account number
            if (_txtAccountNumber.Text.Length > 0)
            {
                // A non-empty account number must resolve to a loyalty card; a ClientException or
                // a missing card stops the save.
                LoyaltyCard card = null;
                try
                {
                    card = clientInterface.LoyaltyCards.GetLoyaltyCardFromAccountNumber(_txtAccountNumber.Text);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }

                if (card == null)
                {
                    PosClientMessageBox.Show(UserMessages.InvalidAccountNumber);
                    return;
                }

                // The ownership check needs the data center connection or a healthy heartbeat
                // service. Offline it is skipped, and only the loyalty card lookup above applies.
                bool canAccessOnlineCustomer = OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter ||
                    Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>()?.IsHealthy == true;
                if (canAccessOnlineCustomer)
                {
                    Customer otherCustomer = null;
                    try
                    {
                        otherCustomer = CustomerService.GetByAccountNumber(_txtAccountNumber.Text, true);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return;
                    }

                    // A conflict is reported only when an existing customer is being edited and
                    // the account number belongs to a customer with a different id.
                    if ((otherCustomer != null) && (_customer != null) && (otherCustomer.Id != _customer.Id))
                    {
                        PosClientMessageBox.Show(UserMessages.CardAssignedToAnotherCustomer);
                        return;
                    }
                }
            }

            // Pending address and phone text is saved before the required checks, so an address or
            // phone typed but never added still counts toward the address and phone requirements
            // below.
            if (!this.AttemptSaveAddress())
            {
                _addressesBtn.IsChecked = true;
                return;
            }

            // Text in the number or the extension triggers the add; an area code alone does not.
            // OnAddPhoneButtonClick validates again before it adds.
            if (!string.IsNullOrEmpty(_txtPhone.Text) || !string.IsNullOrEmpty(_txtExtension.Text))
            {
                if (this.IsNewPhoneValid())
                {
                    this.OnAddPhoneButtonClick(null, null);
                }
                else
                {
                    _phonesBtn.IsChecked = true;
                    return;
                }
            }

            var requiredFields = RequiredFields;
            // Check required fields
            if (requiredFields.FirstName && string.IsNullOrEmpty(_txtFirstName.Text))
            {
                PosClientMessageBox.Show(UserMessages.FirstNameRequired);
                return;
            }

            if (requiredFields.LastName && string.IsNullOrEmpty(_txtLastName.Text))
            {
                PosClientMessageBox.Show(UserMessages.LastNameRequired);
                return;
            }

            if (requiredFields.EmailAddress && string.IsNullOrEmpty(_txtEmail.Text))
            {
                PosClientMessageBox.Show(UserMessages.EmailAddressRequired);
                return;
            }

            // && binds tighter than ||, so this reads: birth date required, and either (no year
            // capture and month or day still at index 0) or (year capture and the date label
            // empty).
            if (requiredFields.BirthDate && (!DoCaptureBirthDateYear() &&
                (_birthdayMonth.SelectedIndex <= 0 || _birthdayDay.SelectedIndex <= 0) ||
                DoCaptureBirthDateYear() && string.IsNullOrEmpty((string)_birthDate.Content)))
            {
                PosClientMessageBox.Show(UserMessages.BirthdayRequired);
                _personalInfoBtn.IsChecked = true;
                return;
            }

            // The email format is checked whenever an address is present, whether email is
            // required or not.
            if (!string.IsNullOrEmpty(_txtEmail.Text))
            {
                if (Syrator.EmailHelper.ValidateAddress(_txtEmail.Text) == false)
                {
                    PosClientMessageBox.Show(UserMessages.EmailAddressNotValid);
                    return;
                }
            }

            if (requiredFields.Gender &&
                (_genderFemale.IsChecked == false && _genderMale.IsChecked == false))
            {
                PosClientMessageBox.Show(UserMessages.GenderRequired);
                _personalInfoBtn.IsChecked = true;
                return;
            }

            // Each required attribute needs an entry in _attributeValues with its id and a
            // non-empty value. For text attributes with a ValidationExpression, the value must
            // also match it, and Regex.IsMatch finds a match anywhere in the value unless the
            // expression is anchored. Only the first entry with a matching id is examined, so for
            // an option group the first selected label decides.
            foreach (CustomerAttributeOptionMetaData option in _attributes)
            {
                if (option.Required)
                {
                    bool found = false;
                    foreach (CustomerAttributeValue attributeValue in _attributeValues)
                    {
                        if (attributeValue.CustomerAttributeId == option.CustomerAttributeId)
                        {
                            // An empty value ends the search with found still false, and the
                            // attribute is reported as empty.
                            if (string.IsNullOrEmpty(attributeValue.Value))
                            {
                                break;
                            }
                            
                            if (option.CustomerAttribute.Type == CustomerAttributeType.Text &&
                                !string.IsNullOrEmpty(option.CustomerAttribute.ValidationExpression))
                            {
                                if (!(new Regex(option.CustomerAttribute.ValidationExpression).IsMatch(attributeValue.Value)))
                                {
                                    PosClientMessageBox.Show(option.CustomerAttribute.Name + UserMessages.NotValid);
                                    _personalInfoBtn.IsChecked = true;
                                    return;
                                }
                            }
                            
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        PosClientMessageBox.Show(option.CustomerAttribute.Name + UserMessages.CannotBeEmpty);
                        _personalInfoBtn.IsChecked = true;
                        return;
                    }
                }
            }

            // The counts include anything AttemptSaveAddress and the pending-phone step added
            // above.
            if (requiredFields.Address && (_addresses.Count == 0))
            {
                PosClientMessageBox.Show(UserMessages.AddressRequired);
                _addressesBtn.IsChecked = true;
                return;
            }

            if (requiredFields.PhoneNumber && (_phones.Count == 0))
            {
                PosClientMessageBox.Show(UserMessages.PhoneNumberRequired);
                _phonesBtn.IsChecked = true;
                return;
            }

            // Null when the provider options are of another type; DefaultLoyaltyCardId then falls
            // back to 0 in both branches below.
            var syratorLoyaltyOptions = clientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;

            // Check birthday
            DateTime? birthDate;
            // Runs last, so a bad birth date is reported only after all other checks pass;
            // birthDate is null when no date was entered.
            if (!ParseBirthDate(out birthDate))
            {
                PosClientMessageBox.Show(UserMessages.InvalidBirthDate);
                return;
            }

            // Editing changes the customer object passed to the constructor in place, before
            // UpdateCustomer is called.
            if (_customer != null)
            {
                _customer.AttributeValues.Clear();
                _customer.AttributeValues.AddRange(_attributeValues);
                // LoyaltyCardId is looked up only when the account number changed; an unchanged
                // number keeps the stored card id.
                if (_customer.AccountNumber != _txtAccountNumber.Text)
                {
                    _customer.LoyaltyCardId = clientInterface.LoyaltyCards.GetLoyaltyCardIdFromAccountNumber(
                        _txtAccountNumber.Text,
                        syratorLoyaltyOptions?.DefaultLoyaltyCardId ?? 0);
                }
                _customer.AccountNumber = _txtAccountNumber.Text;
                _customer.FirstName = _txtFirstName.Text;
                _customer.LastName = _txtLastName.Text;
                // The selected address and phone become the preferred ones; with no selection, the
                // stored preferred ids are left as they were.
                if (_addressesListBox.SelectedItem is CustomerAddress)
                {
                    _customer.PreferredAddressId = ((CustomerAddress)_addressesListBox.SelectedItem).Id;
                }
                // The address, phone and payment collections are replaced with new ones holding
                // the working lists, so deletions made in the dialog take effect.
                _customer.Addresses = new CustomerAddresses();
                _customer.Addresses.AddRange(_addresses);

                if (_phonesListBox.SelectedItem is CustomerPhoneNumber)
                {
                    _customer.PreferredPhoneNumberId = ((CustomerPhoneNumber)_phonesListBox.SelectedItem).Id;
                }
                _customer.PhoneNumbers = new CustomerPhoneNumbers();
                _customer.PhoneNumbers.AddRange(_phones);

                _customer.Payments = new CustomerPayments();
                _customer.Payments.AddRange(_payments);

                _customer.EmailAddress = _txtEmail.Text;
                _customer.BirthDate = birthDate;
                // With neither gender box checked, the stored gender is left unchanged, whereas a
                // new customer gets Gender.None.
                if (_genderMale.IsChecked == true)
                {
                    _customer.Gender = Gender.Male;
                }
                else if (_genderFemale.IsChecked == true)
                {
                    _customer.Gender = Gender.Female;
                }

                // A ClientException shows its message and keeps the dialog open for another
                // attempt.
                try
                {
                    clientInterface.UpdateCustomer(_customer);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }
            }
            else
            {
                // Creating: the signup location, source and employee come from the client
                // interface, and the preferred location is set to the signup location.
                var customer = new Customer
                {
                    AccountNumber = _txtAccountNumber.Text,
                    BirthDate = birthDate,
                    FirstName = _txtFirstName.Text,
                    Gender =
                    _genderMale.IsChecked.HasValue && _genderMale.IsChecked == true ?
                       Gender.Male : _genderFemale.IsChecked.HasValue && _genderFemale.IsChecked == true ?
                       Gender.Female : Gender.None,
                    EmailAddress = _txtEmail.Text,
                    LastName = _txtLastName.Text,
                    LoyaltyCardId = clientInterface.LoyaltyCards.GetLoyaltyCardIdFromAccountNumber(
                        _txtAccountNumber.Text,
                        syratorLoyaltyOptions?.DefaultLoyaltyCardId ?? 0),
                    PreferredLocationId = clientInterface.LocationId,
                    SignupLocationId = clientInterface.LocationId,
                    SignupSource = CustomerSource.Register,
                    SignupEmployeeId = PosWindowsClient.ClientInterface.CurrentEmployeeId
                };

                customer.Addresses = new CustomerAddresses();
                customer.Addresses.AddRange(_addresses);

                customer.Payments = new CustomerPayments();
                customer.Payments.AddRange(_payments);

                customer.PhoneNumbers = new CustomerPhoneNumbers();
                customer.PhoneNumbers.AddRange(_phones);

                customer.AttributeValues = new CustomerAttributeValues();
                customer.AttributeValues.AddRange(_attributeValues);

                try
                {
                    // NewCustomer returns the id given to the new record; on failure the dialog
                    // stays open and nothing is cached.
                    customer.Id = clientInterface.NewCustomer(customer);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }

                // The customer is cached only after a successful create, then stored in _customer
                // so the Customer property returns it.
                CustomerService.AddToCache(customer);

                _customer = customer;
            }

            // Setting DialogResult closes the dialog with a true result.
            DialogResult = true;
        }

        /// <summary>
        /// Enters edit mode for the selected address: Save and Cancel replace Edit and Add, and the
        /// fields are filled from the address. OnSaveAddressButtonClick later writes the fields
        /// back into this same object, so the list entry changes in place.
        /// </summary>
        private void OnEditAddressButtonClick(object sender, RoutedEventArgs e)
        {
            if (_addressesListBox.SelectedItem is CustomerAddress)
            {
                _saveAddress.Visibility = _cancelAddress.Visibility = Visibility.Visible;
                _editAddress.Visibility = _addAddress.Visibility = Visibility.Collapsed;

                var address = _addressesListBox.SelectedItem as CustomerAddress;
                _txtAddress1.Text = address.Address1;
                _txtAddress2.Text = address.Address2;
                _txtCity.Text = address.City;
                _txtNote.Text = address.Notes;
                _txtZip.Text = address.PostalCode;
                _txtState.Text = address.State;
                _addressType.SelectedItem = address.Type;
            }
        }

        /// <summary>
        /// When the customer store can be reached, warns if another customer already uses the
        /// email; an email that belongs to the customer being edited is not a conflict. This only
        /// warns and selects the text, and Done does not repeat the check.
        /// </summary>
        private void OnEmailLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            bool canAccessOnlineCustomer = OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter ||
                Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>()?.IsHealthy == true;
            if (canAccessOnlineCustomer && !string.IsNullOrEmpty(_txtEmail.Text))
            {
                Customer customer = null;
                try
                {
                    customer = PosWindowsClient.ClientInterface.GetCustomerByEmailAddress(_txtEmail.Text);
                }
                catch (ClientException ex)
                {
                   PosClientMessageBox.Show(ex.Message);
                   return;
                }

                bool alreadyUsed = false;
                if (_customer == null)
                {
                    if (customer != null)
                    {
                        alreadyUsed = true;
                    }
                }
                else
                {
                    if ((customer != null) && customer.Id != _customer.Id)
                    {
                        alreadyUsed = true;
                    }
                }

                if (alreadyUsed)
                {
                    PosClientMessageBox.Show(UserMessages.EmailAddressAlreadyUsed);
                    _txtEmail.SelectAll();
                }
            }
        }

        /// <summary>
        /// Prepares the form once the window is shown. UpdateControlsVisibility runs first because
        /// it fills _attributes, which restoring an existing customer's attribute values needs.
        /// Existing customer data is copied into the controls before SubscribeCustomerDisplay, so
        /// that copying is not mirrored to the customer display; the SearchString and TempCustomer
        /// prefills come after the subscription and are mirrored.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
            {
                Title = Owner.Title;
            }

            var options = PosWindowsClient.ClientInterface.Options;
            var syratorLoyaltyOptions = PosWindowsClient.ClientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // When a swipe is required to create an account, the account number box is disabled;
            // numbers then arrive from the card reader, the barcode reader or OnReplaceCard.
            if (syratorLoyaltyOptions != null &&
                syratorLoyaltyOptions.RequireSwipeToCreateAccount)
            {
                _txtAccountNumber.IsEnabled = false;
            }
            this.UpdateControlsVisibility();

            if (_customer != null)
            {
                // For each stored value, the matching options get it back. An option group
                // collects every value in SelectedValues; any other type takes it as
                // SelectedValue, and the search stops at the first matching option. Every stored
                // value is copied into _attributeValues whether an option matched or not, so
                // values for attributes that are not shown are kept on save.
                foreach (var attributeValue in _customer.AttributeValues)
                {
                    foreach (CustomerAttributeOptionMetaData option in _attributes)
                    {
                        if (attributeValue.CustomerAttributeId == option.CustomerAttributeId)
                        {
                            switch (option.CustomerAttribute.Type)
                            {
                                case CustomerAttributeType.OptionGroup:
                                {
                                    option.SelectedValues.Add(attributeValue.Value);
                                    break;
                                }

                                default:
                                {
                                    option.SelectedValue = attributeValue.Value;
                                    break;
                                }
                            }

                            if (option.CustomerAttribute.Type != CustomerAttributeType.OptionGroup)
                            {
                                break;
                            }
                        }
                    }

                    _attributeValues.Add(attributeValue);
                }

                _txtAccountNumber.Text = _customer.AccountNumber;
                _txtFirstName.Text = _customer.FirstName;
                _txtLastName.Text = _customer.LastName;
                _txtEmail.Text = _customer.EmailAddress;

                // The month and day indexes match the placeholder lists built in the constructor:
                // birth month 3 and day 14 select index 3 and index 14. SetBirthdateDisplayValue
                // also fills the year-capturing label.
                if (_customer.BirthDate != null)
                {
                    _birthdayMonth.SelectedIndex = _customer.BirthDate.Value.Month;
                    _birthdayDay.SelectedIndex = _customer.BirthDate.Value.Day;
                }
                else
                {
                    _birthdayMonth.SelectedIndex = 0;
                    _birthdayDay.SelectedIndex = 0;
                }
                SetBirthdateDisplayValue();

                if (_customer.Gender == Gender.Male)
                {
                    _genderMale.IsChecked = true;
                }
                else if (_customer.Gender == Gender.Female)
                {
                    _genderFemale.IsChecked = true;
                }
                else
                {
                    _genderFemale.IsChecked = _genderMale.IsChecked = false;
                }

                // The preferred address becomes the current view item, which fills the
                // preferred-address text through OnAddresesViewCurrentChanged.
                _addresses.AddRange(_customer.Addresses);
                foreach (CustomerAddress address in _addresses)
                {
                    if (address.Id == _customer.PreferredAddressId)
                    {
                        _addressesSource.View.MoveCurrentTo(address);
                    }
                }
                // Starts the address fields empty with the default type; DefaultAddress below then
                // fills city, state and zip.
                ResetAdressControls();

                _phones.AddRange(_customer.PhoneNumbers);
                foreach (CustomerPhoneNumber phone in _phones)
                {
                    if (phone.Id == _customer.PreferredPhoneNumberId)
                    {
                        _phonesSource.View.MoveCurrentTo(phone);
                    }
                }

                _payments.AddRange(_customer.Payments);
            }

            this.SetCountrySpecificLabels();
            this.DefaultAddress();
            this.DefaultPhone();
            _attributesListBox.ItemsSource = _attributes;
            // Card replacement is offered only for existing customers; a new customer gets an
            // account number by typing, swiping or scanning.
            _butReplaceCard.Visibility = (_customer == null) ? Visibility.Hidden : Visibility.Visible;

            this.UpdateRequiredFields();

            // Both readers stay subscribed until OnClosed, and their callbacks reach the controls
            // through the dispatcher.
            Hardware.Devices.DeviceManager.SubscribeMagStripeReader(
                this, OnReadMagStripe);

            Hardware.Devices.DeviceManager.SubscribeBarcodeReader(
                this, OnReadBarcode);

            _txtFirstName.Focus();
            _txtFirstName.SelectAll();

            this.SubscribeCustomerDisplay();

            // The lists were filled directly above, so the views are refreshed to show them.
            _addressesSource.View.Refresh();
            _phonesSource.View.Refresh();
            _paymentsSource.View.Refresh();


            // For a new customer, the search text prefills the form. A ten-digit phone, with
            // optional brackets, dots, dashes or spaces between the 3-3-4 digit groups, goes to
            // the phone fields. A string shaped like an email with a 2 to 4 letter ending goes to
            // email. Anything else goes into both first and last name. For example, "(555)
            // 123-4567" matches the phone pattern and is split by CustomerPhoneNumber.Parse.
            if (_customer == null && !String.IsNullOrEmpty(SearchString))
            {
                var numbersOnly = new Regex(@"^[\(\)\.\- ]{0,}[0-9]{3}[\(\)\.\- ]{0,}[0-9]{3}[\(\)\.\- ]{0,}[0-9]{4}[\(\)\.\- ]{0,}$");
                if (numbersOnly.IsMatch(SearchString))
                {
                    CustomerPhoneNumber phone = CustomerPhoneNumber.Parse(SearchString);
                    _txtPhone.Text = phone.Number;
                    _txtAreaCode.Text = phone.AreaCode;
                    _txtExtension.Text = phone.Extension;
                }
                else
                {
                    var email = new Regex(@"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}$");
                    if (email.IsMatch(SearchString))
                    {
                        _txtEmail.Text = SearchString;
                    }
                    else
                    {
                        _txtFirstName.Text = _txtLastName.Text = SearchString;
                    }
                }
            }

            // TempCustomer fields prefill the form only where they add something: its first phone
            // and first address unless the edited customer already has them, its name only for a
            // new customer, and its email only when the edited customer has none.
            if (TempCustomer != null)
            {
                if ((TempCustomer.PhoneNumbers.Any()) && 
                    (Customer == null || Customer.PhoneNumbers.GetByPhoneNumber(TempCustomer.PhoneNumbers[0]) == null))
                {
                    _txtAreaCode.Text = TempCustomer.PhoneNumbers[0].AreaCode;
                    _txtPhone.Text = TempCustomer.PhoneNumbers[0].Number;
                    _txtExtension.Text = TempCustomer.PhoneNumbers[0].Extension;
                }

                if (!string.IsNullOrEmpty(TempCustomer.FullName))
                {
                    if (Customer == null)
                    {
                        // Only the first two space-separated words are used: "A B C" gives first
                        // name A and last name B, and a single word sets only the first name.
                        string[] name = TempCustomer.FullName.Split(' ');
                        if (name.Count() > 0)
                        {
                            _txtFirstName.Text = name.First();
                        }
                        if (name.Count() > 1)
                        {
                            _txtLastName.Text = name[1];
                        }
                    }
                }

                if (!string.IsNullOrEmpty(TempCustomer.EmailAddress))
                {
                    if(Customer == null || string.IsNullOrEmpty(Customer.EmailAddress))
                    {
                        _txtEmail.Text = TempCustomer.EmailAddress;
                    }
                }

                if ((TempCustomer.Addresses.Any()) && 
                    (Customer == null || Customer.Addresses.GetByAddress(TempCustomer.Addresses[0]) == null))
                {
                    _txtAddress1.Text = TempCustomer.Addresses[0].Address1;
                    _txtAddress2.Text = TempCustomer.Addresses[0].Address2;
                    _txtCity.Text = TempCustomer.Addresses[0].City;
                    _txtState.Text = TempCustomer.Addresses[0].State;
                    _txtZip.Text = TempCustomer.Addresses[0].PostalCode;
                }
            }
        }

        /// <summary>
        /// Reformats a phone text box while the user types. The digits from GetNumbersOnly get a
        /// dash after the third digit when there are 4 to 7 of them, and no dash otherwise.
        /// Examples: "55512" becomes "555-12", "5551234" becomes "555-1234", and "555-12345"
        /// becomes "55512345".
        /// </summary>
        private void OnPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                var textBox = sender as TextBox;
                string numberOnly = GetNumbersOnly(textBox.Text);

                if ((numberOnly.Length >= 4) && (numberOnly.Length < 8))
                {
                    numberOnly = numberOnly.Insert(3, "-");

                    // Setting Text raises TextChanged again. On re-entry GetNumbersOnly strips the
                    // dash and yields the same string, so this comparison ends the loop.
                    if (textBox.Text != numberOnly)
                    {
                        textBox.Text = numberOnly;
                    }
                }
                else
                {
                    textBox.Text = numberOnly;
                }

                // Moves _txtPhone's caret to the end of the formatted text; OnTextFieldGotFocus
                // tells the keyboard to ignore the caret index for this field.
                _txtPhone.CaretIndex = numberOnly.Length;
            }
        }

        /// <summary>
        /// Shows the current phone, formatted with its extension, as the preferred phone.
        /// </summary>
        private void OnPhonesViewCurrentChanged(object sender, EventArgs e)
        {
            if (_phonesSource.View.CurrentItem is CustomerPhoneNumber)
            {
                _preferredPhone.Text = (_phonesSource.View.CurrentItem as CustomerPhoneNumber).FormattedPhoneNumberWithExtension;
            }
        }

        /// <summary>
        /// Swaps the loyalty card. A card window collects the new account number, and a number
        /// already held by anyone, including this customer, is refused. For a new customer the
        /// number only goes into the text box and is saved by Done. For an existing customer, after
        /// confirmation, the account number and LoyaltyCardId are set and UpdateCustomer saves at
        /// once, without waiting for Done.
        /// </summary>
        private void OnReplaceCard(object sender, RoutedEventArgs e)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var replaceLoyaltyCard = new EnrollNewCardWindow();
            var loyaltyOptions = clientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            replaceLoyaltyCard.Owner = this;
            replaceLoyaltyCard.SetPromptText(UserMessages.SwipeReplacementCard);
            // Zero swipes is passed when loyalty options are not Syrator.
            replaceLoyaltyCard.SwipeCount = loyaltyOptions?.NewCardSwipesNeeded ?? 0;
            replaceLoyaltyCard.IsLoyalty = true;
            var result = replaceLoyaltyCard.ShowDialog();
            if (!(result.Value))
            {
                return;
            }

            string accountNumber = replaceLoyaltyCard.AccountNumber;

            Customer otherCustomer;
            try
            {
                // This lookup runs without the online check that Done uses; a ClientException
                // shows its message and stops the swap.
                otherCustomer = CustomerService.GetByAccountNumber(accountNumber, true);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return;
            }

            if (otherCustomer != null)
            {
                if (otherCustomer.Id == _customer.Id)
                {
                    PosClientMessageBox.Show(UserMessages.CardAlreadyAssigned + " " + _customer.FullName + ".");
                    return;
                }
                PosClientMessageBox.Show(UserMessages.CardAssignedToAnotherMember);
                return;
            }

            if (_customer == null) //UI only, save on Done button event
            {
                _txtAccountNumber.Text = accountNumber;
                return;
            }

            if (PosClientMessageBox.Show(UserMessages.ReplaceLoyaltyCard + " " + _customer.FullName + "?", MessageBoxButtonType.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            _customer.AccountNumber = accountNumber;
            // The card id follows the new account number, with the same default fallback that Done
            // uses.
            _customer.LoyaltyCardId = clientInterface.LoyaltyCards.GetLoyaltyCardIdFromAccountNumber(_customer.AccountNumber, loyaltyOptions?.DefaultLoyaltyCardId ?? 0);

            try
            {
                clientInterface.UpdateCustomer(_customer);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return;
            }
            _txtAccountNumber.Text = _customer.AccountNumber;
        }

        /// <summary>
        /// Removes carriage returns and line feeds from the scan, then hands it to
        /// ProcessBarcodeData through the dispatcher.
        /// </summary>
        private void OnReadBarcode(IBarcodeData barcodeData)
        {
            var barcode = barcodeData.Data;
            barcode = barcode.Replace("\r", "");
            barcode = barcode.Replace("\n", "");
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new Action<string>(this.ProcessBarcodeData), barcode);
        }

        /// <summary>
        /// Stores both tracks in Track1Data and Track2Data and queues ProcessCardData, which reads
        /// them from these properties when it runs rather than taking them as arguments.
        /// </summary>
        internal void OnReadMagStripe(IMagStripeData data)
        {
            Track1Data = data.Track1;
            Track2Data = data.Track2;
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ShowCardDataDelegate(this.ProcessCardData));
        }

        /// <summary>
        /// Writes the fields into the selected address. Only a successful save leaves edit mode, so
        /// an invalid address keeps the fields and buttons as they were.
        /// </summary>
        private void OnSaveAddressButtonClick(object sender, RoutedEventArgs e)
        {
            if (_addressesListBox.SelectedItem != null)
            {
                var address = _addressesListBox.SelectedItem as CustomerAddress;
                if (SaveAddress(address))
                {
                    _saveAddress.Visibility = _cancelAddress.Visibility = Visibility.Collapsed;
                    _editAddress.Visibility = _addAddress.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Points the on-screen keyboard at the focused text box and sets its mode. The email box
        /// gets the .com key, the shortcuts and an email pattern; every other box clears the
        /// pattern. Shift is forced on for the state box, and for the name, city and address boxes
        /// when they are empty; other boxes turn shift off.
        /// </summary>
        private void OnTextFieldGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox)
            {
                _keyboard.TextBox = sender as TextBox;
                _keyboard.ShowDotComButton = false;
                _keyboard.RegExRule = string.Empty;

                if (sender == _txtEmail)
                {
                    _keyboard.ShowDotComButton = true;
                    _keyboard.ShowKeyboardShortcuts(true);
                    _keyboard.RegExRule = @"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}$";
                }

                var visibleFields = VisibleFields;
                TextBox textbox = sender as TextBox;
                if (_keyboard.TextBox == _txtState)
                {
                    _keyboard.IsShift = true;
                }
                else if (_keyboard.TextBox == _txtFirstName || _keyboard.TextBox == _txtLastName ||
                    _keyboard.TextBox == _txtCity || _keyboard.TextBox == _txtAddress1 || _keyboard.TextBox == _txtAddress2)
                {
                    if (string.IsNullOrEmpty(_keyboard.TextBox.Text))
                    {
                        _keyboard.IsShift = true;
                    }
                }
                else if (_keyboard.IsShift)
                {
                    _keyboard.IsShift = false;
                }

                // Mirrors the focused field's current text to the customer display, for the same
                // visible fields that SubscribeCustomerDisplay mirrors while typing.
                if ((visibleFields.FirstName && textbox == _txtFirstName) ||
                    (visibleFields.LastName && textbox == _txtLastName) ||
                    (visibleFields.Address && textbox == _txtAddress1) ||
                    (visibleFields.Address && textbox == _txtAddress2) ||
                    (visibleFields.Address && textbox == _txtCity) ||
                    (visibleFields.Address && textbox == _txtState) ||
                    (visibleFields.Address && textbox == _txtZip) ||
                    (visibleFields.PhoneNumber && textbox == _txtPhone) ||
                    (visibleFields.EmailAddress && textbox == _txtEmail))
                {
                    CustomerDisplayManager.ClearDisplay();
                    _customerController.SetText(textbox.Text);
                }

                // Only the phone box ignores the caret index; OnPhoneTextChanged rewrites its text
                // and moves the caret itself.
                if (textbox == _txtPhone)
                {
                    _keyboard.IgnoreCaretIndex = true;
                }
                else
                {
                    _keyboard.IgnoreCaretIndex = false;
                }
            }
        }

        /// <summary>
        /// Clears the customer display whenever a text field loses focus.
        /// </summary>
        private void OnTextFieldLostFocus(object sender, RoutedEventArgs e)
        {
            CustomerDisplayManager.ClearDisplay();
        }

        /// <summary>
        /// For the name, city and address boxes, shift goes on when the box is empty or its last
        /// character is a space, and off once another character follows, so each word is started
        /// with shift on.
        /// </summary>
        private void OnTitleTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox textBox = sender as TextBox;
                if (textBox == _txtFirstName || textBox == _txtLastName ||
                    textBox == _txtCity || textBox == _txtAddress1 || textBox == _txtAddress2)
                {
                    if (textBox.Text.Length == 0)
                    {
                        _keyboard.IsShift = true;
                    }
                    else if (textBox.Text[textBox.Text.Length - 1] == ' ' && !_keyboard.IsShift)
                    {
                        _keyboard.IsShift = true;
                    }
                    else if (_keyboard.IsShift)
                    {
                        _keyboard.IsShift = false;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the birth date controls into a nullable date. It returns true with null when
        /// nothing was entered, true with a date when the input parses, and false otherwise. In
        /// year-capture mode the label text is parsed. Otherwise the month name and day are joined
        /// with the fixed year 1900, as in "January-5-1900", and DateTime.TryParse decides. If only
        /// one of month or day is chosen, its placeholder text ends up in that string.
        /// </summary>
        private bool ParseBirthDate(out DateTime? birthDate)
        {
            // Nothing chosen in either combo counts as no birth date.
            if (!DoCaptureBirthDateYear() && _birthdayMonth.SelectedIndex <= 0 && _birthdayDay.SelectedIndex <= 0)
            {
                birthDate = null;
                return true;
            }

            string inputDate;
            if (DoCaptureBirthDateYear())
            {
                inputDate = (string)_birthDate.Content;
                if (string.IsNullOrEmpty(inputDate))
                {
                    birthDate = null;
                    return true;
                }
                // A default-year birthday is shown as month and day only; left unchanged, it keeps
                // its stored date rather than being parsed into the current year.
                if (_customer?.BirthDate != null && inputDate == _customer.BirthDate.Value.ToString("MMMM dd"))
                {
                    birthDate = _customer.BirthDate;
                    return true;
                }
            }
            else
            {
                inputDate = _birthdayMonth.SelectedValue + "-" + _birthdayDay.SelectedValue + "-1900";
            }

            DateTime parsedDate;
            if (DateTime.TryParse(inputDate, out parsedDate))
            {
                birthDate = parsedDate;
                return true;
            }

            birthDate = null;
            return false;
        }

        /// <summary>
        /// Scans are ignored while the dialog is not the active window. On the payments tab a scan
        /// fills the card number; on any other tab it fills the account number.
        /// </summary>
        private void ProcessBarcodeData(string data)
        {
            if (!IsActive)
            {
                return;
            }
            if (_paymentsBtn.IsChecked.GetValueOrDefault())
            {
                _txtCardNumber.Text = data;
            }
            else
            {
                _txtAccountNumber.Text = data;
            }
        }

        /// <summary>
        /// Handles a swipe queued by OnReadMagStripe, and track 2 must parse first. A number that
        /// is not a known card type is treated as a loyalty card when the account number box is
        /// empty: both tracks are parsed again for the loyalty account number, which must match a
        /// loyalty card. Otherwise, on the payments tab, the number and expiration fill the card
        /// fields. Swipes outside these cases are ignored.
        /// </summary>
        private void ProcessCardData()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            string AccountNumber = string.Empty;
            string ExpirationDate = string.Empty;

            bool cardRead = false;
            if (Track2Data.Length > 0)
            {
                cardRead = CardHelper.ParseTrack2Data(
                    Track2Data, out AccountNumber, out ExpirationDate);
            }

            if (cardRead)
            {
                if ((CardHelper.GetTypeFromNumber(AccountNumber) == CardType.Unknown) &&
                    string.IsNullOrEmpty(_txtAccountNumber.Text))
                {
                    string coName;
                    OrderingUIHelper.ParseLoyaltyCardData(Track1Data, Track2Data,
                        out AccountNumber, out ExpirationDate, out coName);

                    if (clientInterface.LoyaltyCards.GetLoyaltyCardFromAccountNumber(AccountNumber) == null)
                    {
                        PosClientMessageBox.Show(UserMessages.InvalidLoyaltyCard);
                        return;
                    }

                    _txtAccountNumber.Text = AccountNumber;
                    return;
                }
                else if (_paymentsBtn.IsChecked.GetValueOrDefault())
                {
                    _txtCardNumber.Text = AccountNumber;
                    _txtExpiration.Text = ExpirationDate;
                }
            }
        }

        /// <summary>
        /// Clears every address field, rebinds the same address type list and selects its first
        /// entry, Person.
        /// </summary>
        private void ResetAdressControls()
        {
            _txtAddress1.Text = _txtAddress2.Text = _txtCity.Text =
                _txtNote.Text = _txtState.Text = _txtZip.Text = string.Empty;
            var addressTypeList = (List<AddressType>)_addressType.ItemsSource;
            _addressType.ItemsSource = null;
            _addressType.ItemsSource = addressTypeList;
            _addressType.SelectedIndex = _addressType.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// Validates the address fields and copies them into the given address, which may be new or
        /// the one being edited. The zip is trimmed first, or set to null when empty, so validation
        /// and the stored value agree. On success the address becomes current, the view is
        /// refreshed and the fields are cleared; on failure only the zip trim has taken effect.
        /// </summary>
        private bool SaveAddress(CustomerAddress address)
        {
            _txtZip.Text = string.IsNullOrEmpty(_txtZip.Text) ? null : _txtZip.Text.Trim();
            if (!IsAddressValid())
            {
                return false;
            }

            address.Address1 = _txtAddress1.Text;
            address.Address2 = _txtAddress2.Text;
            address.City = _txtCity.Text;
            address.Country = PosWindowsClient.ClientInterface.Options.Location.Country;
            address.Notes = _txtNote.Text;
            address.PostalCode = _txtZip.Text;
            address.State = _txtState.Text;
            address.Type = (AddressType)_addressType.SelectedItem;

            _addressesSource.View.MoveCurrentTo(address);
            _addressesSource.View.Refresh();
            ResetAdressControls();
            return true;
        }

        /// <summary>
        /// Fills the year-capturing birth date label and is called only from OnLoaded for an
        /// existing customer. A birth date on the default year is shown as month and day only,
        /// which ParseBirthDate recognises and keeps.
        /// </summary>
        private void SetBirthdateDisplayValue()
        {
            var birthdate = _customer.BirthDate;
            if (birthdate == null)
            {
                _birthDate.Content = string.Empty;
                return;
            }

            if (CustomerHelper.IsUsingDefaultBirthDateYear(birthdate.Value.Year))
            {
                _birthDate.Content = birthdate.Value.ToString("MMMM dd");
                return;
            }

            _birthDate.Content = birthdate.Value.ToShortDateString();
        }

        /// <summary>
        /// Uses the location country's labels for the state or province field and the postal code
        /// field.
        /// </summary>
        private void SetCountrySpecificLabels()
        {
            var country = PosWindowsClient.ClientInterface.Options.Location.Country;
            _stateProvinceLabel.Text = Globalization.CountryStore.GetCountry(country).StateProvinceLabel;
            _postalCodeLabel.Text = Globalization.CountryStore.GetCountry(country).PostalCodeLabel;
        }

        /// <summary>
        /// Mirrors typing in the visible fields to the customer display; OnClosing removes the same
        /// handlers using the same tests.
        /// </summary>
        private void SubscribeCustomerDisplay()
        {
            var visibleFields = VisibleFields;
            if (visibleFields.FirstName)
            {
                _txtFirstName.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.LastName)
            {
                _txtLastName.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.Address)
            {
                _txtAddress1.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.Address)
            {
                _txtAddress2.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.Address)
            {
                _txtCity.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.Address)
            {
                _txtState.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.Address)
            {
                _txtZip.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }

            if (visibleFields.PhoneNumber)
            {
                _txtPhone.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }
            
            if (visibleFields.EmailAddress)
            {
                _txtEmail.TextChanged += _customerController.OnNewCustomerControllerTextChanged;
            }
        }

        /// <summary>
        /// Hides the fields that VisibleFields does not show, picks the first tab, loads the
        /// registration attributes and chooses the birth date mode. Called from OnLoaded before any
        /// customer data is copied in.
        /// </summary>
        private void UpdateControlsVisibility()
        {
            var options = PosWindowsClient.ClientInterface.Options;
            if (!VisibleFields.FirstName)
            {
                _txtFirstNameLabel.Visibility = _txtFirstName.Visibility = Visibility.Hidden;
            }

            if (!VisibleFields.LastName)
            {
                _txtLastNameLabel.Visibility = _txtLastName.Visibility = Visibility.Hidden;
            }

            if (!VisibleFields.EmailAddress)
            {
                _txtEmailLabel.Visibility = _txtEmail.Visibility = Visibility.Hidden;
            }

            if (!VisibleFields.BirthDate)
            {
                _birthdayLabel.Visibility =
                    _birthdayMonth.Visibility =
                    _birthdayDay.Visibility =
                    _birthDate.Visibility = Visibility.Collapsed;
            }

            if (!VisibleFields.Gender)
            {
                _genderMale.Visibility = _genderFemale.Visibility = Visibility.Collapsed;
            }

            if (!VisibleFields.Address)
            {
                _addressesBtn.Visibility = Visibility.Collapsed;
            }
            if (!VisibleFields.Payments)
            {
                _paymentsBtn.Visibility = Visibility.Collapsed;
            }

            if (!VisibleFields.PhoneNumber)
            {
                _phonesBtn.Visibility = Visibility.Collapsed;
            }

            // The first tab shown is the first visible one in the order addresses, phones,
            // personal information, payments. Personal information is tested here, before the
            // check further down that may collapse it.
            if (_addressesBtn.Visibility == Visibility.Visible)
            {
                _addressGrid.Visibility = Visibility.Visible;
                _addressesBtn.IsChecked = true;
            }
            else if (_phonesBtn.Visibility == Visibility.Visible)
            {
                _phonesGrid.Visibility = Visibility.Visible;
                _phonesBtn.IsChecked = true;
            }
            else if (_personalInfoBtn.Visibility == Visibility.Visible)
            {
                _personalGrid.Visibility = Visibility.Visible;
                _personalInfoBtn.IsChecked = true;
            }
            else
            {
                _paymentsGrid.Visibility = Visibility.Visible;
                _paymentsBtn.IsChecked = true;
            }

            var syratorLoyaltyOptions = options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // Each in-store registration attribute is looked up by id. Ids with no attribute are
            // dropped, and the rest become options carrying their Required flag.
            if ((syratorLoyaltyOptions != null) &&
                (syratorLoyaltyOptions.InStoreRegistrationCustomerAttributes != null) &&
                (syratorLoyaltyOptions.InStoreRegistrationCustomerAttributes.Count() > 0))
            {
                _attributesListBox.Visibility = Visibility.Visible;
                _attributes =
                    syratorLoyaltyOptions.InStoreRegistrationCustomerAttributes
                    .Select(inStoreRegistrationCustomerAttribute => new
                    {
                        inStoreRegistrationCustomerAttribute,
                        attribute = PosWindowsClient.ClientInterface.CustomerAttributes.GetById(
                            inStoreRegistrationCustomerAttribute.CustomerAttributeId)
                    })
                    .Where(a => a.attribute != null)
                    .Select(a => new CustomerAttributeOptionMetaData(a.attribute, a.inStoreRegistrationCustomerAttribute.Required))
                    .ToList();
            }
            else
            {
                _attributesListBox.Visibility = Visibility.Collapsed;
            }

            // The personal information tab and grid are collapsed when there are no attribute
            // items and neither gender nor birth date is visible.
            if ((_attributesListBox.Items.Count == 0) && !VisibleFields.Gender && !VisibleFields.BirthDate)
            {
                _personalGrid.Visibility = Visibility.Collapsed;
                _personalInfoBtn.Visibility = Visibility.Collapsed;
            }

            // A visible birth date uses either the month and day combos or, when the year is
            // captured, the date button alone.
            if (VisibleFields.BirthDate)
            {
                _birthDate.Visibility = Visibility.Collapsed;
                if (DoCaptureBirthDateYear())
                {
                    _birthDate.Visibility = Visibility.Visible;
                    _birthdayDay.Visibility = _birthdayMonth.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Marks required fields with the required brush and a 3-unit border. A required birth date
        /// marks the month and day combos.
        /// </summary>
        private void UpdateRequiredFields()
        {
            var requiredFields = RequiredFields;
            var borderTh = new Thickness(3);
            var requiredBrush = _requiredBrush;

            if (requiredFields.FirstName)
            {
                _txtFirstName.BorderBrush = requiredBrush;
                _txtFirstName.BorderThickness = borderTh;
            }

            if (requiredFields.LastName)
            {
                _txtLastName.BorderBrush = requiredBrush;
                _txtLastName.BorderThickness = borderTh;
            }

            // Address1, city, state and zip are marked, but Address2 is not.
            if (requiredFields.Address)
            {
                _txtAddress1.BorderBrush = requiredBrush;
                _txtAddress1.BorderThickness = borderTh;

                _txtCity.BorderBrush = requiredBrush;
                _txtCity.BorderThickness = borderTh;

                _txtState.BorderBrush = requiredBrush;
                _txtState.BorderThickness = borderTh;

                _txtZip.BorderBrush = requiredBrush;
                _txtZip.BorderThickness = borderTh;
            }

            // The area code is marked together with the phone number.
            if (requiredFields.PhoneNumber)
            {
                _txtAreaCode.BorderBrush = requiredBrush;
                _txtAreaCode.BorderThickness = borderTh;

                _txtPhone.BorderBrush = requiredBrush;
                _txtPhone.BorderThickness = borderTh;
            }

            if (requiredFields.EmailAddress)
            {
                _txtEmail.BorderBrush = requiredBrush;
                _txtEmail.BorderThickness = borderTh;
            }

            if (requiredFields.BirthDate)
            {
                _birthdayMonth.BorderBrush = _birthdayDay.BorderBrush = requiredBrush;
                _birthdayMonth.BorderThickness = _birthdayDay.BorderThickness = borderTh;
            }
        }

        #endregion
    }
}
