namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// The card type texts of the reply's card type field (upper case, as ElavonFieldsHelper
    /// compares them), with the second spelling some cards come under.
    /// </summary>
    public static class ElavonCardType
    {
        public const string AmericanExpress = "AMEX";
        public const string MasterCard = "MASTERCARD";
        public const string Visa = "VISA";
        public const string Diners = "DINERS";
        public const string DinersAlt = "DINERS CLUB";
        public const string Discover = "DISCOVER";
        public const string DiscoverAlt = "DISC";
        public const string JCB = "JCB";
    }
}
