/*
 * Gift card balance inquiry, type "24". It is sent with a zero amount through the shared gift card
 * constructor, and the parameterless constructor sets only the type on top of the base defaults.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardBalanceInquiry : GiftCardBaseRequestResponse
    {
        public string OfflineFlag
        {
            get => GetField(ElavonFields.OfflineFlag);
            set => SetField(ElavonFields.OfflineFlag, value);
        }

        public GiftCardBalanceInquiry(string accountNumber, decimal taxAmount, string terminalId, string cashierId, int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId) :
            base(accountNumber, 0.0M, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            // OfflineFlag is set to "1" only when an account number was supplied; a null, empty or
            // whitespace one leaves the field unset.
            if (!string.IsNullOrWhiteSpace(accountNumber))
            {
                OfflineFlag = "1";
            }

            Initialize();
        }

        public GiftCardBalanceInquiry()
        {
            Initialize();
        }

        private void Initialize()
        {
            TransactionType = "24";
        }
    }
}
