/*
 * Builds the gift card reload line with code "Y34": the card number in 80 columns, the amount in
 * 13, the invoice in 17 and the terminal id in 12, then CRLF, giving a 125-character body.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardReloadRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeReload = ValueLinkTransactionType.RELOAD;

        public override string ToString()
        {
            return string.Empty +
                    GetTransactionAndSubType().PadRight(3, ' ') +
                    GetGiftCardNumber().PadRight(80, ' ') +
                    GetAmount().PadRight(13, ' ') +
                    GetInvoiceNumber().PadRight(17, ' ') +
                    GetTerminalId().PadRight(12, ' ') +
                    "\r\n";
        }

        internal override string GetTransactionAndSubType()
        {
            return TransactionTypeReload + GiftCardPaymentTypeFlag;
        }
    }
}
