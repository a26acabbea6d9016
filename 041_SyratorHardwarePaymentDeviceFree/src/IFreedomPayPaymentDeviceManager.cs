/*
 * Extends IPaymentDeviceManager with a call that initializes the pin pad and returns a result.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    public interface IFreedomPayPaymentDeviceManager : IPaymentDeviceManager
    {
        PaymentDeviceManagerResult InitializePinPad();
    }
}
