/*
 * Result code and message of hiding order details; the internal constructor limits creation to
 * this assembly.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    using Payment.Common;

    public class PaymentDeviceHideOrderDetailsResult : PaymentDeviceBaseResult
    {
        internal PaymentDeviceHideOrderDetailsResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

    }
}
