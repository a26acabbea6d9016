/*
 * Data holder pairing a business date and type with a hash and the time it was last updated.
 */
using System;

namespace Par.DalneTo.TerminalComponents;

internal class NonOrderTrackingRecord
{
    public DateTime BusinessDate { get; set; }

    public string Hash { get; set; }

    public string Type { get; set; }

    public DateTimeOffset UpdatedTime { get; set; }
}
