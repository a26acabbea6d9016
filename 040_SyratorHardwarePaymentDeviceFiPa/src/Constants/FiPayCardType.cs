/*
 * Card kind names as plain strings, one per tender kind.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayCardType
    {
        public const string Credit = "Credit";
        public const string Debit = "Debit";
        public const string Giftcard = "Giftcard";
    }
}
