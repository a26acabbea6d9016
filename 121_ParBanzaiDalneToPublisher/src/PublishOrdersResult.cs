/*
 * Describes the outcome of a publish: the status, the exception on Failure, and the ids of orders
 * still unsent on PartialSuccess.
 */
using System;
using System.Collections.Generic;

namespace Par.Banzai.DalneTo.Publisher
{
    public class PublishOrdersResult
    {
        public HashSet<Guid> FailedOrderIds { get; set; } = new HashSet<Guid>();
        public Exception Exception { get; set; }
        public PublishOrdersResultStatus Status { get; set; }
    }
}
