using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Thread-safe store of addresses with a time to live; expired entries are never removed, only
    /// ignored on read.
    /// </summary>
    public class MessageQueueAddressCache : IMessageQueueAddressCache
    {
        /// <summary>
        /// An instance of <see cref="MessageQueueAddressCache"/>.
        /// </summary>
        internal static MessageQueueAddressCache Instance { get; } = new MessageQueueAddressCache();

        private readonly MessageQueueAddressCacheOptions _options;
        private readonly ConcurrentDictionary<string, AddressCacheEntry> _addressCache = new ConcurrentDictionary<string, AddressCacheEntry>();

        public MessageQueueAddressCache(IOptions<MessageQueueAddressCacheOptions> options)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
        }

        private MessageQueueAddressCache()
        {
            _options = new MessageQueueAddressCacheOptions() { CacheEntryTimeToLive = TimeSpan.FromMinutes(1) };
        }

        public void AddCacheValue(string key, string value)
        {
            // Overwrites any existing entry and restarts its time to live; a zero or negative time
            // to live gives an entry that is already expired.
            _addressCache[key] = new AddressCacheEntry(value, DateTimeOffset.Now.Add(_options.CacheEntryTimeToLive));
        }

        /// <summary>
        /// Caches the ARN of the specified SNS topic.
        /// </summary>
        /// <param name="topicName">The name of the SNS topic.</param>
        /// <param name="topicArn">The ARN of the SNS topic.</param>
        /// <exception cref="ArgumentNullException"><paramref name="topicName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="topicName"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="topicArn"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="topicArn"/> is empty.</exception>
        public void CacheSnsTopicArn(string topicName, string topicArn)
        {
            Guard.ArgumentNotNullOrEmpty(topicName, nameof(topicName));
            Guard.ArgumentNotNullOrEmpty(topicArn, nameof(topicArn));

            var key = GetCacheKey(topicName, false);
            AddCacheValue(key, topicArn);
        }

        /// <summary>
        /// Caches the URL of the specified SQS message queue.
        /// </summary>
        /// <param name="name">The name of the SQS message queue.</param>
        /// <param name="messageQueueUrl">The URL of the SQS message queue.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="messageQueueUrl"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="messageQueueUrl"/> is empty.</exception>
        public void CacheSqsMessageQueueUrl(string name, string messageQueueUrl)
        {
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));
            Guard.ArgumentNotNullOrEmpty(messageQueueUrl, nameof(messageQueueUrl));

            var key = GetCacheKey(name, true);
            AddCacheValue(key, messageQueueUrl);
        }

        private void ClearCachedValue(string key)
        {
            _addressCache.TryRemove(key, out var _);
        }

        /// <summary>
        /// Clears the cached ARN for the topic with the specified name.
        /// </summary>
        /// <param name="topicName">The name of the SNS topic.</param>
        public void ClearCachedSnsTopicArn(string topicName)
        {
            ClearCachedValue(GetCacheKey(topicName, false));
        }

        /// <summary>
        /// Clears the cached URL for the message queue with the specified name.
        /// </summary>
        /// <param name="name">The name of the SQS message queue.</param>
        public void ClearCachedSqsMessageQueueUrl(string name)
        {
            ClearCachedValue(GetCacheKey(name, true));
        }

        /// <summary>
        /// Gets the cache key for the specified name and type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="isSqs">A value indicating if the type is SQS.</param>
        /// <returns>The cache key.</returns>
        public string GetCacheKey(string name, bool isSqs)
        {
            //Note: Using a prefix to ensure we cannot collide with an actual SNS topic or SQS message queue
            //      as names have a maximum length of 80.
            var type = isSqs ? "sqs" : "sns";
            return $"{nameof(MessageQueueAddressProvider)}.{type}.address.{name}";
        }

        public bool TryGetCachedValue(string key, out string value)
        {
            value = null;

            //Check for a non-expired value
            if (_addressCache.TryGetValue(key, out var cachedAddress) && DateTimeOffset.Now < cachedAddress.ExpirationTime)
            {
                value = cachedAddress.Address;
                return true;
            }

            return false;
        }

        private class AddressCacheEntry
        {
            public string Address { get; }
            public DateTimeOffset ExpirationTime { get; }
            public AddressCacheEntry(string address, DateTimeOffset expirationTime) => (Address, ExpirationTime) = (address, expirationTime);
        }
    }
}
