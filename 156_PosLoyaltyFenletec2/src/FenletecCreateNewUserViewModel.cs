/*
 * Backs the new-customer dialog: it holds name, phone and email text, and checks them when the
 * on-screen keyboard's Done is pressed. At least one contact field must be filled, and each filled
 * field must have a valid format, before the dialog closes with OK. The two validators trim their
 * field and write the trimmed text back, so a valid form leaves the properties trimmed. Any failed
 * check shows a message box and leaves the dialog open.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Pos.Loyalty.Core;
using Pos.Windows;
using Pos.Windows.ViewModels;
using Pos.Loyalty.Fenletec2.Properties;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecCreateNewUserViewModel : DialogViewModel
    {
        private string _firstName;
        private string _lastName;
        private string _phoneNumber;
        private string _emailAddress;

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }

        public string LastName
        {
            get => _lastName;
            set => _lastName = value;
        }

        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
            }
        }

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
            }
        }


        public FenletecCreateNewUserViewModel() { }
        /// <summary>
        /// Copies only the phone and email from the account, so both names start null.
        /// </summary>
        public FenletecCreateNewUserViewModel(LoyaltyAccountInfo accountInfo)
        {
            _phoneNumber = accountInfo.PhoneNumber;
            _emailAddress = accountInfo.EmailAddress;
        }

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            // Runs on the raw, untrimmed values. The validators below accept a blank field, so a
            // form with only an email or only a phone passes.
            if (_phoneNumber.IsNullOrEmpty() && _emailAddress.IsNullOrEmpty())
            {
                ShowMessageBox(Properties.Resources.EmailOrPhoneRequired);
                return;
            }
            if (IsFormTextValid())
            {
                OnExecuteOkCommand(null);
            }
        }

        public bool IsFormTextValid()
        {
            // The phone is checked first and && stops there, so an invalid phone shows a single
            // message and the email is neither checked nor trimmed.
            return (IsPhoneNumberValid() && IsEmailTextValid());
        }


        public bool IsPhoneNumberValid()
        {
            var formattedPhone = _phoneNumber?.Trim();
            _phoneNumber = formattedPhone; 

            if (formattedPhone.IsNullOrEmpty())
            {
                return true;
            }

            // Check to see if phone number contains number and '-' ONLY
            if (!Regex.IsMatch(formattedPhone, @"^[\d-]+$"))
            {
                ShowMessageBox(Properties.Resources.PhoneNumberInvalidFormat);
                return false;
            }

            // Check to see phone number is between 8 and 11 characters
            string formattedPhoneWithoutDash = formattedPhone.Replace("-", "");
            if (formattedPhoneWithoutDash.Length < 8 || formattedPhoneWithoutDash.Length > 11)
            {
                ShowMessageBox(Properties.Resources.InvalidPhoneNumber);
                return false;
            }
            return true;
        }

        public bool IsEmailTextValid()
        {
            var formattedEmail = _emailAddress?.Trim();
            _emailAddress = formattedEmail;


            if (formattedEmail.IsNullOrEmpty())
            {
                return true;
            }

            // Check to see if email matches format <anything> at least 1 @ <anything> at least 1 . <anything (lowercase only)>
            if (!Regex.IsMatch(formattedEmail, @"^\S+@\S+\.[a-z]+$"))
            {
                ShowMessageBox(Properties.Resources.EmailInvalidFormat);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so that a derived class can change how validation messages are shown.
        /// </summary>
        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }
    }
}
