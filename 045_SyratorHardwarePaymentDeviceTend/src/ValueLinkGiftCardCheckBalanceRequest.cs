/*
 * Builds the balance query line with code "D34" in the same layout as the cash-out request. The
 * card number is padded to 93 columns, filling both the card and amount slots, and the invoice (17
 * columns) and terminal id (12 columns) follow.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    /// <summary>
    /// This class is used for constructing valuelink query balance by card number message.
    /// </summary>
    public class ValueLinkGiftCardCheckBalanceRequest : BaseValueLinkRequest
    {
        private const string TransactionType = ValueLinkTransactionType.CHECK_BALANCE;

        /// <summary>
        /// Constructor
        /// </summary>
        public ValueLinkGiftCardCheckBalanceRequest()
        {
            
        }

        public override string ToString()
        {
            return string.Empty +
                    GetTransactionAndSubType().PadRight(3, ' ') +
                    GetGiftCardNumber().PadRight(93, ' ') +
                    GetInvoiceNumber().PadRight(17, ' ') +
                    GetTerminalId().PadRight(12, ' ') +
                    "\r\n";
        }
        /// <summary>
        /// Amount is never read by this request, so any value set on it has no effect on the line.
        /// </summary>
        internal override string GetTransactionAndSubType()
        {
            return TransactionType + GiftCardPaymentTypeFlag;
        }
    }
}
