/*
 * Holds the Mercury merchant ID plus a separate e-commerce merchant ID.
 */
namespace Payment.Common.Structures.CreditProcessor
{
    public class MercuryCreditSettings
    {
        public string MerchantId { get; set; }

        public string ECommerceMerchantId { get; set; }
    }
}
