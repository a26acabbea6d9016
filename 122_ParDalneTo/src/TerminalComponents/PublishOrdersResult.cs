/*
 * Outcome of a publish call. FailedOrderIds starts as an empty set and is replaced only on partial
 * success; Exception holds the setup or batch error when there is one.
 */
using System;
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
    public class PublishOrdersResult
    {
        public Exception? Exception { get; set; }
        public HashSet<long> FailedOrderIds { get; set; } = new HashSet<long>();
        public PublishOrdersResultStatus Status { get; set; }
    }
}
