using Amazon.SimpleNotificationService;
using Amazon.SQS;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Utility class for getting the address of a message queue.
    /// </summary>
    public class MessageQueueAddressProvider : IMessageQueueAddressProvider
    {
        private readonly IMessageQueueAddressCache _cache;
        private readonly IAmazonSimpleNotificationService _snsClient;
        private readonly IAmazonSQS _sqsClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueueAddressProvider"/> class.
        /// </summary>
        /// <param name="snsClient">An instance of <see cref="IAmazonSimpleNotificationService"/>.</param>
        /// <param name="sqsClient">An instance of <see cref="IAmazonSQS"/>.</param>
        /// <param name="cache">An instance of <see cref="IMessageQueueAddressCache"/>.</param>
        public MessageQueueAddressProvider(IAmazonSimpleNotificationService snsClient, IAmazonSQS sqsClient, IMessageQueueAddressCache cache)
        {
            // All three dependencies are required up front so the lookups below never need null
            // checks.
            _snsClient = snsClient ?? throw new ArgumentNullException(nameof(snsClient));
            _sqsClient = sqsClient ?? throw new ArgumentNullException(nameof(sqsClient));
            _cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        /// <summary>
        /// Asynchronously returns the ARN of the SNS topic with the specified name.
        /// </summary>
        /// <param name="topicName">The name of the SNS topic.</param>
        /// <returns>A task representing the ARN of the SNS topic with the specified name.</returns>
        /// <exception cref="ArgumentException"><paramref name="topicName"/> is <c>null</c> or only contains whitespace.</exception>
        public async Task<string> GetSnsTopicArnAsync(string topicName)
        {
            if (string.IsNullOrWhiteSpace(topicName))
            {
                throw new ArgumentException("A valid topic name must be specified.", nameof(topicName));
            }

            // The false flag keeps topic keys apart from queue keys, so a topic and a queue with
            // the same name never share a cache entry.
            var cacheKey = _cache.GetCacheKey(topicName, false);
            if (_cache.TryGetCachedValue(cacheKey, out var arn))
            {
                return arn;
            }

            // A missing topic yields null rather than an exception; the result passes straight
            // through to the caller.
            arn = (await _snsClient.FindTopicAsync(topicName).ConfigureAwait(false))?.TopicArn;
            // Only found values are cached, so a topic created later is seen on the next call
            // instead of waiting for a cached miss to expire.
            if (!string.IsNullOrEmpty(arn))
            {
                _cache.AddCacheValue(cacheKey, arn);
            }

            return arn;
        }

        /// <summary>
        /// Asynchronously returns the URL of the SQS queue with the specified name.
        /// </summary>
        /// <param name="queueName">The name of the SQS queue.</param>
        /// <returns>A task representing the URL of the SQS queue with the specified name.</returns>
        /// <exception cref="ArgumentException"><paramref name="queueName"/> is <c>null</c> or only contains whitespace.</exception>
        public async Task<string> GetSqsQueueUrlAsync(string queueName)
        {
            MessagingValidator.ValidateMessageQueueName(queueName, nameof(queueName));

            var cacheKey = _cache.GetCacheKey(queueName, true);
            if (_cache.TryGetCachedValue(cacheKey, out var queueUrl))
            {
                return queueUrl;
            }

            // ListQueuesAsync matches by name prefix, so the response can also hold queues whose
            // names merely start with queueName.
            var queueResponse = await _sqsClient.ListQueuesAsync(queueName).ConfigureAwait(false);

            var queueNameFifo = queueName + ".fifo";
            // Matching on the URL suffix picks the exact queue or its FIFO twin; "orders" matches
            // ".../orders" and ".../orders.fifo", but a prefix hit such as ".../orders-dlq" is
            // skipped.
            queueUrl = queueResponse.QueueUrls.FirstOrDefault(i => i.EndsWith(queueName) || i.EndsWith(queueNameFifo));
            // Empty or null results are not cached, so a missing queue is looked up again on every
            // call.
            if (!string.IsNullOrEmpty(queueUrl))
            {
                _cache.AddCacheValue(cacheKey, queueUrl);
            }

            return queueUrl;
        }
    }

    /// <summary>
    /// Extensions methods for <see cref="IMessageQueueAddressProvider"/>.
    /// </summary>
    public static class MessageQueueAddressProviderExtensions
    {
        /// <summary>
        /// Asynchronously returns the address of the SNS topic or SQS message queue with the specified name.
        /// </summary>
        /// <param name="addressProvider">The address provider.</param>
        /// <param name="name">The name of the SNS topic or SQS message queue.</param>
        /// <param name="type">The message queue transport type.</param>
        /// <returns>A task representing the address of the SNS topic or SQS message queue.</returns>
        public static async Task<string> GetAddressAsync(this IMessageQueueAddressProvider addressProvider, string name, MessageQueueTransportType type)
        {
            // Rejects whitespace-only names before dispatching, since the queue path would
            // otherwise pass them to a separate validator.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A valid name must be specified.", nameof(name));
            }

            switch (type)
            {
                case MessageQueueTransportType.MessageQueue:
                    return await addressProvider.GetSqsQueueUrlAsync(name).ConfigureAwait(false);

                case MessageQueueTransportType.EventTopic:
                    return await addressProvider.GetSnsTopicArnAsync(name).ConfigureAwait(false);
                default:
                    // Any transport type other than the two handled above is refused.
                    throw new NotSupportedException();
            }
        }
    }
}
