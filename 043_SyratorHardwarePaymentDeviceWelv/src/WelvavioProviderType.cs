/*
 * Provider type selector: None is 0 and DCDirect is 1.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public enum WelvavioProviderType
    {
        None = 0,
        DCDirect = 1
    }
}
