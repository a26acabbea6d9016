/*
 * Builds the gift card sale line in the activate layout. The code depends on the type given to the
 * constructor: Redemption gives "33" + "4" = "334", and any other value gives "834".
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftCardSaleRequest : BaseValueLinkRequest
    {
        private const string TransactionTypeNoNSF = "83";
        private const string TransactionType = ValueLinkTransactionType.SALE;
        private ValueLinkSaleTransactionType _type;
        /// <summary>
        /// Leaves _type at the enum's default value, so GetTransactionAndSubType returns "334" only
        /// if that default is Redemption.
        /// </summary>
        public ValueLinkGiftCardSaleRequest()
        {
        }

        public ValueLinkGiftCardSaleRequest(ValueLinkSaleTransactionType type)
        {
            _type = type;
        }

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
            var type = TransactionTypeNoNSF + GiftCardPaymentTypeFlag;
            if(_type == ValueLinkSaleTransactionType.Redemption)
                type = TransactionType  + GiftCardPaymentTypeFlag;

            return type;
        }
    }
}
