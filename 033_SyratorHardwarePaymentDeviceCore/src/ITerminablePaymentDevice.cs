namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Some payment devices require Windows.Application.Close() to trigger a shutdown event to properly cleanup before closing the application.
    /// This interface provides an entry point to force a terminate action to handle a shutdown process (note: terminating a payment device plugin doesn't actually close the app).
    /// </summary>
    public interface ITerminablePaymentDevice
    {
        /// <summary>
        /// Forces a device's shutdown cleanup without closing the application.
        /// </summary>
        void Terminate();
    }
}
