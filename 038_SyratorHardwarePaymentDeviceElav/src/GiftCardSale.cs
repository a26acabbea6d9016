/*
 * Gift card sale, type "02", the same code as a credit sale and a gift cash-out;
 * StoredValueFunction GiftSale ("5") tells it apart. Unlike the credit Sale, its partial
 * authorization indicator comes from the gift card base as 0.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardSale : GiftCardBaseRequestResponse
    {
        public string OfflineFlag
        {
            get => GetField(ElavonFields.OfflineFlag);
            set => SetField(ElavonFields.OfflineFlag, value);
        }

        public string StoredValueFunction
        {
            get => GetField(ElavonFields.StoredValueFunction);
            set => SetField(ElavonFields.StoredValueFunction, value);
        }

        public GiftCardSale(string accountNumber, decimal transactionAmount, decimal taxAmount, string terminalId, string cashierId,
            int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId) :
            base(accountNumber, transactionAmount, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            // Sets the offline flag to "1" only when an account number is present; a null, empty
            // or whitespace value leaves it unset.
            if (!string.IsNullOrWhiteSpace(accountNumber))
            {
                OfflineFlag = "1";
            }

            Initialize();
        }

        public GiftCardSale()
        {
            Initialize();
        }

        /// <summary>
        /// Runs after the base constructors in both forms, so these two values replace anything set
        /// before them.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "02";
            StoredValueFunction = StoredValueFunctionType.GiftSale;
        }
    }

}
