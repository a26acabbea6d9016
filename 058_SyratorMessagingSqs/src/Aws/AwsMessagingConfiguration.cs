/*
 * Carries the settings that ConnectionStringMessageQueueFactory copies from a property bag and
 * passes to AwsClientFactory to build the SNS and SQS clients.
 */
using Amazon;
using Amazon.Runtime;

namespace Syrator.Messaging.Sqs.Aws
{
    /// <summary>
    /// Represents Aws messaging configuration.
    /// </summary>
    public class AwsMessagingConfiguration
    {
        public string AccessKey { get; set; }
        public string AuthenticationRegion { get; set; }
        /// <summary>
        /// Stays null unless a proxy host is given.
        /// </summary>
        public AwsProxyConfiguration ProxyConfiguration { get; set; }
        public string RegionEndpoint { get; set; } = null;
        public string SecretKey { get; set; } = null;
        public string ServiceUrl { get; set; }
        public string SessionToken { get; set; }
    }
}
