using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// Applies terminal requests to the store state; handed out by IRequestProcessorFactory.
    /// </summary>
    public interface IRequestProcessor
    {
        void AcceptFutureOrder(AcceptFutureOrderRequest request);
    }
}
