/*
 * Gift card handling mode; None (0) is the default value.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum GiftCardProcessingModeSdk
    {
        None = 0,
        PassThrough,
        Integrated
    }
}
