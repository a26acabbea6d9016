/*
 * Builds Amazon SQS and SNS clients from an optional AwsMessagingConfiguration. Both public
 * methods follow the same path. With no usable configuration they fall back to the SDK's
 * parameterless client. Otherwise CreateClientConfig fills a service-specific ClientConfig with
 * region, proxy, authentication region and service URL, and the credentials in the configuration
 * choose which client constructor is called. Region names pass through GetStandardizedRegionName
 * first, so either spelling reaches RegionEndpoint.GetBySystemName.
 */
using System.Net;
using Amazon;
using Amazon.Extensions.NETCore.Setup;
using Amazon.Runtime;
using Amazon.SimpleNotificationService;
using Amazon.SQS;

namespace Syrator.Messaging.Sqs.Aws
{
    internal static class AwsClientFactory
    {
        public static AmazonSQSClient CreateAmazonSQSClient(AwsMessagingConfiguration configuration = null)
        {
            // A null configuration and one whose IsEmpty returns true both take this branch. The
            // client then gets its region and credentials from the SDK's own default resolution.
            if (configuration?.IsEmpty() ?? true)
            {
                return new AmazonSQSClient();
            }

            var amazonSQSConfig = CreateClientConfig<AmazonSQSConfig>(configuration);

            // Explicit keys are used only when both the access key and the secret key are
            // non-blank. With just one of them, the client is built from the config alone and the
            // SDK resolves credentials itself.
            if (string.IsNullOrWhiteSpace(configuration.AccessKey) || string.IsNullOrWhiteSpace(configuration.SecretKey))
            {
                return new AmazonSQSClient(amazonSQSConfig);
            }

            // A non-blank session token selects the temporary-credentials constructor; a blank or
            // null token falls through to the two-key form.
            if (!string.IsNullOrWhiteSpace(configuration.SessionToken))
            {
                return new AmazonSQSClient(configuration.AccessKey, configuration.SecretKey, configuration.SessionToken, amazonSQSConfig);
            }

            return new AmazonSQSClient(configuration.AccessKey, configuration.SecretKey, amazonSQSConfig);
        }

        public static AmazonSimpleNotificationServiceClient CreateAmazonSimpleNotificationServiceClient(AwsMessagingConfiguration configuration = null)
        {
            // Same decision order as for SQS: default client, then config only, then keys with a
            // session token, then plain keys.
            if (configuration?.IsEmpty() ?? true)
            {
                return new AmazonSimpleNotificationServiceClient();
            }

            var amazonSimpleNotificationServiceClient = CreateClientConfig<AmazonSimpleNotificationServiceConfig>(configuration);

            if (string.IsNullOrWhiteSpace(configuration.AccessKey) || string.IsNullOrWhiteSpace(configuration.SecretKey))
            {
                return new AmazonSimpleNotificationServiceClient(amazonSimpleNotificationServiceClient);
            }

            if (!string.IsNullOrWhiteSpace(configuration.SessionToken))
            {
                return new AmazonSimpleNotificationServiceClient(configuration.AccessKey, configuration.SecretKey, configuration.SessionToken, amazonSimpleNotificationServiceClient);
            }

            return new AmazonSimpleNotificationServiceClient(configuration.AccessKey, configuration.SecretKey, amazonSimpleNotificationServiceClient);
        }

        /// <summary>
        /// Maps three named forms to region system names, for example "USWest2" becomes
        /// "us-west-2". Any other value, such as "eu-west-1", passes through unchanged.
        /// </summary>
        private static string GetStandardizedRegionName(string syratorAwsRegionName)
        {
            switch (syratorAwsRegionName)
            {
                case "USEast1":
                    return "us-east-1";

                case "USWest1":
                    return "us-west-1";

                case "USWest2":
                    return "us-west-2";

                default:
                    return syratorAwsRegionName;
            }
        }

        /// <summary>
        /// Each setting is copied only when present, so blank strings leave the defaults of a fresh
        /// T in place.
        /// </summary>
        private static T CreateClientConfig<T>(AwsMessagingConfiguration messagingConfiguration)
            where T : ClientConfig, new()
        {
            T clientConfig = new T();

            if (!string.IsNullOrWhiteSpace(messagingConfiguration.RegionEndpoint))
            {
                clientConfig.RegionEndpoint = RegionEndpoint.GetBySystemName(GetStandardizedRegionName(messagingConfiguration.RegionEndpoint));
            }

            if (messagingConfiguration.ProxyConfiguration != null)
            {
                AwsProxyConfiguration proxyConfig = messagingConfiguration.ProxyConfiguration;

                clientConfig.ProxyHost = proxyConfig.Host;
                clientConfig.ProxyPort = proxyConfig.Port;

                // Proxy credentials are attached when either the username or the password is
                // non-blank, so the other one may be null.
                if (!string.IsNullOrWhiteSpace(proxyConfig.Username) || !string.IsNullOrWhiteSpace(proxyConfig.Password))
                {
                    clientConfig.ProxyCredentials = new ProxyCredentials(proxyConfig.Username, proxyConfig.Password);
                }
            }

            if (!string.IsNullOrWhiteSpace(messagingConfiguration.AuthenticationRegion))
            {
                clientConfig.AuthenticationRegion = messagingConfiguration.AuthenticationRegion;
            }

            if (!string.IsNullOrWhiteSpace(messagingConfiguration.ServiceUrl))
            {
                clientConfig.ServiceURL = messagingConfiguration.ServiceUrl;
            }

            return clientConfig;
        }

        /// <summary>
        /// Supplies the same username and password for every URI and authentication type it is
        /// asked about.
        /// </summary>
        private class ProxyCredentials : ICredentials
        {
            private readonly string _password;

            private readonly string _username;

            internal ProxyCredentials(string username, string password)
            {
                _username = username;
                _password = password;
            }

            public NetworkCredential GetCredential(System.Uri uri, string authType)
            {
                return new NetworkCredential(_username, _password);
            }
        }
    }
}
