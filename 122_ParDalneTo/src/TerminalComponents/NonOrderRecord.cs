/*
 * Data holder for one stored non-order payload: its raw bytes, hash, type, business date, creation
 * time and id.
 */
using System;

namespace Par.DalneTo.TerminalComponents;

internal class NonOrderRecord
{
    public DateTime BusinessDate { get; set; }

    public DateTimeOffset CreatedTime { get; set; }

    public byte[] Data { get; set; }

    public string Hash { get; set; }

    public Guid Id { get; set; }

    public string Type { get; set; }
}
