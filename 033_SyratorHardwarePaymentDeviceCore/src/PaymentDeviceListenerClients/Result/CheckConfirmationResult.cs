/*
 * Result of a check confirmation. It adds nothing to BaseResult, and its two constructors pass a
 * result code, with or without an error message, straight through.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class CheckConfirmationResult : BaseResult
    {
        #region  Constructors

        public CheckConfirmationResult(PaymentDeviceListenerResultCode resultCode)
            : base(resultCode)
        {
        }

        public CheckConfirmationResult(PaymentDeviceListenerResultCode resultCode, string errorMessage)
            : base(resultCode, errorMessage)
        {
        }

        #endregion
    }
}
