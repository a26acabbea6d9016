using Amazon.SimpleNotificationService;
using Amazon.SQS;
using Syrator.Messaging.Sqs.Aws;
using Syrator.Messaging.Sqs.Serialization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// A factory class for creating AWS message queues.
    /// </summary>
    public class ConnectionStringMessageQueueFactory : IConnectionStringMessageQueueFactory
    {
        /// <summary>
        /// Property bag keys; lookups lower-case them, so callers may use any casing.
        /// </summary>
        private const string AccessKey = "accessKey";
        private const string AuthenticationRegion = "authenticationRegion";
        private const string ProxyHost = "proxyHost";
        private const string ProxyPassword = "proxyPassword";
        private const string ProxyPort = "proxyPort";
        private const string ProxyUsername = "proxyUsername";
        private const string RegionEndpoint = "regionEndpoint";
        private const string SecretKey = "secretKey";
        private const string ServiceUrl = "serviceUrl";
        private const string SessionToken = "sessionToken";

        /// <summary>
        /// Stand-alone queues get an address provider that always returns null, so their addresses
        /// come only from the connection string or the lookup below.
        /// </summary>
        private readonly IMessageQueueAddressProvider _addressProvider = new ConnectionStringMessageQueueAddressProvider();
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// One address provider per distinct credential and endpoint set, shared across calls so
        /// the AWS clients are built only once per key.
        /// </summary>
        private readonly ConcurrentDictionary<string, IMessageQueueAddressProvider> _awsProviderCache = new ConcurrentDictionary<string, IMessageQueueAddressProvider>();
        private readonly IMessageSerializer _messageSerializer;
        private readonly IRequestBuilder _requestBuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStringMessageQueueFactory"/> class.
        /// </summary>
        /// <param name="loggerFactory">An instance of <see cref="ILoggerFactory"/>.</param>
        public ConnectionStringMessageQueueFactory(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            // 200000 bytes is the compression threshold, the same value the DI registration uses.
            _messageSerializer = new JsonMessageSerializer() { CompressionThresholdBytes = 200000 }; //200KB
            _requestBuilder = new RequestBuilder(_messageSerializer);
        }

        /// <summary>
        /// Creates an instance of <see cref="IMessageQueueAddressProvider"/> using the specified connection string builder.
        /// </summary>
        /// <param name="builder">An instance of <see cref="MessageQueueConnectionStringBuilder"/>.</param>
        /// <returns>An instance of <see cref="IMessageQueueAddressProvider"/>.</returns>
        private IMessageQueueAddressProvider CreateAddressProvider(MessageQueueConnectionStringBuilder builder)
        {
            //Build the key
            var key = $"{nameof(ConnectionStringMessageQueueFactory)}.{builder.AccessKey}.{builder.SecretKey}.{builder.RegionEndpoint}.{builder.AuthenticationRegion}.{builder.ServiceUrl}";

            return _awsProviderCache.GetOrAdd(key, (i) =>
            {
                // The factory runs only when the key is new; GetOrAdd may still run it more than
                // once under contention, keeping one result.
                var configuration = builder.ToAwsMessagingConfiguration();
                var snsClient = AwsClientFactory.CreateAmazonSimpleNotificationServiceClient(configuration);
                var sqsClient = AwsClientFactory.CreateAmazonSQSClient(configuration);
                // Every provider built here shares the process-wide cache with its one-minute time
                // to live.
                return new MessageQueueAddressProvider(snsClient, sqsClient, MessageQueueAddressCache.Instance);
            });
        }

        /// <summary>
        /// Creates a <see cref="AwsMessagingConfiguration"/> from the specified property bag.
        /// </summary>
        /// <param name="properties">The property bag.</param>
        /// <returns>An instance of <see cref="AwsMessagingConfiguration"/>.</returns>
        private static AwsMessagingConfiguration CreateConfigurationFromPropertyBag(IDictionary<string, object> properties)
        {
            //Make a copy of the property bag using the lower-invariant key
            properties = properties.ToDictionary(i => i.Key.ToLower(), i => i.Value);

            //The remaining properties must be strings
            //NOTE: We've tried to build this in a fairly generic way while not adding too much overhead.
            //      At present, all of the configuration options are strings, so we're not doing the most
            //      amount of type checking etc. that could be supported.
            var stringProperties = properties
                .Where(i => i.Value is string)
                .ToDictionary(i => i.Key, i => (string)i.Value);

            //Extract required parameters
            var configuration = new AwsMessagingConfiguration();
            if (stringProperties.TryGetValue(RegionEndpoint.ToLower(), out var stringValue))
            {
                configuration.RegionEndpoint = stringValue;
            }

            //Extract optional parameters
            if (stringProperties.TryGetValue(AccessKey.ToLower(), out stringValue) || string.IsNullOrEmpty(stringValue))
            {
                configuration.AccessKey = stringValue;
            }

            if (stringProperties.TryGetValue(AuthenticationRegion.ToLower(), out stringValue) || string.IsNullOrEmpty(stringValue))
            {
                configuration.AuthenticationRegion = stringValue;
            }

            if (stringProperties.TryGetValue(SecretKey.ToLower(), out stringValue) || string.IsNullOrEmpty(stringValue))
            {
                configuration.SecretKey = stringValue;
            }

            if (stringProperties.TryGetValue(ServiceUrl.ToLower(), out stringValue) || string.IsNullOrEmpty(stringValue))
            {
                configuration.ServiceUrl = stringValue;
            }

            // SessionToken is always assigned, becoming null when absent.
            stringProperties.TryGetValue(SessionToken.ToLower(), out stringValue);
            configuration.SessionToken = stringValue;

            // No proxy settings are built without a host, so a port or username alone is ignored.
            if (stringProperties.TryGetValue(ProxyHost.ToLower(), out stringValue))
            {
                //Create the proxy settings when there is a Host
                configuration.ProxyConfiguration = new AwsProxyConfiguration() { Host = stringValue };

                if (properties.TryGetValue(ProxyPort.ToLower(), out var proxyPort))
                {
                    // The port must already be an int; a string such as "8080" is rejected here.
                    if (!(proxyPort is int))
                    {
                        throw new ArgumentException($"'{ProxyPort}' must be an integer.");
                    }

                    configuration.ProxyConfiguration.Port = (int)proxyPort;
                }

                if (stringProperties.TryGetValue(ProxyUsername.ToLower(), out stringValue))
                {
                    configuration.ProxyConfiguration.Username = stringValue;
                }

                if (stringProperties.TryGetValue(ProxyPassword.ToLower(), out stringValue))
                {
                    configuration.ProxyConfiguration.Password = stringValue;
                }
            }

            return configuration;
        }

        /// <summary>
        /// Creates an <see cref="IMessageQueue"/> from the specified connection string that can send messages.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="mode">The messaging mode.</param>
        /// <param name="properties">A property bag containing custom settings.</param>
        /// <returns>A task representing an instance of <see cref="IMessageQueue"/>.</returns>
        public async Task<IMessageQueue> CreateInboundAsync(string connectionString, MessagingMode mode, IDictionary<string, object> properties = null)
        {
            // Throws ArgumentException when the connection string is empty or holds an invalid
            // pair.
            var builder = new MessageQueueConnectionStringBuilder(connectionString);
            var queue = CreateQueue(builder);
            // Inbound queues always resolve as SQS queues, whatever the mode.
            var address = await GetQueueAddressAsync(builder, MessageQueueTransportType.MessageQueue).ConfigureAwait(false);
            await queue.InitializeAsync(address, mode, MessageQueueDirection.Inbound).ConfigureAwait(false);

            return queue;
        }

        /// <summary>
        /// Creates an <see cref="IMessageQueue"/> from the specified connection string that can send or publish messages.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="mode">The messaging mode.</param>
        /// <param name="properties">A property bag containing custom settings.</param>
        /// <returns>A task representing an instance of <see cref="IMessageQueue"/>.</returns>
        public async Task<IMessageQueue> CreateOutboundAsync(string connectionString, MessagingMode mode, IDictionary<string, object> properties = null)
        {
            var builder = new MessageQueueConnectionStringBuilder(connectionString);
            var queue = CreateQueue(builder);
            // Publish-subscribe sends go to an SNS topic; every other mode sends to an SQS queue.
            var transportType = mode == MessagingMode.PublishSubscribe ? MessageQueueTransportType.EventTopic : MessageQueueTransportType.MessageQueue;
            var address = await GetQueueAddressAsync(builder, transportType);
            await queue.InitializeAsync(address, mode, MessageQueueDirection.Outbound).ConfigureAwait(false);

            return queue;
        }

        /// <summary>
        /// Creates a property bag using values from the specified builder.
        /// </summary>
        /// <param name="builder">An instance of <see cref="MessageQueueConnectionStringBuilder"/>.</param>
        /// <returns>A property bag instance.</returns>
        private IDictionary<string, object> CreatePropertyBag(MessageQueueConnectionStringBuilder builder)
        {
            // These three keys are always added, even with null values; the others only when they
            // have a value.
            var properties = new Dictionary<string, object>()
            {
                { AccessKey, builder.AccessKey },
                { RegionEndpoint, builder.RegionEndpoint },
                { SecretKey, builder.SecretKey }
            };

            if (!string.IsNullOrEmpty(builder.AuthenticationRegion))
            {
                properties.Add(AuthenticationRegion, builder.AuthenticationRegion);
            }

            if (!string.IsNullOrEmpty(builder.ProxyHost))
            {
                properties.Add(ProxyHost, builder.ProxyHost);
            }

            if (!string.IsNullOrEmpty(builder.ProxyPassword))
            {
                properties.Add(ProxyPassword, builder.ProxyPassword);
            }

            if (builder.ProxyPort != null)
            {
                // Stored as a boxed int so the configuration step accepts it as a port.
                properties.Add(ProxyPort, builder.ProxyPort.Value);
            }

            if (!string.IsNullOrEmpty(builder.ProxyUsername))
            {
                properties.Add(ProxyUsername, builder.ProxyUsername);
            }

            if (!string.IsNullOrEmpty(builder.ServiceUrl))
            {
                properties.Add(ServiceUrl, builder.ServiceUrl);
            }

            if (!string.IsNullOrEmpty(builder.SessionToken))
            {
                properties.Add(SessionToken, builder.SessionToken);
            }

            return properties;
        }

        /// <summary>
        /// Creates an instance of <see cref="MessageQueue"/> from the connection string.
        /// </summary>
        /// <param name="builder">An instance of <see cref="MessageQueueConnectionStringBuilder"/>.</param>
        /// <returns>An instance of <see cref="MessageQueue"/>.</returns>
        private MessageQueue CreateQueue(MessageQueueConnectionStringBuilder builder)
        {
            //We will always pass a property bag, even though the configuration might have come from the connection string
            var properties = CreatePropertyBag(builder);
            // Going through the property bag gives both entry points a single way of turning
            // settings into a configuration.
            var configuration = CreateConfigurationFromPropertyBag(properties);
            var snsClient = AwsClientFactory.CreateAmazonSimpleNotificationServiceClient(configuration);
            var sqsClient = AwsClientFactory.CreateAmazonSQSClient(configuration);

            // Secondary queues receive a factory tied to the same builder, so they reuse these
            // credentials and endpoints.
            return new MessageQueue(new AddressMessageQueueFactory(this, builder), _addressProvider, snsClient, sqsClient, properties, _messageSerializer, _requestBuilder, _loggerFactory.CreateLogger<MessageQueue>());
        }

        /// <summary>
        /// Gets queue address from the specified connection string builder.
        /// </summary>
        /// <param name="builder">An instance of <see cref="MessageQueueConnectionStringBuilder"/>.</param>
        /// <param name="transportType">The transport type.</param>
        /// <returns>A task representing the value from the specified connection string.</returns>
        private async Task<string> GetQueueAddressAsync(MessageQueueConnectionStringBuilder builder, MessageQueueTransportType transportType)
        {
            //Address always wins
            if (!string.IsNullOrEmpty(builder.Address))
            {
                return builder.Address;
            }

            //Validate we have a name
            if (string.IsNullOrEmpty(builder.Name))
            {
                // The display form masks secrets before the string is attached to the exception.
                throw new ArgumentException("Invalid connection string - no name or address specified.") { Data = { { "ConnectionString", builder.ToDisplayString() } } };
            }

            //Attempt to resolve the address
            var addressProvider = CreateAddressProvider(builder);
            var address = await addressProvider.GetAddressAsync(builder.Name, transportType).ConfigureAwait(false);
            // A name that matches no topic or queue ends here as an exception, never as a null
            // address.
            if (address == null)
            {
                throw new InvalidOperationException("Unable to determine address.") { Data = { { "ConnectionString", builder.ToDisplayString() } } };
            }

            return address;
        }

        /// <summary>
        /// I do nothing.
        /// </summary>
        private class ConnectionStringMessageQueueAddressProvider : IMessageQueueAddressProvider
        {
            public Task<string> GetAddressAsync(string name, MessageQueueTransportType? type)
            {
                return Task.FromResult<string>(null);
            }

            public string GetSnsTopicArn(string topicName)
            {
                return null;
            }

            public Task<string> GetSnsTopicArnAsync(string topicName)
            {
                return Task.FromResult<string>(null);
            }

            public string GetSqsQueueUrl(string name)
            {
                return null;
            }

            public Task<string> GetSqsQueueUrlAsync(string name)
            {
                return Task.FromResult<string>(null);
            }
        }

        /// <summary>
        /// For creating secondary instances of message queues resolved from their addresses (e.g. from SNS subscription events).
        /// </summary>
        private class AddressMessageQueueFactory : IMessageQueueFactory
        {
            private readonly MessageQueueConnectionStringBuilder _builder;
            private readonly ConnectionStringMessageQueueFactory _parentFactory;

            /// <summary>
            /// Initializes a new instance of the <see cref="AddressMessageQueueFactory"/> class.
            /// </summary>
            /// <param name="parentFactory">An instance of <see cref="ConnectionStringMessageQueueFactory"/>.</param>
            /// <param name="builder">An instance of <see cref="MessageQueueConnectionStringBuilder"/>.</param>
            public AddressMessageQueueFactory(ConnectionStringMessageQueueFactory parentFactory, MessageQueueConnectionStringBuilder builder)
            {
                _parentFactory = parentFactory;
                _builder = builder;
            }

            /// <summary>
            /// Asynchronously creates an instance of <see cref="IMessageQueue"/> that uses the parent <see cref="ConnectionStringMessageQueueFactory"/> to create inner secondary queues using the specified name.
            /// </summary>
            /// <param name="name">The name of the SNS topic or SQS message queue.</param>
            /// <param name="mode">The messaging mode.</param>
            /// <param name="direction">A value indicating if the message queue should be inbound or outbound.</param>
            /// <returns>A task representing the <see cref="IMessageQueue"/> instance.</returns>
            public async Task<IMessageQueue> CreateAsync(string name, MessagingMode mode, MessageQueueDirection direction)
            {
                // Each call builds new AWS clients from the stored builder, then initializes with
                // the given name.
                var queue = _parentFactory.CreateQueue(_builder);
                await queue.InitializeAsync(name, mode, direction).ConfigureAwait(false);

                return new ExceptionWrappingMessageQueue(queue);
            }
        }
    }
}
