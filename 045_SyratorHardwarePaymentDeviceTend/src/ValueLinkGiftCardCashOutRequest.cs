/*
 * Builds the gift card cash-out line with code "K34". The card number is padded to 93 columns,
 * which covers both the 80-column card slot and the 13-column amount slot of the activate layout,
 * so no amount is sent and the invoice and terminal id stay at the same offsets.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardCashOutRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeCashOut = ValueLinkTransactionType.CASH_OUT;

        public override string ToString()
        {
            return string.Empty +
                    GetTransactionAndSubType().PadRight(3, ' ') +
                    GetGiftCardNumber().PadRight(93, ' ') +
                    GetInvoiceNumber().PadRight(17, ' ') +
                    GetTerminalId().PadRight(12, ' ') +
                    "\r\n";
        }

        internal override string GetTransactionAndSubType()
        {
            return TransactionTypeCashOut + GiftCardPaymentTypeFlag;
        }
    }
}
