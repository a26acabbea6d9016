/*
 * Immutable void request. The constructor fixes every value and rejects a null listener, and the
 * extra data defaults to null.
 */
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using System;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request
{
    public class VoidRequest
    {
        public NameValuePairs AdditionalData { get; }
        public decimal Amount { get; }
        public bool IsRefund { get; }
        public IPaymentDeviceListener PaymentDeviceListener { get; }
        public decimal TipAmount { get; }

        public VoidRequest(
            IPaymentDeviceListener paymentDeviceListener,
            bool isRefund,
            decimal amount,
            decimal tipAmount,
            NameValuePairs additionalData = null)
        {
            // This fails at construction with ArgumentNullException rather than later, when the
            // listener is used. The other arguments are stored unchecked.
            PaymentDeviceListener = paymentDeviceListener ?? throw new ArgumentNullException(nameof(paymentDeviceListener));
            IsRefund = isRefund;
            Amount = amount;
            TipAmount = tipAmount;
            AdditionalData = additionalData;
        }
    }
}
