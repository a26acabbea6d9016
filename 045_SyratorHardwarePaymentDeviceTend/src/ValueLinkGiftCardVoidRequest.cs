/*
 * Builds the gift card void line with code "B34". It follows the activate layout but pads the
 * terminal id to 15 columns, so the original transaction type starts at offset 3 + 80 + 13 + 17 +
 * 15 = 128 and takes two columns.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardVoidRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeVoid = ValueLinkTransactionType.VOID;

        private string _originalTransactionType = string.Empty;

        public ValueLinkGiftCardVoidRequest()
        {
        }

        /// <summary>
        /// Original transaction type being voided.
        /// </summary>
        public string OriginalTransactionType
        {
            get { return _originalTransactionType; }
            // Null is stored as empty, so ToString's PadRight never meets null and an unset value
            // sends two blanks.
            set { _originalTransactionType = value != null ? value : string.Empty; }
        }

        public override string ToString()
        {
            return string.Empty +
                    GetTransactionAndSubType().PadRight(3, ' ') +
                    GetGiftCardNumber().PadRight(80, ' ') +
                    GetAmount().PadRight(13, ' ') +
                    GetInvoiceNumber().PadRight(17, ' ') +
                    GetTerminalId().PadRight(15, ' ') +
                    OriginalTransactionType.PadRight(2, ' ') +
                    "\r\n";
        }

        internal override string GetTransactionAndSubType()
        {
            return TransactionTypeVoid + GiftCardPaymentTypeFlag;
        }
    }
}
