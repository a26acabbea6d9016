/*
 * Credit refund built on BaseSale from the same arguments as a sale; only the type differs. Its
 * code, "09", is also used by gift card issue and reload.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class Refund : BaseSale
    {

        public Refund(string chainCode, string locationName, string terminalId, string customerTransactionReportingId, string cashierId,
            int uniqueDeviceId, decimal transactionAmount, decimal taxAmount, RestaurantIndustryFields restaurantIndustryFields, string transactionQualifier) :
            base(chainCode, locationName, terminalId, customerTransactionReportingId, cashierId, uniqueDeviceId, transactionAmount, taxAmount, restaurantIndustryFields, transactionQualifier)
        {
            Initialize();
        }

        public Refund()
        {
            Initialize();
        }

        /// <summary>
        /// Runs after BaseSale's constructor, so "09" replaces any type set there.
        /// </summary>
        private void Initialize()
        {
            TransactionType = "09";
        }
    }
}
