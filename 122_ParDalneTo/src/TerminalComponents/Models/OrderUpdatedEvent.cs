using Par.DalneTo.Models.Version1;

namespace Par.DalneTo.TerminalComponents.Models
{
    /// <summary>
    /// The order as the feed publishes it. When the order is too large for one record its
    /// collections are dropped and <see cref="S3Object" /> says where the whole order is.
    /// </summary>
    public class OrderUpdatedEvent : Order
    {
        public S3Object? S3Object { get; set; }
    }
}
