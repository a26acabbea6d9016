using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public abstract class BaseValueLinkRequest
    {
        internal const string GiftCardPaymentTypeFlag = "4";

        /// <summary>
        /// Amount to be loaded or reloaded.
        /// </summary>        
        public decimal Amount { get; set; }

        /// <summary>
        /// Full track 2 information, or a twenty (20) character value link or MAC program issued gift card number.
        /// </summary>
        public string GiftCardNumber { get; set; }

        /// <summary>
        /// Twelve (12) character alphanumeric invoice number.
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Twelve (12) character alphanumeric terminal id. This is the account number
        /// assigned to the customer account by value link or MAC.
        /// </summary>
        public string TerminalId { get; set; }

        internal abstract string GetTransactionAndSubType();

        /// <summary>
        /// Returns empty for null or blank input, otherwise at most the first 40 characters.
        /// </summary>
        internal string GetGiftCardNumber()
        {
            if (string.IsNullOrWhiteSpace(GiftCardNumber))
            {
                return string.Empty;
            }

            return GiftCardNumber.Length <= 40 ? GiftCardNumber : GiftCardNumber.Substring(0, 40);
        }

        /// <summary>
        /// InvoiceNumber must not be null. Values over 12 characters are cut to the first 12.
        /// </summary>
        internal string GetInvoiceNumber()
        {
            return InvoiceNumber.Length <= 12 ? InvoiceNumber : InvoiceNumber.Substring(0, 12);
        }

        internal string GetTerminalId()
        {
            return TerminalId.Length <= 12 ? TerminalId : TerminalId.Substring(0, 12);
        }

        /// <summary>
        /// Uses invariant culture so the decimal point is always a period. For example, 12.50
        /// becomes "12.50". Longer text is cut to 13 characters, not rounded.
        /// </summary>
        internal string GetAmount()
        {
            return Amount.ToString(CultureInfo.InvariantCulture).Length <= 13 ? Amount.ToString(CultureInfo.InvariantCulture) : Amount.ToString(CultureInfo.InvariantCulture).Substring(0, 13);
        }

        public abstract override string ToString();
    }
}
