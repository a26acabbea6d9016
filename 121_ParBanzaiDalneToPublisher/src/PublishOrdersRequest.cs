/*
 * Describes a batch of orders to publish, each with the event objects carried in its Kinesis
 * message. The publisher accepts up to 100 entries.
 */
using System.Collections.Generic;
using Par.Banzai.DalneTo.Contracts;

namespace Par.Banzai.DalneTo.Publisher
{
    public class PublishOrderEntry
    {
        public Order Order { get; set; }

        public List<object> OrderEvents { get; set; } = new List<object>();
    }

    public class PublishOrdersRequest
    {
        public List<PublishOrderEntry> Entries { get; set; } = new List<PublishOrderEntry>();
    }
}
