using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Result of an amount or tip adjustment; Amount, ReferenceNumber and TipAmount are set only by
    /// the success constructor.
    /// </summary>
    public class PaymentDeviceAdjustResult : PaymentDeviceBaseResult
    {
        public decimal Amount { get; }
        public string ReferenceNumber { get; }
        public decimal TipAmount { get; }

        public PaymentDeviceAdjustResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, message, additionalData, printData) { }

        public PaymentDeviceAdjustResult(PaymentDeviceResultCode resultCode, decimal amount, string referenceNumber, decimal tipAmount, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, null, additionalData, printData)
        {
            Amount = amount;
            ReferenceNumber = referenceNumber;
            TipAmount = tipAmount;
        }
    }
}
