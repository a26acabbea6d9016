/*
 * Void of a refund, type "17". It hands its arguments to Void's full constructor with null for
 * user data and SAF token, then replaces the "11" that Void set.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class VoidRefund : Void
    {
        #region Methods

        public VoidRefund(decimal transactionAmount, string accountNumber, string expirationDate, string transactionReferenceNumber,
            string terminalId, string cashierId, int uniqueDeviceId, string transactionQualifier,
            string locationName, string chainCode, string customerTransactionReportingId)
            : base(transactionAmount, accountNumber, expirationDate, transactionReferenceNumber, null, terminalId, cashierId, uniqueDeviceId, transactionQualifier, locationName, chainCode, customerTransactionReportingId, null)
        {
            Initialize();
        }

        public VoidRefund()
        {
            Initialize();
        }

        /// <summary>
        /// Runs after Void's constructor has set "11", so this assignment has to come last for the
        /// refund type to stick.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "17";
        }
        #endregion Methods
    }
}
