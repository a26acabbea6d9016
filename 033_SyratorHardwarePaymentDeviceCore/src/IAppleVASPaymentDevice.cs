/*
 * Contract for a payment device that returns loyalty payment token data and has a settable enabled
 * switch.
 */
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IAppleVASPaymentDevice
    {
        #region Members

        PaymentDeviceGetLoyaltyPaymentTokenResult GetLoyaltyPaymentTokenData(PaymentDeviceGetLoyaltyPaymentTokenRequest request);
        bool IsAppleVASEnabled { get; set; }
        #endregion
    }
}
