/*
 * Mutable carrier for a tip adjustment. The constructor fills the listener, amount, tip amount and
 * extra name-value data, and all four stay settable afterwards. Nothing is checked, so null or
 * negative values pass straight through.
 */
using Syrator.Hardware.PaymentDevice.Core.Interfaces;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request
{
    public class AdjustTipRequest
    {
        #region public properties

        public NameValuePairs AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public IPaymentDeviceListener PaymentDeviceListener { get; set; }
        public decimal TipAmount { get; set; }

        #endregion

        #region constructor

        public AdjustTipRequest(
            IPaymentDeviceListener paymentDeviceListener,
            decimal amount,
            decimal tipAmount,
            NameValuePairs additionalData)
        {
            PaymentDeviceListener = paymentDeviceListener;
            Amount = amount;
            TipAmount = tipAmount;
            AdditionalData = additionalData;
        }

        #endregion
    }
}
