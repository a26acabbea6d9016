namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Fake Pay device models
    /// </summary>
    public static class FakePayDeviceModel
    {
        /// <summary>
        /// Lane3000
        /// </summary>
        public const string Lane3000 = "L3000";

        /// <summary>
        /// Lane7000
        /// </summary>
        public const string Lane7000 = "L7000";

        /// <summary>
        /// Lane2500i
        /// </summary>
        public const string Lane2500i = "L2500i";
    }
}
