namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Selects which of the two device flows a listener uses.
    /// </summary>
    public enum PaymentDeviceFlowType
    {
        Legacy,
        New,
        // the flows a device names for itself (FreedomPay: Remote; PaymentDeviceUIHelper checks Semi)
        Semi,
        Remote,
        Hybrid,
        Immediate
    }
}
