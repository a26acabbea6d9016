/*
 * Builds the gift card activation line: type "23" plus flag "4", then the card number in 80
 * columns, the amount in 13, the invoice in 17 and the terminal id in 12, ending with CRLF.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardActivateRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeActivate = ValueLinkTransactionType.ISSUE;
       
        public override string ToString()
        {
            // The base getters cut each value to fit, so the body is 3 + 80 + 13 + 17 + 12 = 125
            // characters.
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
            return ValueLinkTransactionType.ISSUE + GiftCardPaymentTypeFlag;
        }
    }
}
