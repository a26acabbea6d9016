/*
 * Card network names as upper-case strings without spaces, so an ordinal comparison matches only
 * input in the same form, "VISA" and not "Visa".
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayIssuerName
    {
        public const string AmericanExpress = "AMEX";
        public const string ChinaUnionPay = "CHINAUNIONPAY";
        public const string DinersClub = "DINERSCLUB";
        public const string Discover = "DISCOVER";
        public const string Jcb = "JCB";
        public const string MasterCard = "MASTERCARD";
        public const string Visa = "VISA";
    }
}
