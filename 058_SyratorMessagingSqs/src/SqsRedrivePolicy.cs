/*
 * Dead-letter settings carried in the SqsRedrivePolicy parameter during queue creation.
 */
using System.Collections.Generic;

namespace Syrator.Messaging.Sqs
{
    public class SqsRedrivePolicy
    {
        public string DeadLetterQueueName { get; set; }
        /// <summary>
        /// Defaults to an empty dictionary, so the dead-letter queue gets no extra attributes.
        /// </summary>
        public IDictionary<string, object> DeadLetterQueueAdditionalParameters { get; set; } = new Dictionary<string, object>();
        public int MaxReceiveCount { get; set; }
    }
}
