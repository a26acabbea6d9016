using Pos.State;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    /// <summary>
    /// Interface to signal that a payment device needs to be cleaned up when it requests
    /// the POS applies a payment.
    /// </summary>
    public interface ICleanupOnApplyPayment
    {
        /// <summary>
        /// This method will be called when the POS is applying the payment.
        /// It allows the device to clean anything up while the payment device window is still visible
        /// </summary>
        /// <param name="order">The order that the sale transaction has taken place with.</param>
        void Cleanup(Order order);
    }
}
