/*
 * Payment kinds a device can offer; None (0) is the default value.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum PaymentDevicePaymentTypeSdk
    {
        None = 0,
        Credit,
        Debit,
        Gift,
        ManualCreditCard,
        Ebt
    }
}
