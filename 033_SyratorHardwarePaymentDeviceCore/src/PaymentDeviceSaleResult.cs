/*
 * Sale result whose constructors take either a message, one of them with a retry flag, or the
 * charged amount and tip; card data is read from AdditionalData on each access.
 */
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceSaleResult : PaymentDeviceBaseResult
    {
        public decimal Amount { get; }
        /// <summary>
        /// Looks up the CardData field by its enum name; null when AdditionalData is null.
        /// </summary>
        public string CardData => AdditionalData?.GetValue(PaymentDeviceField.CardData.ToString());
        /// <summary>
        /// True whenever CardData is non-empty, whatever the result code or amounts; an empty
        /// string counts as absent.
        /// </summary>
        public bool ContainsCardDataOnly => !string.IsNullOrEmpty(CardData);
        public decimal TipAmount { get; }
        public bool OnErrorRetry { get; }

        public PaymentDeviceSaleResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, message, additionalData, printData) { }

        public PaymentDeviceSaleResult(PaymentDeviceResultCode resultCode, string message, bool onErrorRetry, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, message, additionalData, printData)
        {
            // Only this constructor sets the flag, and Amount and TipAmount stay 0 unless the
            // amount constructor is used.
            OnErrorRetry = onErrorRetry;
        }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="amount"></param>
        /// <param name="tipAmount"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceSaleResult(PaymentDeviceResultCode resultCode, decimal amount, decimal tipAmount, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, null, additionalData, printData)
        {
            Amount = amount;
            TipAmount = tipAmount;
        }
    }
}
