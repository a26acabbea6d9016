using Pos.State;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    /// <summary>
    /// Interface for making payment devices conditionally inquire about cancels.
    /// </summary>
    public interface IInquireOnCancelPaymentDevice
    {
        /// <summary>
        /// Determines whether [can cancel order] if order has origin from the payment device.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns><c>true</c> if [can cancel order]; otherwise, <c>false</c>.</returns>
        bool CanCancelOrder(Order order);
    }
}
