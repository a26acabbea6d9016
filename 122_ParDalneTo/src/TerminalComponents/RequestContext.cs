/*
 * Pairs a publish request with the per-order contexts built from it. The list is presized to the
 * entry count and filled by the request-context factory.
 */
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
    internal class RequestContext
    {
        public List<OrderContext> OrderContexts { get; }
        public PublishOrdersRequest Request { get; }

        public RequestContext(PublishOrdersRequest request)
        {
            Request = request;
            OrderContexts = new List<OrderContext>(Request.Entries.Count);
        }
    }
}
