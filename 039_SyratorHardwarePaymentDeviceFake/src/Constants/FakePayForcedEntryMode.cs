namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Fake Pay forced entry modes
    /// </summary>
    public static class FakePayForcedEntryMode
    {
        /// <summary>
        /// Default (none) - PAN Entry mode should be based on Setting parameter
        /// </summary>
        public const string Default = "";

        /// <summary>
        /// Keyed
        /// </summary>
        public const string Keyed = "keyed";

        /// <summary>
        /// Scanned
        /// </summary>
        public const string Scanned = "scanned";
    }
}
