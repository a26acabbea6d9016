/*
 * Holds AWS connection settings as mutable properties: credentials, authentication region, region
 * endpoint, service URL and an optional proxy. Clone makes a deep copy, so a later edit to the
 * copy's proxy does not reach the original. IsEmpty reports whether nothing at all has been set.
 */
namespace Syrator.Messaging.Sqs.Aws
{
    public class AwsMessagingConfiguration
    {
        /// <summary>
        /// Sets only RegionEndpoint; every other setting stays null until assigned.
        /// </summary>
        public AwsMessagingConfiguration(string regionEndpoint)
        {
            RegionEndpoint = regionEndpoint;
        }

        public AwsMessagingConfiguration()
        {
        }

        public string AccessKey
        {
            get;
            set;
        }
        public string AuthenticationRegion
        {
            get;
            set;
        }
        public AwsProxyConfiguration ProxyConfiguration
        {
            get;
            set;
        }
        public string RegionEndpoint
        {
            get;
            set;
        }
        public string SecretKey
        {
            get;
            set;
        }
        public string ServiceUrl
        {
            get;
            set;
        }
        public string SessionToken
        {
            get;
            set;
        }

        public AwsMessagingConfiguration Clone()
        {
            var clone = new AwsMessagingConfiguration
            {
                AccessKey = AccessKey,
                AuthenticationRegion = AuthenticationRegion,
                SecretKey = SecretKey,
                RegionEndpoint = RegionEndpoint,
                ServiceUrl = ServiceUrl,
                SessionToken = SessionToken
            };

            // A fresh proxy object is built instead of sharing the reference, so changing
            // clone.ProxyConfiguration later leaves this instance's proxy untouched; a null proxy
            // simply stays null in the clone.
            if (ProxyConfiguration != null)
            {
                clone.ProxyConfiguration = new AwsProxyConfiguration
                {
                    Host = ProxyConfiguration.Host,
                    Password = ProxyConfiguration.Password,
                    Port = ProxyConfiguration.Port,
                    Username = ProxyConfiguration.Username
                };
            }

            return clone;
        }

        /// <summary>
        /// True only when every string setting is null, empty or whitespace and no proxy object
        /// exists; for example AccessKey set to " " alone still counts as empty, while a
        /// ProxyConfiguration whose fields are all unset still makes the result false.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrWhiteSpace(AccessKey)
                && string.IsNullOrWhiteSpace(AuthenticationRegion)
                && ProxyConfiguration == null
                && string.IsNullOrWhiteSpace(RegionEndpoint)
                && string.IsNullOrWhiteSpace(SecretKey)
                && string.IsNullOrWhiteSpace(SessionToken)
                && string.IsNullOrWhiteSpace(ServiceUrl);
        }
    }
}
