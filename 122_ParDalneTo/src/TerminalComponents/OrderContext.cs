/*
 * Carries one order through publishing: the envelope built for it, the compressed buffer to send,
 * an optional full-order buffer for oversized records, and the flag that result building reads to
 * decide whether the order counts as delivered.
 */
using Par.DalneTo.Models.Version1;
using Par.DalneTo.TerminalComponents.Models;

namespace Par.DalneTo.TerminalComponents
{
    internal class OrderContext
    {
        public byte[]? KinesisRecordBuffer { get; set; }
        public OrderUpdatedEventEnvelope KinesisRecord { get; }
        public Order Order { get; }
        public bool PutToKinesis { get; set; }
        public byte[]? S3ObjectBuffer { get; set; }

        public OrderContext(Order order, OrderUpdatedEventEnvelope kinesisRecord)
        {
            Order = order;
            KinesisRecord = kinesisRecord;
        }
    }
}
