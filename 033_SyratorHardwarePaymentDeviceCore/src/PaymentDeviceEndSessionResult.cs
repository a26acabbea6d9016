/*
 * Result of ending a device session: a result code only, with no message.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    using Payment.Common;

    public class PaymentDeviceEndSessionResult : PaymentDeviceBaseResult
    {
        public PaymentDeviceEndSessionResult(PaymentDeviceResultCode resultCode) : base(resultCode, null) { }

    }
}
