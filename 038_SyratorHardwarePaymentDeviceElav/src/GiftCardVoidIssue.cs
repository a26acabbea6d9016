/*
 * Voids a gift card issuance: type "17" with function GiftIssuance, pointing at the earlier
 * transaction through its reference number. The reload and sale void classes differ from this one
 * only in their type and function codes.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardVoidIssue : GiftCardBaseRequestResponse
    {
        public string StoredValueFunction
        {
            get => GetField(ElavonFields.StoredValueFunction);
            set => SetField(ElavonFields.StoredValueFunction, value);
        }


        public GiftCardVoidIssue(string accountNumber, decimal transactionAmount, decimal taxAmount, string transactionReferenceNumber, string terminalId, string cashierId,
            int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId) :
            base(accountNumber, transactionAmount, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            // int.Parse throws on a null, non-numeric or out-of-range string, so construction
            // stops there. It runs after the base constructor, which has already copied the
            // previous reference number into CustomerCode.
            TransactionReferenceNumber = int.Parse(transactionReferenceNumber);
            Initialize();
        }

        public GiftCardVoidIssue()
        {
            Initialize();
        }

        private void Initialize()
        {
            TransactionType = "17";
            StoredValueFunction = StoredValueFunctionType.GiftIssuance;
        }
    }
}
