/*
 * Builds SNS publish and SQS send requests from a message or an envelope. Each public overload
 * serializes its input with the injected serializer. It then passes the text, the input's metadata
 * and the target address to one of two private builders, which follow the same rules. The body is
 * the serialized text, every metadata attribute is copied as a String attribute, and the FIFO
 * group and deduplication ids are copied only when present.
 */
using System;
using System.Collections.Generic;
using Amazon.SimpleNotificationService.Model;
using Amazon.SQS.Model;
using Syrator.Messaging.Sqs.Serialization;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Turns messages and envelopes into SNS publish and SQS send requests: the serialized message is the
    /// body, the metadata's attributes become string message attributes, and the FIFO group and
    /// deduplication ids are passed on.
    /// </summary>
    public class RequestBuilder : IRequestBuilder
    {
        private readonly IMessageSerializer _messageSerializer;

        public RequestBuilder(IMessageSerializer messageSerializer)
        {
            // The serializer is required at construction because every public overload calls it.
            _messageSerializer = messageSerializer ?? throw new ArgumentNullException(nameof(messageSerializer));
        }

        public PublishRequest BuildPublishRequest(Message message, string topicArn)
            => BuildPublishRequest(_messageSerializer.ToString(message), message.MessageMetadata, topicArn);

        public PublishRequest BuildPublishRequest(MessageEnvelope envelope, string topicArn)
            => BuildPublishRequest(_messageSerializer.ToString(envelope), envelope.MessageMetadata, topicArn);

        public SendMessageRequest BuildSendMessageRequest(Message message, SendOptions options, string queueUrl)
            => BuildSendMessageRequest(_messageSerializer.ToString(message), message.MessageMetadata, queueUrl);

        public SendMessageRequest BuildSendMessageRequest(MessageEnvelope envelope, SendOptions options, string queueUrl)
            => BuildSendMessageRequest(_messageSerializer.ToString(envelope), envelope.MessageMetadata, queueUrl);

        private static PublishRequest BuildPublishRequest(string body, MessageMetadata metadata, string topicArn)
        {
            var request = new PublishRequest(topicArn, body);
            foreach (var attribute in Attributes(metadata))
            {
                // The SNS attribute class is named in full because the SQS model has a class of
                // the same name; a repeated key overwrites the earlier value.
                request.MessageAttributes[attribute.Key] = new Amazon.SimpleNotificationService.Model.MessageAttributeValue { DataType = "String", StringValue = attribute.Value };
            }
            // A null or empty id leaves the request property unset, so a group id of "" adds no
            // FIFO field to the request.
            if (!string.IsNullOrEmpty(metadata?.MessageGroupId))
            {
                request.MessageGroupId = metadata.MessageGroupId;
            }
            if (!string.IsNullOrEmpty(metadata?.MessageDeduplicationId))
            {
                request.MessageDeduplicationId = metadata.MessageDeduplicationId;
            }
            return request;
        }

        private static SendMessageRequest BuildSendMessageRequest(string body, MessageMetadata metadata, string queueUrl)
        {
            // Same steps as the publish builder, using the SQS attribute class and a queue URL
            // instead of a topic ARN.
            var request = new SendMessageRequest(queueUrl, body);
            foreach (var attribute in Attributes(metadata))
            {
                request.MessageAttributes[attribute.Key] = new Amazon.SQS.Model.MessageAttributeValue { DataType = "String", StringValue = attribute.Value };
            }
            if (!string.IsNullOrEmpty(metadata?.MessageGroupId))
            {
                request.MessageGroupId = metadata.MessageGroupId;
            }
            if (!string.IsNullOrEmpty(metadata?.MessageDeduplicationId))
            {
                request.MessageDeduplicationId = metadata.MessageDeduplicationId;
            }
            return request;
        }

        /// <summary>
        /// Null metadata, or metadata whose attribute collection is null, yields an empty sequence,
        /// so both builders loop zero times instead of failing.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Attributes(MessageMetadata metadata)
            => (IEnumerable<KeyValuePair<string, string>>)metadata?.MessageAttributes ?? Array.Empty<KeyValuePair<string, string>>();
    }
}
