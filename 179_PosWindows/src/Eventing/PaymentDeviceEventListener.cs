using System;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Passes a payment device's close-order notice (PaymentCompletedHandler) on to the subscribed
    /// ordering screen as a payment success event.
    /// </summary>
    public class PaymentDeviceEventListener : IPaymentDeviceEventListener
    {
        /// <summary>
        /// Invoked when a payment device has sent a payment success message.
        /// </summary>
        public event EventHandler<string> OnPaymentSuccessEventReceived;

        /// <summary>
        /// Raises <see cref="OnPaymentSuccessEventReceived"/> with the order to be closed.
        /// </summary>
        /// <param name="orderNumber">The order to be closed.</param>
        public void RaiseCloseOrderEvent(string orderNumber)
        {
            OnPaymentSuccessEventReceived?.Invoke(this, orderNumber);
        }
    }
}
