/*
 * Holds transport metadata for a message: string attributes plus deduplication and group IDs, with
 * the attribute dictionary starting empty.
 */
using System.Collections.Generic;

namespace Syrator.Messaging.Sqs
{
    public class MessageMetadata
    {
        public Dictionary<string, string> MessageAttributes { get; set; } = new Dictionary<string, string>();

        public string MessageDeduplicationId { get; set; }

        public string MessageGroupId { get; set; }
    }
}
