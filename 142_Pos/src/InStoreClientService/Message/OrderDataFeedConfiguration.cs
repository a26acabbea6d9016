namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Holds the order data feed settings, with no binary Read or Write of its own.
    /// </summary>
    public class OrderDataFeedConfiguration
    {
        /// <summary>
        /// Gets or sets the name of the Kinesis stream the POS should use to stream order dats.
        /// </summary>
        public string KinesisStreamName { get; set; }

        /// <summary>
        /// Gets or sets the AWS Region we should use to connect to the streaming service.
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets the S3 bucket we should use to upload batches of records the Kinesis stream.
        /// </summary>
        public string S3BucketName { get; set; }

        /// <summary>
        /// Gets or sets how we should batch records by time when publishing to Kinesis.
        /// </summary>
        public string UpdateInterval { get; set; }

        /// <summary>
        /// Gets or sets whether or not order data fast should be streamed from this location.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
