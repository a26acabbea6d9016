/*
 * Publishes a batch of orders and reports success, partial success or failure.
 */
using System.Threading.Tasks;

namespace Par.Banzai.DalneTo.Publisher
{
    public interface IOrderDataFeedPublisher
    {
        Task<PublishOrdersResult> PublishOrdersAsync(PublishOrdersRequest request);
    }
}
