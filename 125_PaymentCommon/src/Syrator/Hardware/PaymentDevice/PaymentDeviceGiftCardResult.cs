/*
 * Gift card result from a payment device: it reads typed, read-only fields out of the name-value
 * additional data passed to the base result. One constructor parses the approved amount from that
 * data and takes a retry flag. The other takes the approved amount as an argument and leaves the
 * retry flag false. A numeric field that is missing or fails decimal.TryParse reads as 0.
 */
using Syrator;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice
{
    public class PaymentDeviceGiftCardResult : PaymentDeviceBaseResult
    {
        private decimal _approvedAmount;
        private decimal _newBalance;
        private bool _onErrorRetry;
        private decimal _previousBalance;
        private decimal _tipAmount;

        public string AccountNumber { get; }
        public decimal Amount => _approvedAmount;
        public string AuthorizationCode { get; }
        public string CardData { get; }
        /// <summary>
        /// True when track 2 card data was returned.
        /// </summary>
        public bool ContainsCardDataOnly => !string.IsNullOrEmpty(CardData);
        public string Invoice { get; }
        public string MaskedCardNumber { get; }
        public decimal NewBalance => _newBalance;
        public bool OnErrorRetry => _onErrorRetry;
        public decimal PreviousBalance => _previousBalance;
        public decimal TipAmount => _tipAmount;

        /// <summary>
        /// Delegates to the retry overload with onErrorRetry set to false.
        /// </summary>
        public PaymentDeviceGiftCardResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null) :
            this(resultCode, message, false, additionalData, printData)
        {
        }

        public PaymentDeviceGiftCardResult(PaymentDeviceResultCode resultCode, string message, bool onErrorRetry, NameValuePairs additionalData = null, string printData = null) :
            base(resultCode, message, additionalData ?? new NameValuePairs(), printData)
        {
            AccountNumber = AdditionalData.GetValue(PaymentDeviceField.AccountNumber.ToString());
            // TryParse uses the current culture and sets the amount to 0 when parsing fails.
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.ApprovedAmount.ToString()), out _approvedAmount);
            AuthorizationCode = AdditionalData.GetValue(PaymentDeviceField.AuthorizationCode.ToString());
            CardData = AdditionalData.GetValue(PaymentDeviceField.CardTrack2.ToString());
            Invoice = AdditionalData.GetValue(PaymentDeviceField.Invoice.ToString());
            MaskedCardNumber = AdditionalData.GetValue(PaymentDeviceField.MaskedCardNumber.ToString());
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.AvailableBalance.ToString()), out _newBalance);
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.PreviousBalance.ToString()), out _previousBalance);
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.TipAmount.ToString()), out _tipAmount);
            _onErrorRetry = onErrorRetry;
        }

        /// <summary>
        /// Here the approved amount comes from transactionAmount, and any ApprovedAmount in the
        /// data is ignored. For example, data "5.00" with a transactionAmount of 10 gives Amount
        /// 10. _onErrorRetry keeps its default of false.
        /// </summary>
        public PaymentDeviceGiftCardResult(PaymentDeviceResultCode resultCode, string message, decimal transactionAmount, NameValuePairs additionalData = null, string printData = null) :
            base(resultCode, message, additionalData ?? new NameValuePairs(), printData)
        {
            AccountNumber = AdditionalData.GetValue(PaymentDeviceField.AccountNumber.ToString());
            AuthorizationCode = AdditionalData.GetValue(PaymentDeviceField.AuthorizationCode.ToString());
            CardData = AdditionalData.GetValue(PaymentDeviceField.CardTrack2.ToString());
            Invoice = AdditionalData.GetValue(PaymentDeviceField.Invoice.ToString());
            MaskedCardNumber = AdditionalData.GetValue(PaymentDeviceField.MaskedCardNumber.ToString());
            // Balances and tip are parsed exactly as in the other constructor, with 0 when a value
            // is missing or unparseable.
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.AvailableBalance.ToString()), out _newBalance);
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.PreviousBalance.ToString()), out _previousBalance);
            decimal.TryParse(AdditionalData.GetValue(PaymentDeviceField.TipAmount.ToString()), out _tipAmount);
            _approvedAmount = transactionAmount;
        }
    }
}
