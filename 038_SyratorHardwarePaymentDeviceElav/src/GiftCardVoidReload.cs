/*
 * Voids a gift card reload: type "17" with function GiftReload; only the function code separates
 * it from the void of an issuance.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardVoidReload : GiftCardBaseRequestResponse
    {
        public string StoredValueFunction
        {
            get => GetField(ElavonFields.StoredValueFunction);
            set => SetField(ElavonFields.StoredValueFunction, value);
        }


        public GiftCardVoidReload(string accountNumber, decimal transactionAmount, decimal taxAmount, string transactionReferenceNumber, string terminalId,
            string cashierId, int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId) :
            base(accountNumber, transactionAmount, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            // Throws on a null, non-numeric or out-of-range string, which ends construction. It
            // runs after the base constructor has already set CustomerCode from the previous
            // reference number.
            TransactionReferenceNumber = int.Parse(transactionReferenceNumber);
            Initialize();
        }

        public GiftCardVoidReload()
        {
            Initialize();
        }

        private void Initialize()
        {
            TransactionType = "17";
            StoredValueFunction = StoredValueFunctionType.GiftReload;
        }
    }
}
