namespace Pos.Loyalty.Fenletec2
{
    /// <summary>
    /// Plain settings holder with no validation; values are used as they are set, so zero retries
    /// or a zero interval are not rejected here.
    /// </summary>
    public class Fenletec2Settings
    {
        /// <summary>
        /// Integration Location Key provided by Fenletec2
        /// </summary>
        public string LocationKey { get; set; }

        /// <summary>
        /// Business Key provided by Fenletec2
        /// </summary>
        public string BusinessKey { get; set; }

        /// <summary>
        /// Fenletec2 POS URL
        /// </summary>
        public string POSUrl { get; set; }

        /// <summary>
        /// Fenletec2 ISL URL for Inter System Link calls
        /// </summary>
        public string ISLUrl { get; set; }

        /// <summary>
        /// Number of retries upon failure
        /// </summary>
        public int NumberOfRetries { get; set; }

        /// <summary>
        /// Seconds in between retries
        /// </summary>
        public int RetryIntervalInSeconds { get; set; }

        /// <summary>
        /// The discount ID to use for auto-comp
        /// </summary>
        public int DefaultDiscountId { get; set; }
    }
}
