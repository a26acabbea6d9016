using System;

namespace Par.DalneTo.TerminalComponents.Models
{
    /// <summary>
    /// One Kinesis record of the feed: the message and who sent it when.
    /// </summary>
    public class OrderUpdatedEventEnvelope
    {
        public Guid CorrelationId { get; set; }
        public DateTimeOffset CreatedTime { get; set; }
        public Guid LocationId { get; set; }
        public OrderUpdatedEvent Message { get; set; } = new OrderUpdatedEvent();
        public Guid MessageId { get; set; }
        public string? MessageType { get; set; }
        public bool SentFromPrimaryTerminal { get; set; }
        public int TerminalId { get; set; }
        public string? TerminalVersion { get; set; }
    }
}
