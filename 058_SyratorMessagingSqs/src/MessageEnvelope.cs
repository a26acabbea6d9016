/*
 * Defines an envelope that wraps any message object with IDs, timestamps, type, version and
 * service name, plus fluent extension methods that fill it. Several setters also copy their value
 * into MessageMetadata.MessageAttributes, so type, version and service name are available both as
 * fields and as attributes. The metadata is JSON-ignored, so only the envelope fields and the
 * wrapped message are serialized. Every string setter rejects null, empty and whitespace values
 * through ValidateStringParameter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Syrator.Messaging.Sqs
{
    public class MessageEnvelope
    {
        public string CausationId { get; set; }

        public string CorrelationId { get; set; }

        /// <summary>
        /// CreatedTime defaults to the local time at construction, MessageId to a new 32-digit GUID
        /// string and MessageVersion to 1. A freshly created envelope therefore already has an ID.
        /// </summary>
        public DateTimeOffset CreatedTime { get; set; } = DateTimeOffset.Now;

        public DateTimeOffset? ExpirationTime { get; set; }

        public object Message { get; set; }

        public string MessageId { get; set; } = Guid.NewGuid().ToString("N");

        public string MessageType { get; set; }

        public decimal MessageVersion { get; set; } = 1;

        public string ServiceName { get; set; }

        [JsonIgnore]
        public MessageMetadata MessageMetadata { get; set; } = new MessageMetadata();

        /// <summary>
        /// Only the message is set and the other fields keep their defaults; a null message is
        /// rejected.
        /// </summary>
        public static MessageEnvelope Create(object message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            return new MessageEnvelope
                   {
                       Message = message
                   };
        }
    }

    public static class MessageEnvelopeExtensions
    {
        private const string GroupIdAttributeKey = "GroupId";

        private const string LocationIdIdAttributeKey = "LocationId";

        private const string StackNameAttributeKey = "StackName";

        /// <summary>
        /// Returns null both when the attribute is absent and when its text is not a valid GUID.
        /// </summary>
        public static Guid? GetGroupIdAttribute(this MessageEnvelope envelope)
        {
            if (Guid.TryParse(GetMessageAttribute(envelope, GroupIdAttributeKey), out Guid groupId))
            {
                return groupId;
            }

            return null;
        }

        public static Guid? GetLocationIdAttribute(this MessageEnvelope envelope)
        {
            if (Guid.TryParse(GetMessageAttribute(envelope, LocationIdIdAttributeKey), out Guid locationId))
            {
                return locationId;
            }

            return null;
        }

        public static string GetMessageAttribute(this MessageEnvelope envelope, string attributeName)
        {
            string result = null;
            // The null-conditional chain leaves result null when the metadata or its attribute
            // dictionary is missing, so lookups on such envelopes do not throw.
            envelope.MessageMetadata?.MessageAttributes?.TryGetValue(attributeName, out result);

            return result;
        }

        public static string GetStackNameAttribute(this MessageEnvelope envelope)
        {
            return GetMessageAttribute(envelope, StackNameAttributeKey);
        }

        public static MessageEnvelope SetCausationId(this MessageEnvelope envelope, string causationId)
        {
            ValidateStringParameter(causationId, nameof(causationId));
            envelope.CausationId = causationId;

            return envelope;
        }

        public static MessageEnvelope SetCorrelationId(this MessageEnvelope envelope, string correlationId)
        {
            ValidateStringParameter(correlationId, nameof(correlationId));
            envelope.CorrelationId = correlationId;

            return envelope;
        }

        public static MessageEnvelope SetCreatedTime(this MessageEnvelope envelope, DateTimeOffset createdTime)
        {
            envelope.CreatedTime = createdTime;

            return envelope;
        }

        public static MessageEnvelope SetExpirationTime(this MessageEnvelope envelope, DateTimeOffset expirationTime)
        {
            envelope.ExpirationTime = expirationTime;

            return envelope;
        }

        public static MessageEnvelope SetGroupIdAttribute(this MessageEnvelope envelope, Guid groupId)
        {
            // Stored as the GUID's default hyphenated text, which GetGroupIdAttribute parses back.
            return SetMessageAttribute(envelope, GroupIdAttributeKey, groupId.ToString());
        }

        public static MessageEnvelope SetLocationIdAttribute(this MessageEnvelope envelope, Guid locationId)
        {
            return SetMessageAttribute(envelope, LocationIdIdAttributeKey, locationId.ToString());
        }

        public static MessageEnvelope SetMessageAttribute(this MessageEnvelope envelope, string key, string value)
        {
            ValidateStringParameter(key, nameof(key));
            ValidateStringParameter(value, nameof(value));

            // Metadata and its dictionary are created on demand. A new MessageMetadata already
            // holds an empty dictionary, so the second check only matters when the dictionary was
            // set to null.
            if (envelope.MessageMetadata == null)
            {
                envelope.MessageMetadata = new MessageMetadata();
            }
            else if (envelope.MessageMetadata.MessageAttributes == null)
            {
                envelope.MessageMetadata.MessageAttributes = new Dictionary<string, string>();
            }

            // The indexer overwrites an existing value, whereas Message.SetMessageAttribute throws
            // on a repeated key.
            envelope.MessageMetadata.MessageAttributes[key] = value;

            return envelope;
        }

        public static MessageEnvelope SetMessageDeduplicationId(this MessageEnvelope envelope, string messageDeduplicationId)
        {
            ValidateStringParameter(messageDeduplicationId, nameof(messageDeduplicationId));

            if (envelope.MessageMetadata == null)
            {
                envelope.MessageMetadata = new MessageMetadata();
            }

            envelope.MessageMetadata.MessageDeduplicationId = messageDeduplicationId;

            return envelope;
        }

        public static MessageEnvelope SetMessageGroupId(this MessageEnvelope envelope, string messageGroupId)
        {
            ValidateStringParameter(messageGroupId, nameof(messageGroupId));

            if (envelope.MessageMetadata == null)
            {
                envelope.MessageMetadata = new MessageMetadata();
            }

            envelope.MessageMetadata.MessageGroupId = messageGroupId;

            return envelope;
        }

        public static MessageEnvelope SetMessageId(this MessageEnvelope envelope, string messageId)
        {
            ValidateStringParameter(messageId, nameof(messageId));
            envelope.MessageId = messageId;

            return envelope;
        }

        public static MessageEnvelope SetMessageType(this MessageEnvelope envelope, string messageType)
        {
            ValidateStringParameter(messageType, nameof(messageType));
            envelope.MessageType = messageType;

            // Runs after MessageType is assigned, so the attribute reflects the new type together
            // with the current version.
            TrySetMessageTypeAttribute(envelope);

            return envelope;
        }

        public static MessageEnvelope SetMessageVersion(this MessageEnvelope envelope, decimal messageVersion)
        {
            envelope.MessageVersion = messageVersion;

            // Keeps the attribute in step with a version change. If no type has been set yet, the
            // attribute is removed rather than written.
            TrySetMessageTypeAttribute(envelope);

            return envelope;
        }

        public static MessageEnvelope SetServiceName(this MessageEnvelope envelope, string serviceName)
        {
            ValidateStringParameter(serviceName, nameof(serviceName));

            envelope.ServiceName = serviceName;
            // The service name is stored both as a field and as a "ServiceName" attribute.
            SetMessageAttribute(envelope, "ServiceName", serviceName);

            return envelope;
        }

        public static MessageEnvelope SetStackNameAttribute(this MessageEnvelope envelope, string stackName)
        {
            // Checked here as well as inside SetMessageAttribute, so a blank stack name fails with
            // stackName as the parameter name.
            ValidateStringParameter(stackName, nameof(stackName));

            return SetMessageAttribute(envelope, StackNameAttributeKey, stackName);
        }

        /// <summary>
        /// Writes "MessageType" as type and version joined by a dot, for example type "OrderPlaced"
        /// with version 2 gives "OrderPlaced.2". A null type deletes the attribute instead.
        /// </summary>
        private static void TrySetMessageTypeAttribute(MessageEnvelope envelope)
        {
            const string MessageTypeAttributeName = "MessageType";

            if (envelope.MessageType == null)
            {
                envelope?.MessageMetadata?.MessageAttributes?.Remove(MessageTypeAttributeName);
            }
            else
            {
                SetMessageAttribute(envelope, MessageTypeAttributeName, $"{envelope.MessageType}.{envelope.MessageVersion}");
            }
        }

        /// <summary>
        /// Shared check behind every string setter; the thrown ArgumentException names the
        /// offending parameter.
        /// </summary>
        private static void ValidateStringParameter(string value, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("A nonempty string must be specified.", parameterName);
            }
        }
    }
}
