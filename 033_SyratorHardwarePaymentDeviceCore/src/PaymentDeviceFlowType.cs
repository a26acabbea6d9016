namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Selects which of the two device flows a listener uses.
    /// </summary>
    public enum PaymentDeviceFlowType
    {
        Legacy,
        New,
        // PaymentDeviceUIHelper checks it; no device of this version names it
        Semi
    }
}
