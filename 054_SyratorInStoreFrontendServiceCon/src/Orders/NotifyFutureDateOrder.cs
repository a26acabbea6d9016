/*
 * An order id with a correlation id and a queue name string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    public class NotifyFutureDateOrder
    {
        public string CorrelationId { get; set; }

        public long OrderId { get; set; }

        public string QueueName { get; set; }
    }
}
