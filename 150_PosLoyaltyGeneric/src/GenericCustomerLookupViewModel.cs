namespace Pos.Loyalty.Generic
{
    using Pos.Common.Mvvm.Base;
    using Pos.Windows;
    using Pos.Windows.ViewModels;

    /// <summary>
    ///     Provides data and logic for the customer lookup dialog
    /// </summary>
    public class GenericCustomerLookupViewModel : DialogViewModel
    {
        /// <summary>
        /// Only one mode is active at a time; the four IsLookupBy flags are views of this single
        /// field.
        /// </summary>
        private CustomerLookupMode _lookupMode;
        private string _lookupText;

        /// <summary>
        ///     Gets or sets whether to look up customer by loyalty card number
        /// </summary>
        public bool IsLookupByCardNumber
        {
            get
            {
                return _lookupMode == CustomerLookupMode.LoyaltyCard;
            }

            // Setting false is ignored, because radio buttons clear the old choice by writing
            // false to it and the mode must follow only the newly checked button.
            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.LoyaltyCard;
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether to look up customer by email address
        /// </summary>
        public bool IsLookupByEmailAddress
        {
            get
            {
                return _lookupMode == CustomerLookupMode.Email;
            }

            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.Email;
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether to look up customer by 'Other'
        /// </summary>
        public bool IsLookupByOther
        {
            get
            {
                return _lookupMode == CustomerLookupMode.Other;
            }

            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.Other;
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether to look up customer by phone number
        /// </summary>
        public bool IsLookupByPhoneNumber
        {
            get
            {
                return _lookupMode == CustomerLookupMode.Phone;
            }

            set
            {
                if (value)
                {
                    LookupMode = CustomerLookupMode.Phone;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance with phone number as the default lookup mode
        /// </summary>
        public GenericCustomerLookupViewModel()
        {
            // CustomerId has no flag property, so phone is the starting mode and the dialog always
            // opens with one radio button checked.
            LookupMode = CustomerLookupMode.Phone;
        }

        /// <summary>
        ///     Gets the customer lookup mode
        /// </summary>
        public CustomerLookupMode LookupMode
        {
            get
            {
                return _lookupMode;
            }

            // The mode can only be changed through the flag properties or the constructor.
            private set
            {
                // Change notification goes out only when the mode really changes, which stops a
                // loop with the radio button bindings.
                if (SetProperty(ref _lookupMode, value))
                {
                    // All four flags are raised because switching the mode changes both the old
                    // flag and the new one.
                    RaiseModePropertiesChanged();
                }
            }
        }

        /// <summary>
        ///     Gets or sets the customer lookup field text
        /// </summary>
        public string LookupText
        {
            get
            {
                return _lookupText;
            }

            set
            {
                SetProperty(ref _lookupText, value);
            }
        }

        /// <summary>
        ///     Called when the "Cancel" button is clicked in the keyboard view.
        /// </summary>
        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        /// <summary>
        ///     Called when the "Done" button is clicked in the keyboard view.
        /// </summary>
        internal void OnKeyboardDoneClick()
        {
            OnExecuteOkCommand(null);
        }

        /// <summary>
        ///     Called when a mag stripe is read
        /// </summary>
        /// <param name="data"> The data read</param>
        internal void OnMagStripeRead(IMagStripeData data)
        {
            // A swipe is taken only in card mode, so reading a card while another mode is chosen
            // leaves the text alone.
            if (data != null && LookupMode == CustomerLookupMode.LoyaltyCard)
            {
                var cardNumber = data.GetAccountNumber();
                // A swipe without an account number keeps what was already typed.
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    LookupText = cardNumber;
                }
            }
        }

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsLookupByCardNumber));
            OnPropertyChanged(nameof(IsLookupByEmailAddress));
            OnPropertyChanged(nameof(IsLookupByPhoneNumber));
            OnPropertyChanged(nameof(IsLookupByOther));
        }

        /// <summary>
        ///     Defines the different means that Customer information can be looked up
        /// </summary>
        public enum CustomerLookupMode
        {
            /// <summary>
            /// Lookup customer by their customer ID
            /// </summary>
            CustomerId,

            /// <summary>
            /// Lookup customer by their loyalty card number
            /// </summary>
            LoyaltyCard,

            /// <summary>
            /// Lookup customer by their email address
            /// </summary>
            Email,

            /// <summary>
            /// Lookup customer by their phone number
            /// </summary>
            Phone,

            /// <summary>
            /// Lookup customer by some other means
            /// </summary>
            Other,
        }
    }
}
