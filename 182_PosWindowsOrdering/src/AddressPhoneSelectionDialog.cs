/*
 * Shows a modal dialog for choosing or typing an address and phone number, and returns the choice
 * through SelectedAddress and SelectedPhoneNumber. The constructor matches the active
 * PosBaseWindow's size and calls InitializeControls, which has two modes. With no customer, the
 * text fields are editable and filled from the passed-in values or from configured defaults. With
 * a customer, the edit panels are disabled and the values come from combo boxes, whose selection
 * handlers copy the chosen record into the fields. OnPreviewMouseDown and OnPhonePreviewMouseDown
 * open modal keyboards, and Prev/Next move the open keyboard around the address fields.
 * OnDoneButtonClick validates, stores the results and sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using Pos.Client;
using Pos.CompCard.Core;
using Pos.Globalization;
using Pos.Windows.Ordering.Helper;
using Syrator.Windows;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for AddressPhoneSelectionDialog.xaml
    /// </summary>
    public partial class AddressPhoneSelectionDialog : PosBaseWindow
    {
        /// <summary>
        /// The text box the open keyboard is editing. OnPreviewMouseDown sets it, Prev/Next move it
        /// around the address cycle, and OnKeyboardAddressChanged writes into it.
        /// </summary>
        private TextBox _currentAddressTextBox;
        /// <summary>
        /// Null switches the dialog into free-entry mode, both in InitializeControls and in
        /// OnDoneButtonClick.
        /// </summary>
        private Customer _customer;
        /// <summary>
        /// Replaced on every OnPreviewMouseDown. The Prev/Next handlers dereference it, so they
        /// assume a keyboard has already been opened.
        /// </summary>
        private ModalKeyboard _keyboard;
        /// <summary>
        /// Looked up on first use and then reused for each later keyboard.
        /// </summary>
        private DataTemplate _keyboardTitleTemplate;
        private CustomerAddress _selectedAddress;
        private CustomerPhoneNumber _selectedPhone;

        /// <summary>
        /// Both are set only in OnDoneButtonClick, so read them only after the dialog returned
        /// true. A Done that fails phone validation in free-entry mode may already have stored an
        /// address.
        /// </summary>
        internal CustomerAddress SelectedAddress { get { return _selectedAddress; } }
        internal CustomerPhoneNumber SelectedPhoneNumber { get { return _selectedPhone; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressPhoneSelectionDialog"/> class.
        /// </summary>
        public AddressPhoneSelectionDialog(Customer customer, CustomerAddress currentAddress, CustomerPhoneNumber currentPhone)
        {
            _customer = customer;

            // Set before InitializeComponent so the XAML bindings resolve against this window as
            // soon as they are created.
            DataContext = this;  //bindings are in this object

            InitializeComponent();

            // Escape cancels. Assigning DialogResult on a modal WPF window closes it.
            KeyDown += (object o, KeyEventArgs k) => {
                if (k.Key == Key.Escape) DialogResult = false;
            };

            // When an owner exists, the dialog copies its size and window state so it covers it.
            // Without an owner, the XAML size stays.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }

            // Must follow InitializeComponent, because it reads and writes the named controls.
            InitializeControls(currentAddress, currentPhone);
        }

        private void addressesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetAddress(_addressesComboBox.SelectedItem as CustomerAddress);
        }

        private void phonesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetPhone(_phonesComboBox.SelectedItem as CustomerPhoneNumber);
        }

        /// <summary>
        /// Fills only blank city, state and zip fields, so values already copied from an address
        /// are kept. Address lines and phone are left untouched.
        /// </summary>
        private void DefaultAddress()
        {
            var clientInterface = PosWindowsClient.ClientInterface;

            // no previous customer with address, so set some defaults
            if (string.IsNullOrEmpty(_txtCity.Text))
                _txtCity.Text = OptionsHelper.GetDefaultCustomerCity(clientInterface);

            if (string.IsNullOrEmpty(_txtState.Text))
                _txtState.Text = OptionsHelper.GetDefaultCustomerState(clientInterface);

            if (string.IsNullOrEmpty(_txtZip.Text))
                _txtZip.Text = OptionsHelper.GetDefaultCustomerZip(clientInterface);
        }

        /// <summary>
        /// Picks the address, then the phone, in the same order: first the record whose Id matches
        /// the current one, otherwise the customer's preferred record, otherwise the first in the
        /// list. For example, with addresses of Id 5 and 9 and a current Id of 9, the second entry
        /// is selected. With a current Id of 7 nothing matches, so the preferred address or index 0
        /// is used. Selecting an item raises SelectionChanged, whose handler copies the record into
        /// the text fields.
        /// </summary>
        private void InitializeControls(CustomerAddress currentAddress, CustomerPhoneNumber currentPhone)
        {
            if (_customer == null)
            {
                // no previous customer so show start with a blank address

                _title.Text = UserMessages.EnterAddressAndPhone;

                _addressListLabel.Visibility = Visibility.Collapsed;
                _addressesComboBox.Visibility = Visibility.Collapsed;

                _phoneListLabel.Visibility = Visibility.Collapsed;
                _phonesComboBox.Visibility = Visibility.Collapsed;

                if (currentAddress != null)
                {
                    SetAddress(currentAddress);
                }
                else
                {
                    DefaultAddress();
                }

                if (currentPhone != null)
                {
                    SetPhone(currentPhone);
                }
            }
            else
            {
                // there is a customer so disable editing

                _addressPanel.IsEnabled = false;
                _phonePanel.IsEnabled = false;

                // the phone and address stuff

                var addresses = new CustomerAddresses();
                // The combo box is bound to this collection before it is filled.
                _addressesComboBox.ItemsSource = addresses;

                if (_customer.Addresses.Count > 0)
                {
                    // start with the regular customer addresses
                    addresses.AddRange(_customer.Addresses);

                    // see if there is anything selected
                    if (currentAddress != null)
                    {
                        // see if the same address exists
                        var address = addresses.SingleOrDefault((i) => { return i.Id == currentAddress.Id; });
                        // SingleOrDefault throws InvalidOperationException if two addresses share
                        // the current Id.
                        if (address != null)
                        {
                            _addressesComboBox.SelectedItem = address;
                        }
                    }

                    // if nothing is selected
                    if (_addressesComboBox.SelectedIndex == -1)
                    {
                        // see if there a preferred address
                        if (_customer.PreferredAddress != null)
                        {
                            // WPF ignores a SelectedItem that is not in the items list, so the
                            // preferred address is selected only if that same object (by Equals)
                            // is among the customer's addresses.
                            _addressesComboBox.SelectedItem = _customer.PreferredAddress;
                        }
                        else
                        {
                            // start with the first one
                            _addressesComboBox.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    // With no stored addresses, the combo box stays empty and only the blank city,
                    // state and zip fields get defaults.
                    DefaultAddress();
                }

                // phone numbers

                var phones = new CustomerPhoneNumbers();
                _phonesComboBox.ItemsSource = phones;

                // With no stored phones, nothing is selected. Done then substitutes an empty
                // CustomerPhoneNumber.
                if (_customer.PhoneNumbers.Count > 0)
                {
                    // start with the regular phones
                    phones.AddRange(_customer.PhoneNumbers);

                    // see if there is anything selected
                    if (currentPhone != null)
                    {
                        // see if the same phone exists
                        var phone = phones.SingleOrDefault((i) => { return i.Id == currentPhone.Id; });
                        if (phone != null)
                        {
                            _phonesComboBox.SelectedItem = phone;
                        }
                    }

                    // if nothing is selected
                    if (_phonesComboBox.SelectedIndex == -1)
                    {
                        // see if there a preferred phone
                        if (_customer.PreferredPhoneNumber != null)
                        {
                            _phonesComboBox.SelectedItem = _customer.PreferredPhoneNumber;
                        }
                        else
                        {
                            // start with the first one
                            _phonesComboBox.SelectedIndex = 0;
                        }
                    }
                }
            }

            // Runs in both modes, because the labels depend only on the location's country.
            SetCountrySpecificLabels();
        }

        /// <summary>
        /// In free-entry mode, a new address is built from the fields and validated, and the phone
        /// is optional. In customer mode, the combo selections are used, an address is required and
        /// a missing phone becomes an empty number. Any failure shows a message and returns with
        /// the dialog still open.
        /// </summary>
        private void OnDoneButtonClick(object sender, RoutedEventArgs e)
        {
            if (_customer == null)
            {
                // The country always comes from the location options, not from user input.
                var country = PosWindowsClient.ClientInterface.Options.Location.Country;

                // ok, we need to check first for a valid address and phone
                var zip = string.IsNullOrEmpty(_txtZip.Text) ? null : _txtZip.Text.Trim();
                var error = ValidationHelper.ValidateAddress(_txtAddress1.Text, _txtAddress2.Text, _txtCity.Text, _txtState.Text, country, zip);

                if (error != null)
                {
                    PosClientMessageBox.Show(error, System.Windows.MessageBoxButton.OK);
                    return;
                }

                // Id 0 marks the address as not yet stored.
                _selectedAddress = new CustomerAddress
                {
                    Id = 0, // always new
                    Address1 = _txtAddress1.Text,
                    Address2 = _txtAddress2.Text,
                    City = _txtCity.Text,
                    Country = country,
                    State = _txtState.Text,
                    PostalCode = zip
                };

                CustomerPhoneNumber number;

                // A blank phone box is allowed and yields an empty number.
                if (string.IsNullOrEmpty(_phoneTextBox.Text))
                {
                    number = new CustomerPhoneNumber();
                }
                else
                {
                    number = CustomerPhoneNumber.Parse(_phoneTextBox.Text);
                    // A number that fails to parse or is not valid keeps the dialog open with an
                    // error.
                    if (number == null || !number.IsValid)
                    {
                        PosClientMessageBox.Show(UserMessages.PhoneNumberNotValid, MessageBoxButton.OK);
                        return;
                    }
                }

                _selectedPhone = number;
            }
            else
            {
                _selectedAddress = _addressesComboBox.SelectedItem as CustomerAddress;
                if (_selectedAddress == null)
                {
                    PosClientMessageBox.Show(UserMessages.AddressRequired, MessageBoxButton.OK);
                    return;
                }

                _selectedPhone = _phonesComboBox.SelectedItem as CustomerPhoneNumber;
                if (_selectedPhone == null)
                    _selectedPhone = new CustomerPhoneNumber();
            }

            // Reached only after every check passes. Setting it closes the dialog with a true
            // result.
            DialogResult = true;
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// An empty box seeds the phone pad with the configured default area code. The box is
        /// updated only when the pad is confirmed, and focus returns to the box either way.
        /// </summary>
        private void OnPhonePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string phone = _phoneTextBox.Text;

            if (string.IsNullOrEmpty(phone))
                phone = OptionsHelper.GetDefaultCustomerAreaCode(PosWindowsClient.ClientInterface);

            var keyboard = new PhonePadModal();
            keyboard.PhoneNumber = phone;

            if (keyboard.Show())
                _phoneTextBox.Text = keyboard.PhoneNumber;

            _phoneTextBox.Focus();
        }

        /// <summary>
        /// Opens a fresh keyboard titled for the tapped field. While the keyboard is shown, its
        /// TextChanged mirrors the text live into _currentAddressTextBox, which Prev/Next can move
        /// to another field. On confirmation, the final text goes to whichever field is current at
        /// that moment. The handler is detached afterward so a closed keyboard cannot keep writing.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _keyboard = new ModalKeyboard();

            if(_keyboardTitleTemplate == null)
                _keyboardTitleTemplate = FindResource("KeyboardTitleTemplate") as DataTemplate;

            // A sender that is not a TextBox leaves the new keyboard unused and opens nothing.
            TextBox txBox = sender as TextBox;
            if(txBox == null)
                return;

            _keyboard.IsShift = true;
            _keyboard.MaxLength = 256;
            _keyboard.Text = txBox.Text;
            _keyboard.Title = GetTitle(txBox);
            _keyboard.TitleTemplate = _keyboardTitleTemplate;

            _currentAddressTextBox = txBox;

            _keyboard.TextChanged += this.OnKeyboardAddressChanged;

            if (_keyboard.Show())
            {
                _currentAddressTextBox.Text = _keyboard.Text;
                _currentAddressTextBox.Focus();
            }

            _keyboard.TextChanged -= this.OnKeyboardAddressChanged;
            
            // Focus ends on the originally tapped box, even if Prev/Next moved editing elsewhere.
            txBox.Focus();
        }

        /// <summary>
        /// Compares the box by reference against each known field. Any other box gets an empty
        /// title.
        /// </summary>
        private string GetTitle(TextBox txBox)
        {
            if(txBox == _phoneTextBox)
            {
                return UserMessages.EnterCustomerPhoneNumber;
            }
            else if (txBox == _txtAddress1)
            {
                return UserMessages.EnterAddress1;
            }
            else if(txBox == _txtAddress2)
            {
                return UserMessages.EnterAddress2;
            }

            else if(txBox == _txtCity)
            {
                return UserMessages.EnterCity;
            }
            else if(txBox == _txtState)
            {
                return UserMessages.EnterState;
            }
            else if(txBox == _txtZip)
            {
                return UserMessages.EnterZipcode2;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reformats by digit count after stripping separators. 1 to 3 digits stay bare. 4 to 7
        /// digits get a dash after the third, so 1234567 becomes 123-4567. 8 to 10 digits become a
        /// bracketed group: 1234567890 becomes "123 4567890", then "(123 4567890", then "(123)
        /// 4567890", then "(123) 456-7890", and 12345678 becomes "(123) 456-78". More than 10
        /// digits stay bare. The caret is then moved to the end.
        /// </summary>
        private void OnKeyboardPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            var tbPhone = sender as TextBox;

            if (tbPhone != null)
            {
                var phone = tbPhone.Text;

                //Make sure it is all numbers
                var justNumbers = this.GetNumbersOnly(phone);

                if(justNumbers.Length >= 4 && justNumbers.Length < 8)
                {
                    //Just add a "-" after index 3
                    justNumbers = justNumbers.Insert(3, "-");
                    
                    if(tbPhone.Text != justNumbers)
                        tbPhone.Text = justNumbers;
                }
                else if(justNumbers.Length >= 8 && justNumbers.Length <= 10)
                {
                    // Format it right (assuming USA phone numbers)
                    justNumbers = justNumbers.Insert(3, " ");
                    justNumbers = justNumbers.Insert(0, "(");
                    
                    justNumbers = justNumbers.Insert(4, ")");

                    justNumbers = justNumbers.Insert(9, "-");

                    if(tbPhone.Text != justNumbers)
                        tbPhone.Text = justNumbers;
                }
                else
                {
                    tbPhone.Text = justNumbers;
                }

                //Move caret to end of text that is typed
                tbPhone.CaretIndex = tbPhone.Text.Length;
            }
        }

        /// <summary>
        /// Removes at most one of each of '(', ')', '-' and ' ', taking the first occurrence. Any
        /// other character passes through. For example, "(123) 456-7890" becomes "1234567890".
        /// </summary>
        private string GetNumbersOnly(string formattedNumber)
        {
            var number = formattedNumber;

            if (number.IndexOf('(') >= 0)
                number = number.Remove(number.IndexOf('('), 1);
            if (number.IndexOf(')') >= 0)
                number = number.Remove(number.IndexOf(')'), 1);
            if (number.IndexOf('-') >= 0)
                number = number.Remove(number.IndexOf('-'), 1);
            if (number.IndexOf(' ') >= 0)
                number = number.Remove(number.IndexOf(' '), 1);

            return number;
        }

        /// <summary>
        /// Steps backward through the cycle Address1, Zip, State, City, Address2, Address1. A
        /// current box outside the cycle, such as the phone box, stays put. The keyboard then shows
        /// the new field's title and text.
        /// </summary>
        private void OnPrevButtonClick(object sender, RoutedEventArgs e)
        {
            if(_currentAddressTextBox == _txtAddress1)
            {
                _currentAddressTextBox = _txtZip;
            }
            else if (_currentAddressTextBox == _txtZip)
            {
                _currentAddressTextBox = _txtState;
            }
            else if(_currentAddressTextBox == _txtState)
            {
                _currentAddressTextBox = _txtCity;
            }
            else if(_currentAddressTextBox == _txtCity)
            {
                _currentAddressTextBox = _txtAddress2;
            }
            else if(_currentAddressTextBox == _txtAddress2)
            {
                _currentAddressTextBox = _txtAddress1;
            }

            _keyboard.Title = GetTitle(_currentAddressTextBox);
            _keyboard.Text = _currentAddressTextBox.Text;
            _keyboard.SetFocus();
        }

        /// <summary>
        /// Forward counterpart of OnPrevButtonClick: Address1, Address2, City, State, Zip, then
        /// back to Address1.
        /// </summary>
        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
           if(_currentAddressTextBox == _txtAddress1)
            {
                _currentAddressTextBox = _txtAddress2;
            }
            else if (_currentAddressTextBox == _txtAddress2)
            {
                _currentAddressTextBox = _txtCity;
            }
            else if(_currentAddressTextBox == _txtCity)
            {
                _currentAddressTextBox = _txtState;
            }
            else if(_currentAddressTextBox == _txtState)
            {
                _currentAddressTextBox = _txtZip;
            }
            else if(_currentAddressTextBox == _txtZip)
            {
                _currentAddressTextBox = _txtAddress1;
            }

            _keyboard.Title = GetTitle(_currentAddressTextBox);
            _keyboard.Text = _currentAddressTextBox.Text;
            _keyboard.SetFocus();
        }

        /// <summary>
        /// Keeps the current field in step with each keystroke while a keyboard is open.
        /// </summary>
        private void OnKeyboardAddressChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentAddressTextBox != null)
            {
                _currentAddressTextBox.Text = _keyboard.Text;
            }
        }

        /// <summary>
        /// Overwrites all five fields, including with empty values. The address must not be null.
        /// </summary>
        private void SetAddress(CustomerAddress address)
        {
            _txtAddress1.Text = address.Address1;
            _txtAddress2.Text = address.Address2;
            _txtCity.Text = address.City;
            _txtState.Text = address.State;
            _txtZip.Text = address.PostalCode;
        }

        /// <summary>
        /// Shows the number in its formatted form with extension. The phone must not be null.
        /// </summary>
        private void SetPhone(CustomerPhoneNumber phone)
        {
            _phoneTextBox.Text = phone.FormattedPhoneNumberWithExtension;
        }

        /// <summary>
        /// The state/province and postal-code labels follow the location's country record.
        /// </summary>
        private void SetCountrySpecificLabels()
        {
            var country = CountryStore.GetCountry(PosWindowsClient.ClientInterface.Options.Location.Country);

            _stateProvinceLabel.Text = country.StateProvinceLabel;
            _postalCodeLabel.Text = country.PostalCodeLabel;
        }
    }
}
