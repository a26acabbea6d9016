namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Fake Pay request types
    /// </summary>
    public static class FakePayRequestType
    {
        /// <summary>
        /// Cancel
        /// </summary>
        public const string Cancel = "Cancel";

        /// <summary>
        /// Card read
        /// </summary>
        public const string CardRead = "CardRead";

        /// <summary>
        /// Gift Card Activate
        /// </summary>
        public const string GiftCard_Activate = "Activate";

        /// <summary>
        /// Gift Card Cashout
        /// </summary>
        public const string GiftCard_Cashout = "Cashout";

        /// <summary>
        /// Gift Card Deactivate
        /// </summary>
        public const string GiftCard_Deactivate = "Deactivate";

        /// <summary>
        /// Gift Card Balance
        /// </summary>
        public const string GiftCard_CheckBalance = "Inquiry";

        /// <summary>
        /// Gift Card Issue
        /// </summary>
        public const string GiftCard_Issue = "Issue";

        /// <summary>
        /// Gift Card Reload
        /// </summary>
        public const string GiftCard_Reload = "Reload";

        /// <summary>
        /// Query request
        /// </summary>
        public const string QueryRequest = "QueryRequest";

        /// <summary>
        /// Refund
        /// </summary>
        public const string Refund = "Refund";

        /// <summary>
        /// Sale
        /// </summary>
        public const string Sale = "Sale";

        /// <summary>
        /// Device info request
        /// </summary>
        public const string SupportDeviceInfo = "SupportDeviceInfo";

        /// <summary>
        /// Void
        /// </summary>
        public const string Void = "Void";
    }
}
