/*
 * Sets up a UI helper from either a device, with optional timeout and parent window, or a
 * listener.
 */
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    public interface IPaymentDeviceUIHelperWrapper
    {
        void Initialize(IPaymentDevice paymentDevice, int timeout = 0, PosBaseWindow parentWindow = null);

        void Initialize(IPaymentDeviceListener paymentDeviceListener);
    }
}
