/*
 * Holds shared string keys that name extra data fields, so every caller uses the same spelling for
 * each entry.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class AdditionalDataFields
    {
        public const string OrderId = "OrderId";
        public const string TaxAmount = "TaxAmount";
        public const string Timeout = "Timeout";
        public const string Options = "Options";
        /// <summary>
        /// The stored key text is ReceiptDisplay, not the constant's name.
        /// </summary>
        public const string ResponseText = "ReceiptDisplay";
        public const string ProductInfo = "ProductInfo";
        public const string TransactionType = "TransactionType";
        public const string CardToken = "CardToken";
        public const string LogSettings = "LogSettings";
        public const string Discounts = "Discounts";
    }
}
