/*
 * Void request holding the amount, the tip and whether the voided transaction is a refund, all
 * fixed at construction.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceVoidRequest : PaymentDeviceBaseRequest
    {
        private readonly decimal _amount;
        private readonly bool _isRefund;
        private readonly decimal _tipAmount;

        public decimal Amount => _amount;
        public bool IsRefund => _isRefund;
        public decimal TipAmount => _tipAmount;

        /// <summary>
        /// The tip defaults to 0 when omitted, so a void without a tip passes only isRefund and
        /// amount.
        /// </summary>
        public PaymentDeviceVoidRequest(IPaymentDevice paymentDevice,
            bool isRefund,
            decimal amount,
            decimal tipAmount = 0m,
            NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
            _amount = amount;
            _isRefund = isRefund;
            _tipAmount = tipAmount;
        }
    }
}
