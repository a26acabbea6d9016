/*
 * Wraps one SQS queue or SNS topic. InitializeAsync must run before anything else, because it sets
 * Address, and IsTopic reads that address to decide whether a send is an SNS publish or an SQS
 * send. ReceiveAsync makes one long poll, deserializes each message, copies the SQS attributes
 * into its metadata and passes it to the callback. Listen repeats ReceiveAsync on a background
 * task until the token is cancelled. Reply and response queues come from the injected factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Amazon.SimpleNotificationService;
using Amazon.SQS;
using Amazon.SQS.Model;
using Microsoft.Extensions.Logging;
using Syrator.Messaging.Sqs.Serialization;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// One SQS queue or SNS topic. Initialized with a name or an address: a queue URL or a topic ARN is
    /// taken as it is, a name is looked up (a topic for outbound publish/subscribe, a queue otherwise).
    /// Sends go to the topic or the queue; receives read the queue, hand each message to the callback and
    /// delete it unless the callback's receipt says otherwise.
    /// </summary>
    public class MessageQueue : IMessageQueue, IMessageQueueInternal
    {
        /// <summary>
        /// These are the largest long-poll wait and batch size that SQS allows per receive, and
        /// ReceiveAsync clamps its arguments to both.
        /// </summary>
        private const int MaximumWaitSeconds = 20;
        private const int MaximumMessagesPerReceive = 10;

        private readonly IMessageQueueFactory _factory;
        private readonly IMessageQueueAddressProvider _addressProvider;
        private readonly IAmazonSimpleNotificationService _snsClient;
        private readonly IAmazonSQS _sqsClient;
        private readonly IMessageSerializer _messageSerializer;
        private readonly IRequestBuilder _requestBuilder;
        private readonly ILogger<MessageQueue> _logger;

        public MessageQueue(IMessageQueueFactory factory, IMessageQueueAddressProvider addressProvider,
            IAmazonSimpleNotificationService snsClient, IAmazonSQS sqsClient, IDictionary<string, object> properties,
            IMessageSerializer messageSerializer, IRequestBuilder requestBuilder, ILogger<MessageQueue> logger)
        {
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _addressProvider = addressProvider ?? throw new ArgumentNullException(nameof(addressProvider));
            _snsClient = snsClient ?? throw new ArgumentNullException(nameof(snsClient));
            _sqsClient = sqsClient ?? throw new ArgumentNullException(nameof(sqsClient));
            _messageSerializer = messageSerializer ?? throw new ArgumentNullException(nameof(messageSerializer));
            _requestBuilder = requestBuilder ?? throw new ArgumentNullException(nameof(requestBuilder));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // A null property set becomes an empty one. The read-only wrapper still reflects later
            // changes to a dictionary the caller passed in.
            Properties = new ReadOnlyDictionary<string, object>(properties ?? new Dictionary<string, object>());
        }

        public string Address { get; private set; }

        public MessageQueueDirection Direction { get; private set; }

        /// <summary>
        /// Starts at construction time and is refreshed after every receive call that returns,
        /// including an empty one.
        /// </summary>
        public DateTime LastPollDateTime { get; private set; } = DateTime.UtcNow;

        public MessagingMode Mode { get; private set; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        /// <summary>
        /// Only an ARN that starts with arn: and contains :sns: counts as a topic. Queue URLs, and
        /// ARNs whose service part is sqs, are sent through SQS.
        /// </summary>
        private bool IsTopic => Address.StartsWith("arn:", StringComparison.OrdinalIgnoreCase) && Address.IndexOf(":sns:", StringComparison.OrdinalIgnoreCase) > 0;

        public async Task InitializeAsync(string nameOrAddress, MessagingMode mode, MessageQueueDirection direction)
        {
            if (string.IsNullOrWhiteSpace(nameOrAddress))
            {
                throw new ArgumentException("A valid name or address must be specified.", nameof(nameOrAddress));
            }

            Mode = mode;
            Direction = direction;
            // An absolute URI or any string starting with arn: is taken as the address without
            // lookup, whatever the mode and direction.
            if (Uri.IsWellFormedUriString(nameOrAddress, UriKind.Absolute) || nameOrAddress.StartsWith("arn:", StringComparison.OrdinalIgnoreCase))
            {
                Address = nameOrAddress;
                return;
            }

            // Only outbound publish/subscribe resolves to a topic. Every other combination,
            // including inbound publish/subscribe, resolves to a queue URL.
            var address = mode == MessagingMode.PublishSubscribe && direction == MessageQueueDirection.Outbound
                ? await _addressProvider.GetSnsTopicArnAsync(nameOrAddress).ConfigureAwait(false)
                : await _addressProvider.GetSqsQueueUrlAsync(nameOrAddress).ConfigureAwait(false);
            // When the lookup finds nothing, Mode and Direction are already set but Address stays
            // unset.
            Address = address ?? throw new MessagingException($"Unable to determine the address of '{nameOrAddress}'.");
        }

        [Obsolete("Moving away from the use of temporary queues.")]
        public Task DeleteQueueAsync() => _sqsClient.DeleteQueueAsync(Address);

        public Task<IMessageQueue> GetReplyQueueAsync(Message message)
        {
            if (string.IsNullOrEmpty(message?.ReplyAddress))
            {
                throw new ArgumentException("The message has no reply address.", nameof(message));
            }
            // The reply queue is created outbound and fire-and-forget, whatever this queue's own
            // mode.
            return _factory.CreateAsync(message.ReplyAddress, MessagingMode.FireAndForget, MessageQueueDirection.Outbound);
        }

        [Obsolete("Moving away from the use of temporary queues.")]
        public async Task<IMessageQueue> GetResponseQueueAsync()
        {
            // Each call creates a new SQS queue whose name ends in a GUID written as 32 hex digits
            // without dashes. The queue stays until DeleteQueueAsync removes it.
            var response = await _sqsClient.CreateQueueAsync("response-" + Guid.NewGuid().ToString("N")).ConfigureAwait(false);
            return await _factory.CreateAsync(response.QueueUrl, MessagingMode.RequestReply, MessageQueueDirection.Inbound).ConfigureAwait(false);
        }

        /// <summary>
        /// Starts receiving in the background and returns at once; the loop ends when the token is
        /// cancelled. A failed receive is logged and tried again after a pause.
        /// </summary>
        public void Listen(Func<IMessageReceipt, Task> onMessageReceived, CancellationToken cancellationToken)
        {
            if (onMessageReceived == null)
            {
                throw new ArgumentNullException(nameof(onMessageReceived));
            }
            // A token that is already cancelled throws here, before any task starts.
            cancellationToken.ThrowIfCancellationRequested();

            // The task is neither returned nor awaited, so the caller cannot observe its end; only
            // the token stops it.
            Task.Run(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // Each round long-polls for up to 20 seconds and up to 10 messages, so an
                        // idle loop makes about three calls a minute.
                        await ReceiveAsync(onMessageReceived, TimeSpan.FromSeconds(MaximumWaitSeconds), MaximumMessagesPerReceive, cancellationToken).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation during a receive, whether raised by the SDK or by the
                        // callback, ends the loop quietly.
                        return;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error receiving from {Address}.", Address);
                        // The continuation swallows the exception a cancelled delay raises. The
                        // while check then ends the loop instead of an exception escaping the
                        // task.
                        await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ContinueWith(_ => { }).ConfigureAwait(false);
                    }
                }
            });
        }

        public async Task ReceiveAsync(Func<IMessageReceipt, Task> onMessageReceived, TimeSpan? maximumWait = null,
            int maxNumberOfMessages = 1, CancellationToken? cancellationToken = null)
        {
            if (onMessageReceived == null)
            {
                throw new ArgumentNullException(nameof(onMessageReceived));
            }

            // Without a token the SQS calls cannot be cancelled.
            var token = cancellationToken ?? CancellationToken.None;
            // Both limits are clamped. A count of 0 becomes 1 and 25 becomes 10. A null wait gives
            // 0 seconds, which is a short poll, 45.7 seconds gives 20, and 2.9 seconds truncates
            // to 2.
            var request = new ReceiveMessageRequest(Address)
            {
                MaxNumberOfMessages = Math.Max(1, Math.Min(maxNumberOfMessages, MaximumMessagesPerReceive)),
                WaitTimeSeconds = (int)Math.Max(0, Math.Min((maximumWait ?? TimeSpan.Zero).TotalSeconds, MaximumWaitSeconds)),
                MessageAttributeNames = new List<string> { "All" },
            };
            var response = await _sqsClient.ReceiveMessageAsync(request, token).ConfigureAwait(false);
            // Set only after the receive returns, so a failed or cancelled call leaves the
            // previous time in place.
            LastPollDateTime = DateTime.UtcNow;

            // A null message list is treated as empty.
            foreach (var sqsMessage in response.Messages ?? new List<Amazon.SQS.Model.Message>())
            {
                Message message;
                try
                {
                    message = _messageSerializer.FromString(sqsMessage.Body);
                }
                catch (Exception ex)
                {
                    // A body that is no message can never be handled: it is logged and removed.
                    _logger.LogError(ex, "Unable to read message {MessageId} from {Address}; it is deleted.", sqsMessage.MessageId, Address);
                    await _sqsClient.DeleteMessageAsync(Address, sqsMessage.ReceiptHandle, token).ConfigureAwait(false);
                    // The rest of the batch is still handled after a bad body.
                    continue;
                }

                // An id already in the body takes precedence; the SQS message id fills in only
                // when the body has none.
                message.MessageId = message.MessageId ?? sqsMessage.MessageId;
                foreach (var attribute in sqsMessage.MessageAttributes ?? new Dictionary<string, MessageAttributeValue>())
                {
                    // Only the string value of each attribute is copied, and it overwrites any
                    // entry with the same key from the body.
                    message.MessageMetadata.MessageAttributes[attribute.Key] = attribute.Value.StringValue;
                }

                var receipt = new MessageReceipt(message);
                // Messages reach the callback one at a time, in batch order. If the callback
                // throws, that message and the rest of the batch are left undeleted and the
                // exception reaches the caller, so SQS delivers them again after their visibility
                // timeout.
                await onMessageReceived(receipt).ConfigureAwait(false);
                // A message the receipt keeps stays in the queue and reappears once its visibility
                // timeout passes.
                if (receipt.DeleteMessageFromQueue)
                {
                    await _sqsClient.DeleteMessageAsync(Address, sqsMessage.ReceiptHandle, token).ConfigureAwait(false);
                }
            }
        }

        public Task SendAsync(Message message, SendOptions options = null)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            // options reach only SQS sends; a topic publish does not use them.
            return IsTopic
                ? _snsClient.PublishAsync(_requestBuilder.BuildPublishRequest(message, Address))
                : (Task)_sqsClient.SendMessageAsync(_requestBuilder.BuildSendMessageRequest(message, options, Address));
        }

        public Task SendAsync(MessageEnvelope messageEnvelope, SendOptions options = null)
        {
            if (messageEnvelope == null)
            {
                throw new ArgumentNullException(nameof(messageEnvelope));
            }
            // Same routing as the Message overload, applied to an envelope.
            return IsTopic
                ? _snsClient.PublishAsync(_requestBuilder.BuildPublishRequest(messageEnvelope, Address))
                : (Task)_sqsClient.SendMessageAsync(_requestBuilder.BuildSendMessageRequest(messageEnvelope, options, Address));
        }
    }
}
