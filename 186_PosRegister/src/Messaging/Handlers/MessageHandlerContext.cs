using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.Windows;
using Syrator.Messaging.Sqs;
using Syrator.Services;

namespace Pos.Register.Messaging.Handlers
{
    /// <summary>
    /// What the handlers of one received message work with: the store's state and settings, the
    /// service host's requests, the services, the message's receipt and the queue its reply goes to.
    /// </summary>
    public class MessageHandlerContext : IMessageHandlerContext
    {
        public MessageHandlerContext(IMessageReceipt messageReceipt, IMessageQueueProvider replyQueueProvider, IState state, ILocationSettings locationSettings,
            IClientInterface clientInterface, IServiceHostRepository serviceHostRepository, ISyratorServiceProvider serviceProvider, ILogger logger)
        {
            MessageReceipt = messageReceipt;
            ReplyQueueProvider = replyQueueProvider;
            State = state;
            LocationSettings = locationSettings;
            ClientInterface = clientInterface;
            ServiceHostRepository = serviceHostRepository;
            ServiceProvider = serviceProvider;
            Logger = logger;
        }

        public IClientInterface ClientInterface { get; }
        public ILocationSettings LocationSettings { get; }
        public ILogger Logger { get; }
        public IMessageQueueProvider ReplyQueueProvider { get; }
        public IServiceHostRepository ServiceHostRepository { get; }
        public ISyratorServiceProvider ServiceProvider { get; }
        public IState State { get; }
        public IMessageReceipt MessageReceipt { get; }
    }
}
