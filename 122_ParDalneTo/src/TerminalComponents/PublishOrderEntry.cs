/*
 * Wraps one order to publish; request validation rejects an entry whose Order is null.
 */
using Par.DalneTo.Models.Version1;

namespace Par.DalneTo.TerminalComponents
{
    public class PublishOrderEntry
    {
        public Order? Order { get; set; }
    }
}
