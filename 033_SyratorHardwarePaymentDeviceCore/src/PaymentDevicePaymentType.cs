namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// None is the default value of this enum.
    /// </summary>
    public enum PaymentDevicePaymentType
    {
        None,
        Credit,
        Debit,
        Gift,
        ManualCreditCard,
        Ebt,
        PreAuth,
        // The drivers' longer names for the first three.
        CreditCard = Credit,
        DebitCard = Debit,
        GiftCard = Gift
    }
}
