/*
 * Creates and deletes SNS topics, SQS queues and topic-to-queue subscriptions, checking for
 * existing ones first so repeated calls do not duplicate them. Existing names are resolved through
 * the address provider. New topic ARNs and queue URLs are written into the address cache and
 * cleared from it on deletion. Queue creation validates optional additional parameters and turns
 * them into SQS attributes; when a redrive policy is present, it first creates the dead-letter
 * queue and looks up its ARN. Subscription creation subscribes the queue to the topic, applies an
 * optional filter policy and switches on raw delivery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amazon.SimpleNotificationService;
using Amazon.SimpleNotificationService.Model;
using Amazon.SQS;
using Amazon.SQS.Model;
using Newtonsoft.Json;
using UnsubscribeRequest = Amazon.SimpleNotificationService.Model.UnsubscribeRequest;

namespace Syrator.Messaging.Sqs
{
    public class MessageQueueTransportFactory : IMessageQueueTransportFactory
    {
        /// <summary>
        /// Answers lookups of existing topic ARNs and queue URLs. The TryGet helpers treat a null
        /// or empty answer as "does not exist".
        /// </summary>
        private readonly IMessageQueueAddressProvider _addressProvider;
        /// <summary>
        /// Written after a create or a prefix listing and cleared after a delete. This class never
        /// reads from it.
        /// </summary>
        private readonly IMessageQueueAddressCache _cache;
        private readonly IAmazonSimpleNotificationService _snsClient;
        private readonly IAmazonSQS _sqsClient;

        public MessageQueueTransportFactory(
            IAmazonSimpleNotificationService snsClient,
            IAmazonSQS sqsClient,
            IMessageQueueAddressProvider addressProvider,
            IMessageQueueAddressCache cache)
        {
            _snsClient = snsClient ?? throw new ArgumentNullException(nameof(snsClient));
            _sqsClient = sqsClient ?? throw new ArgumentNullException(nameof(sqsClient));
            _addressProvider = addressProvider ?? throw new ArgumentNullException(nameof(addressProvider));
            _cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        /// <summary>
        /// Finds or creates the topic, then the subscriber queue, then the subscription, in that
        /// order because each step needs the previous ARN or URL. additionalParameters reach only
        /// the subscription (its filter policy); the queue itself is created with no extra
        /// attributes.
        /// </summary>
        public async Task CreateEventSubscriptionAsync(string topicName, string subscriberName,
            IDictionary<string, object> additionalParameters = null)
        {
            if (string.IsNullOrWhiteSpace(topicName))
                throw new ArgumentException("A valid topic name must be specified.", nameof(topicName));

            MessagingValidator.ValidateMessageQueueName(subscriberName, nameof(subscriberName));

            // Records whether this call made the queue, so the rollback below never deletes a
            // queue that already existed.
            var queueCreated = false;
            string queueUrl = null;
            string topicArn = null;
            string subscriptionEndpointArn = null;

            try
            {
                // The callback captures whatever ARN the provider returned. When that is null or
                // empty, the topic is created and the ARN replaced.
                if (!await TryGetTopicArnAsync(topicName, i => topicArn = i).ConfigureAwait(false))
                    topicArn = await CreateEventTopicInternalAsync(topicName).ConfigureAwait(false);

                if (!await TryGetMessageQueueUrlAsync(subscriberName, i => queueUrl = i).ConfigureAwait(false))
                {
                    queueUrl = await CreateMessageQueueInternalAsync(subscriberName).ConfigureAwait(false);
                    queueCreated = true;
                }

                // The subscription is created only when no sqs subscription on the topic ends with
                // the subscriber name. The found ARN is captured but not otherwise used.
                if (!await TryGetSubscriptionArnAsync(topicArn, subscriberName, i => subscriptionEndpointArn = i).ConfigureAwait(false))
                {
                    await CreateTopicSubscriptionAsync(topicArn, queueUrl, additionalParameters).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Only the queue is rolled back; a topic created by this call stays. Errors from
                // the delete are swallowed so that the original failure is the one reported.
                if (queueCreated)
                {
                    try
                    {
                        await _sqsClient.DeleteQueueAsync(queueUrl).ConfigureAwait(false);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Context is attached to the caught exception itself before it is rethrown. Any of
                // these values can still be null if the failure happened early, for example
                // topicArn when topic creation failed.
                e.Data["topicName"] = topicName;
                e.Data["topicArn"] = topicArn;
                e.Data["subscriberName"] = subscriberName;
                e.Data["queueUrl"] = queueUrl;
                throw e;
            }
        }

        /// <summary>
        /// Nothing happens when the provider already knows an ARN for the name, so repeated calls
        /// are harmless.
        /// </summary>
        public async Task CreateEventTopicAsync(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("A valid name must be specified.", nameof(name));

            if (!await TryGetTopicArnAsync(name, i => { }).ConfigureAwait(false))
                await CreateEventTopicInternalAsync(name).ConfigureAwait(false);
        }

        /// <summary>
        /// additionalParameters are applied only when the queue does not exist yet. An existing
        /// queue keeps its attributes as they are.
        /// </summary>
        public async Task CreateMessageQueueAsync(string name, IDictionary<string, object> additionalParameters = null)
        {
            MessagingValidator.ValidateMessageQueueName(name, nameof(name));

            if (!await TryGetMessageQueueUrlAsync(name, i => { }).ConfigureAwait(false))
                await CreateMessageQueueInternalAsync(name, additionalParameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Existence is checked with a single listing by prefix rather than per-name lookups. With
        /// a null prefix no listing is made, so every name is created.
        /// </summary>
        public async Task CreateMessageQueuesAsync(IEnumerable<string> names, string prefix)
        {
            var nameHash = MessagingValidator.GetValidQueueNames(names, prefix);
            var preexistingQueues = new HashSet<string>();

            if (prefix != null)
            {
                var request = new ListQueuesRequest { QueueNamePrefix = prefix };
                var response = await _sqsClient.ListQueuesAsync(request).ConfigureAwait(false);
                GetPreexistingQueues(response, nameHash, preexistingQueues);
            }

            // Equal counts mean every requested name was found, because preexistingQueues only
            // ever receives names taken from nameHash. An empty nameHash also returns here.
            if (preexistingQueues.Count == nameHash.Count)
                return;

            // Missing queues are created concurrently and without additional parameters. For
            // example, if nameHash holds a, b and c and the listing contains only b, two creates
            // run in parallel, one for a and one for c.
            var tasks = nameHash.Where(i => !preexistingQueues.Contains(i)).ToArray().Select(i => CreateMessageQueueInternalAsync(i)).ToArray();
            try
            {
                // WhenAll waits for every create before the first failure surfaces. Queues that
                // were created successfully remain, and their URLs stay cached.
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new MessagingException("Error creating one or more message queues.", e);
            }
        }

        /// <summary>
        /// The topic ARN and queue URL must already exist. The SDK helper SubscribeQueueAsync
        /// returns the new subscription ARN, and that ARN is used for both attribute calls below.
        /// </summary>
        public async Task CreateTopicSubscriptionAsync(string topicArn, string queueUrl, IDictionary<string, object> additionalParameters = null)
        {
            var subscriptionArn = await _snsClient.SubscribeQueueAsync(topicArn, _sqsClient, queueUrl).ConfigureAwait(false);
            // An empty ARN is treated as failure, with the inputs attached for diagnosis.
            if (string.IsNullOrEmpty(subscriptionArn))
                throw new MessagingException("Unable to create event subscription.")
                {
                    Data = { ["topicArn"] = topicArn, ["queueUrl"] = queueUrl }
                };

            // Only the SnsFilterPolicy key is read here. Its value is sent through ToString, so a
            // string holding the JSON policy text passes through unchanged, while other types send
            // their ToString form.
            if (additionalParameters?.Count > 0 && additionalParameters.TryGetValue("SnsFilterPolicy", out object snsFilterPolicy))
            {
                await _snsClient.SetSubscriptionAttributesAsync(subscriptionArn, "FilterPolicy", snsFilterPolicy.ToString()).ConfigureAwait(false);
            }

            // SNS wraps the published messages in JSON by default, this sets raw mode so that we can deserialize the message without SNS involvement.
            // Details: https://docs.aws.amazon.com/sns/latest/dg/SendMessageToSQS.html
            await _snsClient.SetSubscriptionAttributesAsync(subscriptionArn, "RawMessageDelivery", "true").ConfigureAwait(false);
        }

        /// <summary>
        /// Removes only the subscription; the topic and the queue remain. Each lookup that finds
        /// nothing ends the method quietly, so deleting something that is missing does nothing.
        /// </summary>
        public async Task DeleteEventSubscriptionAsync(
            string topicName, string subscriberName)
        {
            if (string.IsNullOrWhiteSpace(topicName))
            {
                throw new ArgumentException("A valid topic name must be specified.", nameof(topicName));
            }

            if (string.IsNullOrWhiteSpace(subscriberName))
            {
                throw new ArgumentException("A valid subscriber name must be specified.", nameof(subscriberName));
            }

            var topicArn = string.Empty;
            if (!await TryGetTopicArnAsync(topicName, i => topicArn = i).ConfigureAwait(false))
                return;

            string messageQueueUrl;
            // If the subscriber's queue no longer resolves, no unsubscribe is attempted, even when
            // an SNS subscription for it still exists.
            if (!await TryGetMessageQueueUrlAsync(subscriberName, i => messageQueueUrl = i).ConfigureAwait(false))
                return;

            var subscriptionArn = string.Empty;
            if (!await TryGetSubscriptionArnAsync(topicArn, subscriberName, i => subscriptionArn = i).ConfigureAwait(false))
                return;

            var request = new UnsubscribeRequest { SubscriptionArn = subscriptionArn };
            await _snsClient.UnsubscribeAsync(request).ConfigureAwait(false);
        }

        /// <summary>
        /// SNS is called before the cache is cleared, so a failed delete leaves the cached ARN in
        /// place.
        /// </summary>
        public async Task DeleteEventTopicAsync(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A valid name must be specified.", nameof(name));
            }

            var topicArn = string.Empty;
            if (!await TryGetTopicArnAsync(name, i => topicArn = i).ConfigureAwait(false))
                return;

            await _snsClient.DeleteTopicAsync(topicArn).ConfigureAwait(false);
            _cache.ClearCachedSnsTopicArn(name);
        }

        /// <summary>
        /// Same order as topic deletion: SQS delete first, then clear the cached URL.
        /// </summary>
        public async Task DeleteMessageQueueAsync(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A valid name must be specified.", nameof(name));
            }

            var queueUrl = string.Empty;
            if (!await TryGetMessageQueueUrlAsync(name, i => queueUrl = i).ConfigureAwait(false))
                return;

            await _sqsClient.DeleteQueueAsync(queueUrl).ConfigureAwait(false);
            _cache.ClearCachedSqsMessageQueueUrl(name);
        }

        /// <summary>
        /// Only four known keys are checked; any other key, including SqsIsFifoQueue and
        /// SnsFilterPolicy, passes unchecked. Numeric values must be a boxed int exactly, so values
        /// such as 30L or "30" are rejected.
        /// </summary>
        internal void ValidateAdditionalParameters(IDictionary<string, object> additionalParameters)
        {
            if (additionalParameters == null || additionalParameters.Count == 0)
            {
                return;
            }

            foreach (var item in additionalParameters)
            {
                switch (item.Key)
                {
                    case "SqsDefaultVisibilityTimeoutSeconds":
                        if (!(item.Value is int))
                        {
                            throw new ArgumentException("SqsDefaultVisibilityTimeoutSeconds parameter is not of type int.");
                        }

                        var visibilityTimeout = (int)item.Value;
                        // 12 * 60 * 60 = 43200 seconds, with both ends inclusive: 0 and 43200
                        // pass, 43201 fails.
                        if (!(visibilityTimeout >= 0 && visibilityTimeout <= 12 * 60 * 60))
                        {
                            throw new ArgumentException("SqsDefaultVisibilityTimeoutSeconds parameter must be between 0 and 43200.");
                        }

                        break;

                    case "SqsDeliveryDelaySeconds":
                        if (!(item.Value is int))
                        {
                            throw new ArgumentException($"SqsDeliveryDelaySeconds parameter is not of type int.");
                        }

                        var deliveryDelay = (int)item.Value;
                        // 15 * 60 = 900 seconds, inclusive at both ends.
                        if (!(deliveryDelay >= 0 && deliveryDelay <= 15 * 60))
                        {
                            throw new ArgumentException($"SqsDeliveryDelaySeconds parameter must be between 0 and 900.");
                        }

                        break;

                    case "SqsMessageRetentionPeriodSeconds":
                        if (!(item.Value is int))
                        {
                            throw new ArgumentException($"SqsMessageRetentionPeriodSeconds parameter is not of type int.");
                        }

                        var retentionPeriod = (int)item.Value;
                        // Both bounds come from AdditionalParameterValue and are inclusive.
                        if (!(retentionPeriod >= AdditionalParameterValue.SqsMessageRetentionPeriodSecondsMin &&
                            retentionPeriod <= AdditionalParameterValue.SqsMessageRetentionPeriodSecondsMax))
                        {
                            throw new ArgumentException($"SqsMessageRetentionPeriodSeconds parameter must " +
                                                        $"be between {AdditionalParameterValue.SqsMessageRetentionPeriodSecondsMin} " +
                                                        $"and {AdditionalParameterValue.SqsMessageRetentionPeriodSecondsMax}.");
                        }

                        break;

                    case "SqsRedrivePolicy":
                        if (!(item.Value is SqsRedrivePolicy redrivePolicy))
                        {
                            throw new ArgumentException($"SqsRedrivePolicy parameter is not of type {nameof(SqsRedrivePolicy)}");
                        }

                        // The dead-letter queue name must be non-empty and MaxReceiveCount must be
                        // at least 1. The dead-letter queue's own parameters are validated later,
                        // when that queue is created.
                        if (string.IsNullOrEmpty(redrivePolicy.DeadLetterQueueName) || redrivePolicy.MaxReceiveCount <= 0)
                        {
                            throw new ArgumentException($"Invalid {nameof(SqsRedrivePolicy)} parameter.");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Runs before CreateQueueAsync so the attributes are on the request when it is sent. With
        /// a redrive policy, the dead-letter queue is found or created first, because the
        /// RedrivePolicy attribute needs that queue's ARN.
        /// </summary>
        private async Task AddQueueAttributesToCreateQueueRequestAsync(CreateQueueRequest request,
            IDictionary<string, object> additionalParameters)
        {
            AddQueueAttributesToCreateQueueRequestInternal(request, additionalParameters);

            if (additionalParameters.TryGetValue("SqsRedrivePolicy", out object redrivePolicyObj))
            {
                // The cast depends on ValidateAdditionalParameters having already confirmed the
                // type.
                var redrivePolicy = (SqsRedrivePolicy)redrivePolicyObj;
                await CreateMessageQueueAsync(
                    redrivePolicy.DeadLetterQueueName,
                    redrivePolicy.DeadLetterQueueAdditionalParameters).ConfigureAwait(false);

                var maxReceiveCount = redrivePolicy.MaxReceiveCount;
                var deadLetterTargetArn = await GetMessageQueueArnAsync(redrivePolicy.DeadLetterQueueName).ConfigureAwait(false);

                // Produces JSON such as {"maxReceiveCount":20,"deadLetterTargetArn":<queue ARN>}.
                // The property names come from the anonymous type's member names.
                string policy = JsonConvert.SerializeObject(new
                    { maxReceiveCount, deadLetterTargetArn });
                request.Attributes.Add(QueueAttributeName.RedrivePolicy, policy);
            }
        }

        /// <summary>
        /// Each value is unboxed with a cast before ToString. SqsIsFifoQueue must therefore be a
        /// bool, since validation does not cover it.
        /// </summary>
        private static void AddQueueAttributesToCreateQueueRequestInternal(
            CreateQueueRequest request, IDictionary<string, object> additionalParameters)
        {
            if (additionalParameters.TryGetValue("SqsDefaultVisibilityTimeoutSeconds", out object visibilityTimeoutObj))
            {
                var visibilityTimeout = ((int)visibilityTimeoutObj).ToString();
                request.Attributes.Add(QueueAttributeName.VisibilityTimeout, visibilityTimeout);
            }

            if (additionalParameters.TryGetValue("SqsDeliveryDelaySeconds", out object deliveryDelaySecondsObj))
            {
                var deliveryDelaySeconds = ((int)deliveryDelaySecondsObj).ToString();
                request.Attributes.Add(QueueAttributeName.DelaySeconds, deliveryDelaySeconds);
            }

            // A true SqsIsFifoQueue adds the .fifo suffix, so orders becomes orders.fifo. The URL
            // is still cached under the name without the suffix.
            if (additionalParameters.TryGetValue("SqsIsFifoQueue", out object isFifoQueueObj) && ((bool)isFifoQueueObj))
            {
                request.Attributes.Add(QueueAttributeName.FifoQueue, "true");
                request.QueueName += ".fifo";
            }

            if (additionalParameters.TryGetValue("SqsMessageRetentionPeriodSeconds", out object retentionPeriodObj))
            {
                var retentionPeriod = ((int)retentionPeriodObj).ToString();
                request.Attributes.Add(QueueAttributeName.MessageRetentionPeriod, retentionPeriod);
            }
        }

        /// <summary>
        /// The new ARN is cached under the given name. An empty ARN in the response raises
        /// MessagingException, and nothing is cached.
        /// </summary>
        private async Task<string> CreateEventTopicInternalAsync(string name)
        {
            var request = new CreateTopicRequest(name);
            var response = await _snsClient.CreateTopicAsync(request).ConfigureAwait(false);

            if (string.IsNullOrEmpty(response.TopicArn))
                throw new MessagingException("Unable to create event topic.")
                { Data = { ["name"] = name } };

            _cache.CacheSnsTopicArn(name, response.TopicArn);
            return response.TopicArn;
        }

        /// <summary>
        /// Validation runs first, and is a no-op for null, so invalid parameters fail before any
        /// AWS call, including dead-letter queue creation.
        /// </summary>
        private async Task<string> CreateMessageQueueInternalAsync(string name, IDictionary<string, object> additionalParameters = null)
        {
            ValidateAdditionalParameters(additionalParameters);

            var request = new CreateQueueRequest(name);
            if (additionalParameters != null)
            {
                await AddQueueAttributesToCreateQueueRequestAsync(request, additionalParameters).ConfigureAwait(false);
            }

            var response = await _sqsClient.CreateQueueAsync(request).ConfigureAwait(false);
            if (string.IsNullOrEmpty(response.QueueUrl))
                throw new MessagingException("Unable to create message queue.")
                { Data = { ["name"] = name } };

            _cache.CacheSqsMessageQueueUrl(name, response.QueueUrl);
            return response.QueueUrl;
        }

        /// <summary>
        /// Resolves the queue URL, then asks SQS for only the QueueArn attribute. Throws
        /// InvalidOperationException when the provider returns no URL.
        /// </summary>
        private async Task<string> GetMessageQueueArnAsync(string name)
        {
            var queueUrl = string.Empty;
            if (!await TryGetMessageQueueUrlAsync(name, i => queueUrl = i).ConfigureAwait(false))
                throw new InvalidOperationException($"Unable to get URL for queue '{name}'.");

            var attributesRequest = new GetQueueAttributesRequest
            {
                AttributeNames = new List<string> { QueueAttributeName.QueueArn },
                QueueUrl = queueUrl
            };

            var queueArn = (await _sqsClient.GetQueueAttributesAsync(attributesRequest)
                .ConfigureAwait(false)).QueueARN;
            return queueArn;
        }

        /// <summary>
        /// Collects listed queues whose names were requested and caches their URLs. Listed queues
        /// with other names are ignored.
        /// </summary>
        private void GetPreexistingQueues(ListQueuesResponse response, HashSet<string> nameHash, HashSet<string> preexistingQueues)
        {
            foreach (var address in response.QueueUrls)
            {
                var queueName = GetQueueNameFromAddress(address);

                if (nameHash.Contains(queueName))
                {
                    preexistingQueues.Add(queueName);
                    _cache.CacheSqsMessageQueueUrl(queueName, address);
                }
            }
        }

        /// <summary>
        /// Returns the text after the last '/', so a URL ending in /123/orders gives orders. An
        /// address with no '/' throws.
        /// </summary>
        private string GetQueueNameFromAddress(string queueAddress)
        {
            var lastIndex = queueAddress.LastIndexOf('/');
            if (lastIndex == -1)
                throw new ArgumentException($"'{queueAddress}' is not a valid queue address.");

            return queueAddress.Substring(lastIndex + 1);
        }

        /// <summary>
        /// The callback always receives the looked-up value, even null, before the result is
        /// returned. Callers use it to capture the URL because async methods cannot have out
        /// parameters.
        /// </summary>
        private async Task<bool> TryGetMessageQueueUrlAsync(string name, Action<string> queueUrlCallback)
        {
            var queueUrl = await _addressProvider.GetSqsQueueUrlAsync(name).ConfigureAwait(false);
            queueUrlCallback.Invoke(queueUrl);
            return !string.IsNullOrEmpty(queueUrl);
        }

        /// <summary>
        /// Only "sqs" subscriptions are checked. Matching ignores case and compares the queue name
        /// after the last ':' of the endpoint ARN with the subscriber name.
        /// </summary>
        private async Task<bool> TryGetSubscriptionArnAsync(string topicArn, string subscriberName, Action<string> subscriptionEndpointArnCallback)
        {
            // Stays null unless a match is found. The finally block passes it to the callback on
            // every exit from the loop, whether a match was found, none was found, or an exception
            // was thrown inside it.
            string subscriptionEndpointArn = null;

            var response = await _snsClient.ListSubscriptionsByTopicAsync(topicArn).ConfigureAwait(false);
            try
            {
                foreach (var subscription in response.Subscriptions.Where(i => i.Protocol == "sqs"))
                {
                    // Only the suffix is compared, so a same-named queue in another account or
                    // region also counts as a match.
                    if (subscription.Endpoint.ToLower().EndsWith(":" + subscriberName.ToLower()))
                    {
                        subscriptionEndpointArn = subscription.SubscriptionArn;
                        return true;
                    }
                }

                return false;
            }
            finally
            {
                subscriptionEndpointArnCallback.Invoke(subscriptionEndpointArn);
            }
        }

        /// <summary>
        /// Same callback pattern as TryGetMessageQueueUrlAsync: a null or empty ARN means the topic
        /// is unknown.
        /// </summary>
        private async Task<bool> TryGetTopicArnAsync(string topicName, Action<string> topicArnCallback)
        {
            var topicArn = await _addressProvider.GetSnsTopicArnAsync(topicName).ConfigureAwait(false);
            topicArnCallback.Invoke(topicArn);
            return !string.IsNullOrEmpty(topicArn);
        }
    }
}
