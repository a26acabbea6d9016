/*
 * Configuration result. The identifiers, PIN length bounds and tip prompt flag are plain settable
 * properties that both constructors leave at their defaults of null, zero and false. The
 * constructors pass only the code and an optional message to BaseResult.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class GetConfigResult : BaseResult
    {
        public string AppId { get; set; }
        public string BeltetraId { get; set; }
        public int MaximumPinLength { get; set; }
        public int MinimumPinLength { get; set; }
        public string PosId { get; set; }
        public bool PromptForTip { get; set; }

        #region  Constructors

        public GetConfigResult(PaymentDeviceListenerResultCode resultCode)
            : base(resultCode)
        {
        }

        public GetConfigResult(PaymentDeviceListenerResultCode resultCode, string errorMessage)
            : base(resultCode, errorMessage)
        {
        }

        #endregion
    }
}
