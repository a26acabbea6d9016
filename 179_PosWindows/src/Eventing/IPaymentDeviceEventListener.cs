using System;

namespace Pos.Windows.Eventing
{

    /// <summary>
    /// Defines the members that must be implemented to listen to a payment device. This interface is used to
    /// notify layers outside of the payment device layer that a payment has finished at the payment device.
    /// </summary>

    public interface IPaymentDeviceEventListener
    {
        /// <summary>
        /// Invoked when a payment device has sent a payment success message.
        /// </summary>

        event EventHandler<string> OnPaymentSuccessEventReceived;

        /// <summary>
        /// Raises a close order event which can then be handled main Pos.Windows namespace.
        /// </summary>
        /// <param name="orderNumber">The order to be closed.</param>
        void RaiseCloseOrderEvent(string orderNumber);
    }

}
