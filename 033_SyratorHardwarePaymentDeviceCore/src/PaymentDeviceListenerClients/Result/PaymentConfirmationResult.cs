/*
 * Result of a payment confirmation. It adds no members to BaseResult, and both constructors
 * forward the code and an optional error message.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class PaymentConfirmationResult : BaseResult
    {
        #region  Constructors

        public PaymentConfirmationResult(PaymentDeviceListenerResultCode resultCode)
            : base(resultCode)
        {
        }

        public PaymentConfirmationResult(PaymentDeviceListenerResultCode resultCode, string errorMessage)
            : base(resultCode, errorMessage)
        {
        }

        #endregion
    }
}
