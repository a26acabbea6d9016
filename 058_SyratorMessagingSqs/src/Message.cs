/*
 * Models one queued message: a body with its assembly-qualified type name, correlation and
 * causation IDs, timestamps, a string property bag and transport metadata. The static Create
 * overloads build a message with a fresh correlation ID. The fluent Set methods validate and
 * return the same instance, so calls can be chained. Assigning Body always recomputes BodyType,
 * which the serializer later uses to rebuild the body's type. MessageMetadata is excluded from
 * JSON, so group, deduplication and attribute values stay outside the serialized text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Syrator.Messaging.Sqs
{
    public sealed class Message
    {
        /// <summary>
        /// Key under which the payload repository address is kept in Properties.
        /// </summary>
        public const string PayloadRepositoryAddress = "PayloadRepositoryAddress";

        private object _body;

        private string _bodyType;

        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public Message()
        {
            // Uses local time with its offset; the Create overloads leave it as is.
            CreatedTime = DateTimeOffset.Now;
        }

        public object Body
        {
            get { return _body; }
            set
            {
                // Null bodies are rejected. Every assignment overwrites BodyType with the new
                // value's runtime type, so a different BodyType must be set after Body.
                _body = value ?? throw new ArgumentNullException();
                BodyType = GetBodyTypeForMessage(_body);
            }
        }

        public string BodyType
        {
            get { return _bodyType; }
            // Null is rejected here; SetBodyTypeToNull is the only way to clear it.
            set { _bodyType = value ?? throw new ArgumentNullException(); }
        }

        public string CausationId { get; set; }

        public string CorrelationId { get; set; }

        public DateTimeOffset CreatedTime { get; set; }

        public DateTimeOffset? ExpirationTime { get; set; }

        public string MessageId { get; set; }

        public string MessageType { get; set; }

        public decimal MessageVersion { get; set; }

        public Dictionary<string, string> Properties
        {
            get { return _properties; }
            // The whole dictionary may be replaced, but null is rejected, so Properties can be
            // read without a null check.
            set { _properties = value ?? throw new ArgumentNullException(); }
        }

        public string ReplyAddress { get; set; }

        public string ServiceName { get; set; }

        [JsonIgnore]
        public MessageMetadata MessageMetadata { get; set; } = new MessageMetadata();

        public static Message Create(object body)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            return new Message
                   {
                       Body = body,
                       CorrelationId = GenerateCorrelationId()
                   };
        }

        public static Message Create(object body, DateTimeOffset expirationTime)
        {
            return Create(body, null, expirationTime);
        }

        /// <summary>
        /// The repository address is added only when non-null, so an empty string is still stored,
        /// while SetPayloadRepositoryAddress rejects blanks.
        /// </summary>
        public static Message Create(object body, string payloadRepository, DateTimeOffset expirationTime)
        {
            Message message = Create(body);
            message.ExpirationTime = expirationTime;

            if (payloadRepository != null)
            {
                message.Properties.Add(PayloadRepositoryAddress, payloadRepository);
            }

            return message;
        }

        public static string GenerateCorrelationId()
        {
            // The "N" format gives 32 hex digits without hyphens.
            return Guid.NewGuid().ToString("N");
        }

        public T GetBody<T>()
        {
            // Direct cast of the stored body; a body of another type throws InvalidCastException.
            return (T)Body;
        }

        public string GetPayloadRepositoryAddress()
        {
            if (!Properties.TryGetValue(PayloadRepositoryAddress, out string result))
            {
                return null;
            }

            return result;
        }

        public Message SetCorrelationId(string correlationId)
        {
            if (string.IsNullOrWhiteSpace(correlationId))
            {
                throw new ArgumentException("A valid correlation ID must be specified.", nameof(correlationId));
            }

            CorrelationId = correlationId;
            return this;
        }

        public Message SetDeduplicationId(string deduplicationId)
        {
            if (string.IsNullOrWhiteSpace(deduplicationId))
            {
                throw new ArgumentException("A valid deduplication ID must be specified.", nameof(deduplicationId));
            }

            // MessageMetadata is settable, so it is recreated here if a caller has set it to null.
            if (MessageMetadata == null)
            {
                MessageMetadata = new MessageMetadata();
            }

            MessageMetadata.MessageDeduplicationId = deduplicationId;
            return this;
        }

        public Message SetExpirationTime(DateTimeOffset expirationTime)
        {
            ExpirationTime = expirationTime;
            return this;
        }

        public Message SetGroupId(string groupId)
        {
            if (string.IsNullOrWhiteSpace(groupId))
            {
                throw new ArgumentException("A valid group ID must be specified.", nameof(groupId));
            }

            if (MessageMetadata == null)
            {
                MessageMetadata = new MessageMetadata();
            }

            MessageMetadata.MessageGroupId = groupId;
            return this;
        }

        public Message SetMessageAttribute(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("A valid key must be specified.", nameof(key));
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("A valid value must be specified.", nameof(value));
            }

            if (MessageMetadata == null)
            {
                MessageMetadata = new MessageMetadata();
            }

            // Add throws if the key is already present, so each attribute key can be set only once
            // per message.
            MessageMetadata.MessageAttributes.Add(key, value);
            return this;
        }

        public Message SetPayloadRepositoryAddress(string payloadRepositoryAddress)
        {
            if (string.IsNullOrWhiteSpace(payloadRepositoryAddress))
            {
                throw new ArgumentException("A valid payload repository address must be specified.");
            }

            // Indexer assignment replaces any earlier address instead of throwing.
            Properties[PayloadRepositoryAddress] = payloadRepositoryAddress;
            return this;
        }

        public Message SetProperty(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("A valid key must be specified.");
            }

            // Add throws on a duplicate key; a null value is accepted.
            Properties.Add(key, value);
            return this;
        }

        public Message SetReplyAddress(string replyAddress)
        {
            if (string.IsNullOrWhiteSpace(replyAddress))
            {
                throw new ArgumentException("A valid reply address must be specified.", nameof(replyAddress));
            }

            ReplyAddress = replyAddress;
            return this;
        }

        /// <summary>
        /// Bypasses the non-null check of the BodyType setter; the serializer uses it when the body
        /// comes from an envelope and has no recorded type.
        /// </summary>
        internal void SetBodyTypeToNull()
        {
            _bodyType = null;
        }

        private static string GetBodyTypeForMessage(object @object)
        {
            return @object.GetType().AssemblyQualifiedName;
        }
    }
}
