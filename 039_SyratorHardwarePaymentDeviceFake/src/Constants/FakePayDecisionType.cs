namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Specifies decision type for transactions.
    /// </summary>
    public static class FakePayDecisionType
    {
        /// <summary>
        /// Accepted
        /// </summary>
        public const string Accepted = "A";

        /// <summary>
        /// For offline decline transactions
        /// </summary>
        public const string Rejected = "R";

        /// <summary>
        /// Error
        /// </summary>
        public const string Error = "E";

        /// <summary>
        /// Failure
        /// </summary>
        public const string Failure = "F";
    }
}
