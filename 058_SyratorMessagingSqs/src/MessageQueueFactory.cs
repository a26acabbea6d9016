using Amazon.SimpleNotificationService;
using Amazon.SQS;
using Syrator.Messaging.Sqs.Serialization;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// A factory class for creating AWS message queues.
    /// </summary>
    public class MessageQueueFactory : IMessageQueueFactory
    {
        private readonly IMessageQueueAddressProvider _addressProvider;
        private readonly IAmazonSimpleNotificationService _snsClient;
        private readonly IAmazonSQS _sqsClient;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IMessageSerializer _messageSerializer;
        private readonly IRequestBuilder _requestBuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueueFactory"/> class.
        /// </summary>
        /// <param name="addressProvider">An instance of <see cref="IMessageQueueAddressProvider"/>.</param>
        /// <param name="snsClient">An instance of <see cref="IAmazonSimpleNotificationService"/>.</param>
        /// <param name="sqsClient">An instance of <see cref="IAmazonSQS"/>.</param>
        /// <param name="messageSerializer">An instance of <see cref="IMessageSerializer"/>.</param>
        /// <param name="requestBuilder">An instance of <see cref="IRequestBuilder"/>.</param>
        /// <param name="loggerFactory">An instance of <see cref="ILoggerFactory"/>.</param>
        public MessageQueueFactory(
            IMessageQueueAddressProvider addressProvider,
            IAmazonSimpleNotificationService snsClient,
            IAmazonSQS sqsClient,
            IMessageSerializer messageSerializer,
            IRequestBuilder requestBuilder,
            ILoggerFactory loggerFactory)
        {
            _addressProvider = addressProvider ?? throw new ArgumentNullException(nameof(addressProvider));
            _snsClient = snsClient ?? throw new ArgumentNullException(nameof(snsClient));
            _sqsClient = sqsClient ?? throw new ArgumentNullException(nameof(sqsClient));
            _messageSerializer = messageSerializer ?? throw new ArgumentNullException(nameof(messageSerializer));
            _requestBuilder = requestBuilder ?? throw new ArgumentNullException(nameof(requestBuilder));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        /// <summary>
        /// Asynchronously creates an instance of <see cref="IMessageQueue"/> that can send and publish messages.
        /// </summary>
        /// <param name="name">The name of the SNS topic or SQS message queue to create.</param>
        /// <param name="mode">The messaging mode.</param>
        /// <param name="direction">A value indicating if the message queue should be inbound or outbound.</param>
        /// <returns>A task representing an instance of <see cref="IMessageQueue"/>.</returns>
        /// <exception cref="ArgumentException"><paramref name="name"/> is <c>null</c> or only contains whitespace.</exception>
        public async Task<IMessageQueue> CreateAsync(string name, MessagingMode mode, MessageQueueDirection direction)
        {
            // Whitespace names are rejected before any queue or client work begins.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A valid name must specified.", nameof(name));
            }

            // The null property bag sets this apart from connection-string queues, which always
            // pass one.
            var queue = new MessageQueue(this, _addressProvider, _snsClient, _sqsClient, null, _messageSerializer, _requestBuilder, _loggerFactory.CreateLogger<MessageQueue>());
            await queue.InitializeAsync(name, mode, direction).ConfigureAwait(false);

            return queue;
        }
    }

    /// <summary>
    /// Extension methods for the <see cref="IMessageQueueFactory"/> class.
    /// </summary>
    public static class MessageQueueFactoryExtensions
    {
        /// <summary>
        /// Creates an instance of <see cref="IMessageQueue"/> suitable for receiving messages
        /// from and sending messages to an SQS queue.
        /// </summary>
        /// <param name="factory">An instance of <see cref="IMessageQueueFactory"/>.</param>
        /// <param name="name">The name of the SQS queue to create.</param>
        /// <param name="mode">The messaging mode.</param>
        /// <returns>An instance of <see cref="IMessageQueue"/>.</returns>
        public static Task<IMessageQueue> CreateInboundAsync(this IMessageQueueFactory factory, string name, MessagingMode mode)
        {
            return factory.CreateAsync(name, mode, MessageQueueDirection.Inbound);
        }

        /// <summary>
        /// Creates an instance of <see cref="IMessageQueue"/> suitable for sending or publishing messages
        /// to an SQS queue or SNS topic.
        /// </summary>
        /// <param name="factory">An instance of <see cref="IMessageQueueFactory"/>.</param>
        /// <param name="name">The name of the SNS topic or SQS queue to create.</param>
        /// <param name="mode">The messaging mode.</param>
        /// <returns>An instance of <see cref="IMessageQueue"/>.</returns>
        public static Task<IMessageQueue> CreateOutboundAsync(this IMessageQueueFactory factory, string name, MessagingMode mode)
        {
            return factory.CreateAsync(name, mode, MessageQueueDirection.Outbound);
        }
    }
}
