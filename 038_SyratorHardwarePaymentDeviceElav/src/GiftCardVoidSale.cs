/*
 * Voids a gift card sale: type "11", the same code as the credit Void, with function GiftSale,
 * referring to the earlier sale by its reference number.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardVoidSale : GiftCardBaseRequestResponse
    {
        public string StoredValueFunction
        {
            get => GetField(ElavonFields.StoredValueFunction);
            set => SetField(ElavonFields.StoredValueFunction, value);
        }


        public GiftCardVoidSale(string accountNumber, decimal transactionAmount, decimal taxAmount, string transactionReferenceNumber, string terminalId, string cashierId,
            int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId) :
            base(accountNumber, transactionAmount, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            // Throws on a null, non-numeric or out-of-range string, which ends construction. It
            // runs after the base constructor has already set CustomerCode from the previous
            // reference number.
            TransactionReferenceNumber = int.Parse(transactionReferenceNumber);
            Initialize();
        }

        public GiftCardVoidSale()
        {
            Initialize();
        }

        private void Initialize()
        {
            TransactionType = "11";
            StoredValueFunction = StoredValueFunctionType.GiftSale;
        }
    }
}
