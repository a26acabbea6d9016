/*
 * One order to publish, plus the ids of all its stored order and event records.
 */
using Par.DalneTo.Models.Version1;
using System;

namespace Par.DalneTo.TerminalComponents
{
    public class OutgoingOrder
    {
        public Guid[] EventRecordIds { get; set; } = Array.Empty<Guid>();

        public Guid[] OrderRecordIds { get; set; } = Array.Empty<Guid>();
        public Order OrderToPublish { get; set; }
    }
}
