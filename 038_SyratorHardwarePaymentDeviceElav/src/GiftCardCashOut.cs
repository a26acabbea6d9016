/*
 * Gift card cash-out, type "02", the same code as a gift sale; StoredValueFunction GiftCashOut
 * ("6") tells them apart. The amount is always sent as zero and, unlike sale, issue and reload, no
 * offline flag is set.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class GiftCardCashOut : GiftCardBaseRequestResponse
    {
        public string StoredValueFunction
        {
            get => GetField(ElavonFields.StoredValueFunction);
            set => SetField(ElavonFields.StoredValueFunction, value);
        }

        public GiftCardCashOut(string accountNumber, decimal taxAmount, string terminalId, string cashierId, int uniqueDeviceId, string locationName,
            string chainCode, string customerTransactionReportingId) :
            base(accountNumber, 0.0M, taxAmount, terminalId, cashierId, uniqueDeviceId, locationName, chainCode, customerTransactionReportingId)
        {
            Initialize();
        }

        public GiftCardCashOut()
        {
            Initialize();
        }

        /// <summary>
        /// Shared by both constructors and run after the base constructors, so the type and
        /// function code set here replace anything set earlier.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "02";
            StoredValueFunction = StoredValueFunctionType.GiftCashOut;
        }
    }
}
