/*
 * Sets how long a cached queue or topic address stays valid, one minute by default.
 */
using System;

namespace Syrator.Messaging.Sqs
{
    public class MessageQueueAddressCacheOptions
    {
        public TimeSpan CacheEntryTimeToLive { get; set; } = TimeSpan.FromMinutes(1);
    }
}
