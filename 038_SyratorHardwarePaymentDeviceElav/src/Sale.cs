/*
 * Credit sale, type "02", with a partial authorization indicator of 1 (the gift card messages use
 * 0) and a SAF token field.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class Sale : BaseSale
    {
        #region Properties
        public int PartialAuthorizationIndicator
        {
            get => GetFieldInt(ElavonFields.PartialAuthorizationIndicator);
            protected set => SetField(ElavonFields.PartialAuthorizationIndicator, value);
        }

        /// <summary>
        /// Stored as a plain string under ElavonFields.SAFToken; unlike the indicator, its setter
        /// is public.
        /// </summary>
        public string SAFToken
        {
            get => GetField(ElavonFields.SAFToken);
            set => SetField(ElavonFields.SAFToken, value);
        }
        #endregion Properties

        #region Methods
        public Sale(string chainCode, string locationName, string terminalId, string customerTransactionReportingId, string cashierId,
            int uniqueDeviceId, decimal transactionAmount, decimal taxAmount, RestaurantIndustryFields restaurantIndustryFields, string transactionQualifier) :
            base(chainCode, locationName, terminalId, customerTransactionReportingId, cashierId, uniqueDeviceId, transactionAmount, taxAmount, restaurantIndustryFields, transactionQualifier)
        {
            Initialize();
        }

        public Sale()
        {
            Initialize();
        }

        /// <summary>
        /// Runs after BaseSale's constructor in both forms; SaleInquiry also reaches it through the
        /// parameterless constructor before it replaces the type.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "02";
            PartialAuthorizationIndicator = 1;
        }
        #endregion Methods
    }
}
