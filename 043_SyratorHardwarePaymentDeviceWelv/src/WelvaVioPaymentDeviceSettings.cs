/*
 * Per-terminal device settings; providerType decides which provider the factory builds, and only
 * DCDirect produces one.
 */
using Syrator.Security;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public class WelvaVioPaymentDeviceSettings
    {
        public WelvavioProviderType providerType { get; set; }
        public bool OpenCashDrawer { get; set; }
        public bool PromptForTip { get; set; }
        public bool ShowTipAmount { get; set; }
        public bool PromptForTotal { get; set; }
    }
}
