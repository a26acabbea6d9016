/*
 * State behind the customer lookup dialog: the current lookup mode and the text entered. Three
 * boolean properties act like radio buttons over one CustomerLookupMode value. Setting one to true
 * switches the mode, and every real change notifies all three, so bound toggles stay consistent.
 * Keyboard Done and Cancel map to the OK and Cancel commands. Card swipes fill the text only in
 * loyalty card mode.
 */
using Pos.Common.Mvvm.Base;
using Pos.Windows;
using Pos.Windows.ViewModels;
using System.IO.Ports;

namespace Pos.Loyalty.SessionM
{
    public class SessionMCustomerLookupViewModel : DialogViewModel
    {
        #region Inner Enums

        /// <summary>
        /// No boolean property selects CustomerId, and the mode setter is private.
        /// </summary>
        public enum CustomerLookupMode
        {
            CustomerId,
            LoyaltyCard,
            Email,
            Phone
        }

        #endregion

        #region Fields

        private CustomerLookupMode _lookupMode;

        private string _lookupText;

        #endregion

        #region Constructors

        public SessionMCustomerLookupViewModel()
        {
            // _lookupMode starts as CustomerId, the enum's default. Setting Phone here is
            // therefore a change and raises notifications. The dialog's later
            // IsLookupByPhoneNumber = true changes nothing.
            LookupMode = CustomerLookupMode.Phone;
        }

        #endregion

        #region Properties

        public bool IsLookupByCardNumber
        {
            get
            {
                return _lookupMode == CustomerLookupMode.LoyaltyCard;
            }
            set
            {
                // False is ignored, so clearing one toggle never leaves the mode unset; only
                // choosing another mode changes it.
                if (value)
                {
                    LookupMode = CustomerLookupMode.LoyaltyCard;
                }
            }
        }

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

        public CustomerLookupMode LookupMode
        {
            get
            {
                return _lookupMode;
            }

            private set
            {
                // Notification for the three toggles happens only when SetProperty reports a
                // change, so reselecting the current mode raises nothing extra.
                if (SetProperty(ref _lookupMode, value))
                {
                    RaiseModePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Updated by typing through the keyboard or by a card swipe in card mode.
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

        #endregion

        #region Methods

        internal void OnKeyboardCancelClick()
        {
            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            OnExecuteOkCommand(null);
        }

        /// <summary>
        /// Null data, any mode other than LoyaltyCard, or an empty account number leave LookupText
        /// untouched. Otherwise the swiped number replaces the typed text.
        /// </summary>
        internal void OnMagStripeRead(IMagStripeData data)
        {
            if (data != null)
            {
                if (LookupMode == CustomerLookupMode.LoyaltyCard)
                {
                    var trackData = data.GetAccountNumber();

                    if (!string.IsNullOrEmpty(trackData))
                    {
                        LookupText = trackData;
                    }
                }
            }
        }

        private void RaiseModePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsLookupByCardNumber));
            OnPropertyChanged(nameof(IsLookupByEmailAddress));
            OnPropertyChanged(nameof(IsLookupByPhoneNumber));
        }

        #endregion
    }
}
