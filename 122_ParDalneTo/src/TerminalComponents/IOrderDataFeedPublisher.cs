/*
 * Publishes orders from a request asynchronously, returning a PublishOrdersResult.
 */
using System.Threading.Tasks;

namespace Par.DalneTo.TerminalComponents
{
   public interface IOrderDataFeedPublisher
   {
      Task<PublishOrdersResult> PublishOrdersAsync(PublishOrdersRequest request);
   }
}
