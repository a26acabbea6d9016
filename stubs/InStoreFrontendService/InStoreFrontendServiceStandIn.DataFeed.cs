// Stand-in for the In-Store Frontend Service (ISFS, 117/119), what it gives the data feeds (161,
// 164): the location's data feed configuration it was given (DalneTo/Configuration, 142's
// OrderDataFeedConfiguration) and the AWS URL overrides it was given (configuration/awsUrlOverrides,
// 054's AwsOverridesConfiguration), 404 for either while it holds none; and, for each request of
// configuration/assumedAwsCredentials, new credentials for the location that expire in an hour,
// which it keeps in the order it gave them.
using System;
using System.Collections.Concurrent;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>The data feed configuration (IsEnabled, KinesisStreamName, S3BucketName, Region, UpdateInterval); null for none.</summary>
        public JObject DataFeedConfiguration { get; set; }

        /// <summary>The AWS URL overrides (DataFeedOverrideUrl, DataFeedOverrideRegion, ...); null for none.</summary>
        public JObject AwsUrlOverrides { get; set; }

        /// <summary>The access key of each assumed credentials given, in order.</summary>
        public ConcurrentQueue<string> AssumedCredentials { get; } = new ConcurrentQueue<string>();

        private int? HandleDataFeed(HttpListenerRequest request, string resource, ref object data)
        {
            if (request.HttpMethod != "GET")
            {
                return null;
            }

            if (resource == "DalneTo/Configuration" && DataFeedConfiguration != null)
            {
                data = DataFeedConfiguration;
                return 200;
            }

            if (resource == "configuration/awsUrlOverrides" && AwsUrlOverrides != null)
            {
                data = AwsUrlOverrides;
                return 200;
            }

            if (resource == "configuration/assumedAwsCredentials")
            {
                var accessKey = _locationId.ToString("N") + "-" + Guid.NewGuid().ToString("N");
                AssumedCredentials.Enqueue(accessKey);
                data = new { AccessKey = accessKey, SecretKey = Guid.NewGuid().ToString("N"), SessionToken = Guid.NewGuid().ToString("N"), ExpirationTime = DateTimeOffset.UtcNow.AddHours(1) };
                return 200;
            }

            return null;
        }
    }
}
