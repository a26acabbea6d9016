/*
 * Holds the orders for one publish call. The list starts empty rather than null, and validation
 * caps it at 100 entries.
 */
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
    public class PublishOrdersRequest
    {
        public List<PublishOrderEntry> Entries { get; set; } = new List<PublishOrderEntry>();
    }
}
