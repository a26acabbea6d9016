namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Specific string values to indicate the card issuer name.
    /// </summary>
    public static class FakePayIssuerName
    {
        /// <summary>
        /// American Express
        /// </summary>
        public const string AmericanExpress = "AMEX";

        /// <summary>
        /// China UnionPay
        /// </summary>
        public const string ChinaUnionPay = "CHINAUNIONPAY";

        /// <summary>
        /// Diners Club
        /// </summary>
        public const string DinersClub = "DINERSCLUB";

        /// <summary>
        /// Discover
        /// </summary>
        public const string Discover = "DISCOVER";

        /// <summary>
        /// Jcb
        /// </summary>
        public const string Jcb = "JCB";

        /// <summary>
        /// MasterCard
        /// </summary>
        public const string MasterCard = "MASTERCARD";

        /// <summary>
        /// Visa
        /// </summary>
        public const string Visa = "VISA";
    }
}
