/*
 * A sale call that returns the base result type, not a sale result.
 */
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IUnifiedSalePaymentDeviceClient
    {
        PaymentDeviceBaseResult Sale_Unified(PaymentDeviceSaleRequest request);
    }
}
