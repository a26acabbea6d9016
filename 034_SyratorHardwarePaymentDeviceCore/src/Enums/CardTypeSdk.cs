/*
 * Card brands as byte values; None is 0 and the rest run 1 to 8.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum CardTypeSdk : byte
    {
        None = 0,
        MasterCard,
        Visa,
        AmericanExpress,
        Diners,
        Discover,
        enRoute,
        JCB,
        Private,
    }
}
