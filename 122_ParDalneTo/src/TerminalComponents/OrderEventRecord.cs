using System;

namespace Par.DalneTo.TerminalComponents;

/// <summary>
/// Links to its order through OrderId, the long order number, not through a record Guid.
/// </summary>
internal class OrderEventRecord
{
    public DateTimeOffset EventTime { get; set; }

    public string EventType { get; set; }

    public Guid Id { get; set; }

    public long OrderId { get; set; }
}
