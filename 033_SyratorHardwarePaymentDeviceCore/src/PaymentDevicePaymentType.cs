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
        // named by 037's client
        Unknown = 7,
        Swipe = 8,
        // named by 038's fields helper (a gift card or unknown transaction qualifier)
        Other = 9,
        // named by 043's receipt (a card the device reports as MXX)
        Loyalty,
        PaymentCard,
        // named by 046's client (a cash payment sent to the device; an EMV card payment)
        Cash,
        Emv
    }
}
