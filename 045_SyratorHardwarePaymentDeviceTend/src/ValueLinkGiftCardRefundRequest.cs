/*
 * Builds the gift card refund line with code "Y34" in the activate layout. ToString first
 * overwrites Amount with its absolute value, so a refund of -15.00 is sent as 15.00 and the
 * property stays 15.00 after the call.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardRefundRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeRefund = ValueLinkTransactionType.REFUND;

        public ValueLinkGiftCardRefundRequest()
        {
        }

        public override string ToString()
        {
            var refundString = string.Empty;
            Amount = Math.Abs(Amount);

            return refundString +
                    GetTransactionAndSubType().PadRight(3, ' ') +
                    GetGiftCardNumber().PadRight(80, ' ') +
                    GetAmount().PadRight(13, ' ') +
                    GetInvoiceNumber().PadRight(17, ' ') +
                    GetTerminalId().PadRight(12, ' ') +
                    "\r\n";
        }

        internal override string GetTransactionAndSubType()
        {
            return TransactionTypeRefund + GiftCardPaymentTypeFlag;
        }
    }
}
