/*
 * Holds one transaction's screen inputs as strings, with no logic of its own: amount, tip, total,
 * card number, expiry, security code, and the lookup input and button choice. Tip, transaction
 * amount and total start as '0.00', while the other fields start null, so readers must handle null
 * for the card and lookup values. The total is stored on its own and is not computed here from the
 * amount and tip.
 */
using System.Linq;

namespace IxriNor.PaymentDeviceApp
{
   public class TransactionDeviceDataApp
    {
        #region Properties
        // Tip
        private string tipProperty = "0.00";
        public string TipProperty
        {
            get { return tipProperty; }
            set { tipProperty = value; }
        }

        // TransactionAmount
        private string transactionAmountProperty = "0.00";
        /// <summary>
        /// A string, so any text can be set; parsing it as a number is left to whoever reads it.
        /// </summary>
        public string TransactionAmountProperty
        {
            get { return transactionAmountProperty; }
            set { transactionAmountProperty = value; }
        }

        // CardNumber
        private string cardNumberProperty;
        public string CardNumberProperty
        {
            get { return cardNumberProperty; }
            set { cardNumberProperty = value; }
        }

        // ExpiryDate
        private string expiryDateProperty;
        public string ExpiryDateProperty
        {
            get { return expiryDateProperty; }
            set { expiryDateProperty = value; }
        }

        // SecurityCode
        private string securityCodeProperty;
        public string SecurityCodeProperty
        {
            get { return securityCodeProperty; }
            set { securityCodeProperty = value; }
        }

        // TotalAmount
        private string totalAmountProperty = "0.00";
        public string TotalAmountProperty
        {
            get { return totalAmountProperty; }
            set { totalAmountProperty = value; }
        }

        // LookUpInput
        private string lookupInput;
        public string LookUpInput
        {
            get { return lookupInput; }
            set { lookupInput = value; }
        }

        // Lookup Button Selection
        private string lookupButtonSelection;
        /// <summary>
        /// Stored as text; the LookUpButtonSelection constants class holds the codes '01' and '02'.
        /// </summary>
        public string LookUpButtonSelection
        {
            get { return lookupButtonSelection; }
            set { lookupButtonSelection = value; }
        }

        #endregion
    }
}
