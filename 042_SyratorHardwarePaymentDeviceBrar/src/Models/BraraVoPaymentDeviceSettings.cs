/*
 * Feature switches for the BraraVo device: Apple VAS, non-cash adjustment and pre-authorization,
 * plus an optional minimum pre-authorization amount.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo.Models
{
    public class BraraVoPaymentDeviceSettings
    {
        public bool IsAppleVASEnabled { get; set; }

        public bool IsNonCashAdjustmentEnabled { get; set; }

        public bool IsPreAuthEnabled { get; set; }

        public decimal? MinimumPreAuthAmount { get; set; }
    }
}
