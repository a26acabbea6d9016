namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Fake Pay card types
    /// </summary>
    public static class FakePayCardType
    {
        /// <summary>
        /// Credit card
        /// </summary>
        public const string Credit = "credit";

        /// <summary>
        /// Debit card
        /// </summary>
        public const string Debit = "debit";

        /// <summary>
        /// Gif card
        /// </summary>
        public const string Gift = "gc";
    }
}
