/*
 * Contract for creating an order data feed publisher from a configuration and the terminal's
 * client interface.
 */
using Par.Banzai.DalneTo.Publisher;
using Pos.InStoreClientService.Message;
using Pos.Windows;

namespace Pos.Register.DataPublisher.Interfaces
{
    public interface IDataFeedPublisherFactory
    {
        IOrderDataFeedPublisher GetOrderDataFeedPublisher(OrderDataFeedConfiguration configuration,
            IClientInterface clientInterface);
    }
}
