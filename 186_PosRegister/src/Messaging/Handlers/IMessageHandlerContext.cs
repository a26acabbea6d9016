/*
 * Read-only bundle handed to message handlers: client interface, location settings, logger, reply
 * queue provider, service host repository, service provider, state and the message receipt.
 */
using Pos.Settings;
using Syrator.Services;
using Pos.State;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Syrator.Messaging.Sqs;

namespace Pos.Register.Messaging.Handlers
{
    public interface IMessageHandlerContext
    {
        IClientInterface ClientInterface { get; }
        ILocationSettings LocationSettings { get; }
        ILogger Logger { get; }
        IMessageQueueProvider ReplyQueueProvider { get; }
        IServiceHostRepository ServiceHostRepository { get; }
        ISyratorServiceProvider ServiceProvider { get; }
        IState State { get; }

        IMessageReceipt MessageReceipt { get; }
    }
}
