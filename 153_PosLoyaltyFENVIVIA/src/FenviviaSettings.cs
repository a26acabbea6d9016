namespace Pos.Loyalty.FENVIVIA
{
    /// <summary>
    /// Plain settings holder with no validation. Any property left unset keeps its default, so the
    /// ints stay 0 and the strings stay null; code that reads these values has to handle a zero
    /// retry count, a zero interval or a missing endpoint.
    /// </summary>
    public class FenviviaSettings
    {
        /// <summary>
        /// The id of the discount account to manage FENVIVIA loyalty
        /// </summary>
        public int DefaultDiscountId { get; set; }
        /// <summary>
        /// The access point url of the FENVIVIA Loyalty Api
        /// </summary>
        public string EndpointUrl { get; set; }

        /// <summary>
        /// The retailer id on the FENVIVIA Loyalty Api
        /// </summary>
        public string RetailerId { get; set; }

        /// <summary>
        /// The store id on the FENVIVIA Loyalty Api
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// The maximum amount of retries we should attempt to communicate with FENVIVIA Loyalty Api
        /// </summary>
        public int MaxRetryAttempts { get; set; }

        /// <summary>
        /// The number of seconds to wait before a retry
        /// A renewed attempt to communicate with the FENVIVIA Loyalty Api
        /// </summary>
        public int RetryIntervalSeconds { get; set; }
    }
}
