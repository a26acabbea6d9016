/*
 * Authorization-only credit message built on BaseSale, type "01", with the same constructor
 * arguments as Sale and Refund.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class AuthOnly : BaseSale
    {
        #region Properties

		/// <summary>
		/// Reads the account token field as a string, as the gift card and void messages do.
		/// </summary>
		public string AccountToken
        {
            get => GetField(ElavonFields.AccountToken);
            set => SetField(ElavonFields.AccountToken, value);
        }

        #endregion Properties

        #region Methods

        public AuthOnly(string chainCode, string locationName, string terminalId, string customerTransactionReportingId, string cashierId,
            int uniqueDeviceId, decimal transactionAmount, decimal taxAmount, RestaurantIndustryFields restaurantIndustryFields, string transactionQualifier) :
            base(chainCode, locationName, terminalId, customerTransactionReportingId, cashierId, uniqueDeviceId, transactionAmount, taxAmount, restaurantIndustryFields, transactionQualifier)
        {
            Initialize();
        }

        public AuthOnly()
        {
            Initialize();
        }

        /// <summary>
        /// Assigned after BaseSale's constructor has run, so this type replaces any the base set.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "01";
        }
        #endregion Methods
    }
}
