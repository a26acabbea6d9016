/*
 * String values for the credit, debit and gift card types; the gift value is "gc".
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayCardType
    {
        public const string Credit = "credit";
        public const string Debit = "debit";
        public const string Gift = "gc";
    }
}
