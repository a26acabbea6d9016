/*
 * Defines the JSON record sent to Kinesis for each order: an envelope with type, ids and creation
 * time around a body that points at the order's S3 object and carries its events.
 */
using System;
using System.Collections.Generic;

namespace Par.Banzai.DalneTo.Publisher
{
    public class OrderDataFeedKinesisMessage
    {
        public string MessageType { get; set; }

        public OrderDataFeedKinesisMessageBody Message { get; set; }

        public Guid CorrelationId { get; set; }

        public Guid MessageId { get; set; }

        public DateTimeOffset CreatedTime { get; set; }
    }

    public class OrderDataFeedKinesisMessageBody
    {
        public string S3BucketName { get; set; }

        public string S3ObjectKey { get; set; }

        public Guid LocationId { get; set; }

        public Guid OrderId { get; set; }

        public List<object> OrderEvents { get; set; } = new List<object>();
    }
}
