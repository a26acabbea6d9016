/*
 * Immutable settings for publishing the location's data: whether the feed is on, the Kinesis
 * stream and S3 bucket names, the region, the update interval and optional Kinesis client
 * overrides. The constructor copies its arguments unchecked into get-only properties, so changing
 * any value means building a new instance.
 */
using System;
using Amazon;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Where and how often the location's data is published.
    /// </summary>
    public class DataFeedConfiguration
    {
        public DataFeedConfiguration(bool isEnabled, string kinesisStreamName, string s3BucketName, RegionEndpoint region,
            TimeSpan updateInterval, AwsOverrideConfiguration? kinesisOverrideConfiguration = null)
        {
            IsEnabled = isEnabled;
            KinesisStreamName = kinesisStreamName;
            S3BucketName = s3BucketName;
            Region = region;
            UpdateInterval = updateInterval;
            KinesisOverrideConfiguration = kinesisOverrideConfiguration;
        }

        public bool IsEnabled { get; }
        /// <summary>
        /// Null unless the caller passes an override, since the constructor parameter defaults to
        /// null.
        /// </summary>
        public AwsOverrideConfiguration? KinesisOverrideConfiguration { get; }
        public string KinesisStreamName { get; }
        public RegionEndpoint Region { get; }
        public string S3BucketName { get; }
        public TimeSpan UpdateInterval { get; }
    }
}
