/*
 * Holds AWS session credentials, region name, expiration time and optional proxy settings;
 * ServiceConfigurationProvider builds AWSOptions from them and renews them when expiration nears.
 */
namespace Syrator.Maintenance.WindowsService.Configurations
{
    using System;

    public class AwsClientConfiguration
    {
        public string AccessKey { get; set; }

        public DateTimeOffset? ExpirationTime { get; set; }

        public string RegionEndpoint { get; set; }

        public string SecretKey { get; set; }

        public string SessionToken { get; set; }

        public ProxyConfiguration ProxyConfiguration { get; set; }
    }
}
