using System;

namespace Par.DalneTo.TerminalComponents;

/// <summary>
/// Id is this record's own Guid, and OrderId is the order's long number.
/// </summary>
internal class OrderRecord
{
    public DateTime BusinessDate { get; set; }

    public Guid Id { get; set; }

    public long OrderId { get; set; }

    public byte[] OrderData { get; set; }

    public string OrderDataHash { get; set; }

    public DateTimeOffset OrderModifiedTime { get; set; }
}
