/*
 * Configuration values for the service: endpoint, API key, store ID, retry count and interval in
 * seconds, and a default discount ID.
 */
namespace Pos.Loyalty.VELDALIX
{
    public class VeldalixSettings
    {
        public string EndpointUrl { get; set; }
        public int MaxRetryAttempts { get; set; }
        public int RetryIntervalSeconds { get; set; }
        public string ApiKey { get; set; }
        public string StoreId { get; set; }
        public int DefaultDiscountId { get; set; }
    }
}
