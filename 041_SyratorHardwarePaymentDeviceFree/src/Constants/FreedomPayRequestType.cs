/*
 * Request type strings for FreedomPay requests, covering sales, refunds, voids, cancels, card
 * reads, queries, device info and gift card operations.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayRequestType
    {
        public const string Cancel = "Cancel";
        public const string CardRead = "CardRead";
        /// <summary>
        /// Gift card constant names differ from the strings they hold: GiftCard_CheckBalance is
        /// "Inquiry", and the others drop the GiftCard_ prefix.
        /// </summary>
        public const string GiftCard_Activate = "Activate";
        public const string GiftCard_Cashout = "Cashout";
        public const string GiftCard_Deactivate = "Deactivate";
        public const string GiftCard_CheckBalance = "Inquiry";
        public const string GiftCard_Issue = "Issue";
        public const string GiftCard_Reload = "Reload";
        public const string QueryRequest = "QueryRequest";
        public const string Refund = "Refund";
        public const string Sale = "Sale";
        public const string SupportDeviceInfo = "SupportDeviceInfo";
        public const string Void = "Void";
    }
}
