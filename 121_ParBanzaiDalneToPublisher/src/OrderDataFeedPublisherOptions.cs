/*
 * Holds the publisher's settings: credential and business-date delegates, stream, bucket, region,
 * location id, upload parallelism and Kinesis retry count. Validate throws when either delegate,
 * the region, or the stream or bucket name is missing.
 */
using System;
using Amazon;

namespace Par.Banzai.DalneTo.Publisher
{
    public class OrderDataFeedPublisherOptions
    {
        public Func<AwsCredentials> AwsCredentialsProvider { get; set; }

        public Func<DateTime> BusinessDateProvider { get; set; }

        public string KinesisStreamName { get; set; }

        /// <summary>
        /// Number of concurrent S3 uploads per batch.
        /// </summary>
        public int MaxDegreeOfParallelism { get; set; }= 4;

        /// <summary>
        /// Number of Kinesis retries after the first PutRecords call.
        /// </summary>
        public int MaxRetryAttempts { get; set; } = 3;

        public Guid LocationId { get; set; }

        public RegionEndpoint Region { get; set; }

        public string S3BucketName { get; set; }

        public void Validate()
        {
            if (AwsCredentialsProvider == null) throw new ArgumentNullException(nameof(AwsCredentialsProvider));
            if (BusinessDateProvider == null) throw new ArgumentNullException(nameof(BusinessDateProvider));
            if (string.IsNullOrWhiteSpace(KinesisStreamName)) 
                throw new ArgumentNullException(nameof(KinesisStreamName));
            if (Region == null) throw new ArgumentNullException(nameof(Region));
            if (string.IsNullOrWhiteSpace(S3BucketName))
                throw new ArgumentNullException(nameof(S3BucketName));
        }
    }
}
