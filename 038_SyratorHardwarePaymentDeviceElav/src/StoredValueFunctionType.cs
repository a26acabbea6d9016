/*
 * Codes for the stored value function field (117); they tell apart gift card messages that share
 * one transaction type.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public static class StoredValueFunctionType
    {
        public const string GiftIssuance = "2";
        public const string GiftReload = "3";
        public const string GiftSale = "5";

        public const string GiftCashOut = "6";
    }
}
