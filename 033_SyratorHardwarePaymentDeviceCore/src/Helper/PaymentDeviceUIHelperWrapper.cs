/*
 * Instance wrapper that forwards both Initialize overloads to the static PaymentDeviceUIHelper
 * unchanged, so callers can reach it through IPaymentDeviceUIHelperWrapper and substitute another
 * implementation.
 */
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core.Helper
{
    public class PaymentDeviceUIHelperWrapper : IPaymentDeviceUIHelperWrapper
    {
        public void Initialize(IPaymentDevice paymentDevice, int timeout = 0, Pos.Windows.PosBaseWindow parentWindow = null)
        {
            PaymentDeviceUIHelper.Initialize(paymentDevice, timeout, parentWindow);
        }

        public void Initialize(IPaymentDeviceListener paymentDeviceListener)
        {
            PaymentDeviceUIHelper.Initialize(paymentDeviceListener);
        }
    }
}
