/*
 * Converts between the connection-string builder and AwsMessagingConfiguration in both directions.
 * Region, keys, session token, authentication region and service URL are copied one to one. The
 * flat proxy fields of the builder are grouped into an AwsProxyConfiguration and split back out
 * again. A missing proxy port travels as 0 in the configuration and comes back as null, so a round
 * trip keeps "no port".
 */
using Syrator.Messaging.Sqs.Aws;
using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Messaging.Sqs
{
    public static class AwsMessagingConfigurationExtensions
    {
        public static AwsMessagingConfiguration ToAwsMessagingConfiguration(this MessageQueueConnectionStringBuilder builder)
        {
            Guard.ArgumentNotNull(builder, nameof(builder));

            // RegionEndpoint goes through the constructor and the other values are set afterwards;
            // all are copied as they stand, nulls included.
            AwsMessagingConfiguration awsMessagingConfiguration = new AwsMessagingConfiguration(builder.RegionEndpoint)
                                                                  {
                                                                      AccessKey = builder.AccessKey,
                                                                      AuthenticationRegion = builder.AuthenticationRegion,
                                                                      SecretKey = builder.SecretKey,
                                                                      ServiceUrl = builder.ServiceUrl,
                                                                      SessionToken = builder.SessionToken
                                                                  };

            // The proxy object is created when any one proxy field is set, so a host alone still
            // yields a proxy with Port 0 and null credentials. With no proxy fields it stays null
            // and CreateClientConfig skips proxy setup.
            if (builder.ProxyHost != null || builder.ProxyPassword != null || builder.ProxyPort.HasValue || builder.ProxyUsername != null)
            {
                awsMessagingConfiguration.ProxyConfiguration = new AwsProxyConfiguration
                                                               {
                                                                   Host = builder.ProxyHost,
                                                                   Password = builder.ProxyPassword,
                                                                   Port = builder.ProxyPort ?? default(int),
                                                                   Username = builder.ProxyUsername
                                                               };
            }

            return awsMessagingConfiguration;
        }

        public static MessageQueueConnectionStringBuilder ToMessageQueueConnectionStringBuilder(this AwsMessagingConfiguration awsMessagingConfiguration)
        {
            MessageQueueConnectionStringBuilder builder = new MessageQueueConnectionStringBuilder
                                                          {
                                                              AccessKey = awsMessagingConfiguration.AccessKey,
                                                              AuthenticationRegion = awsMessagingConfiguration.AuthenticationRegion,
                                                              RegionEndpoint = awsMessagingConfiguration.RegionEndpoint,
                                                              SecretKey = awsMessagingConfiguration.SecretKey,
                                                              ServiceUrl = awsMessagingConfiguration.ServiceUrl,
                                                              SessionToken = awsMessagingConfiguration.SessionToken
                                                          };

            if (awsMessagingConfiguration.ProxyConfiguration != null)
            {
                builder.ProxyHost = awsMessagingConfiguration.ProxyConfiguration.Host;
                builder.ProxyPassword = awsMessagingConfiguration.ProxyConfiguration.Password;
                // Port 0 is read as "not set" and mapped back to null. For example, a proxy built
                // from a host with no port returns ProxyPort null rather than 0, and an explicit
                // port 0 also comes back as null.
                builder.ProxyPort = awsMessagingConfiguration.ProxyConfiguration.Port == default ? (int?)null : awsMessagingConfiguration.ProxyConfiguration.Port;
                builder.ProxyUsername = awsMessagingConfiguration.ProxyConfiguration.Username;
            }

            return builder;
        }
    }
}
