/*
 * Result of closing a check. It adds no members of its own; both constructors forward the code,
 * and optionally an error message, to BaseResult.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class CloseCheckResult : BaseResult
    {
        #region  Constructors

        public CloseCheckResult(PaymentDeviceListenerResultCode resultCode)
            : base(resultCode)
        {
        }

        public CloseCheckResult(PaymentDeviceListenerResultCode resultCode, string errorMessage)
            : base(resultCode, errorMessage)
        {
        }

        #endregion
    }
}
