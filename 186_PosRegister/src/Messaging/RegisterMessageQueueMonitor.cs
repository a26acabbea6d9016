using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Register.Messaging.Handlers;
using Syrator.Messaging.Sqs;
using Syrator.Messaging.Sqs.Client;

namespace Pos.Register.Messaging
{
    /// <summary>
    /// The consumer of the store's inbound queue (the messaging configuration's to-store queue):
    /// each message goes through a dispatcher to its handler, with a context over the queue's reply
    /// queue for the message; the handler's result is sent there where a reply is expected. A
    /// message of a type no handler takes is logged and left on the queue. A deferred message
    /// (end of day running) stays on the queue, to be received again.
    /// </summary>
    public class RegisterMessageQueueMonitor : MessageQueueMonitor
    {
        private readonly EventHandlerFactory _factory;
        private readonly Func<IMessageReceipt, IMessageQueueProvider, IMessageHandlerContext> _createContext;

        public RegisterMessageQueueMonitor(ILoggerFactory loggerFactory, EventHandlerFactory factory,
            Func<IMessageReceipt, IMessageQueueProvider, IMessageHandlerContext> createContext)
            : base(loggerFactory, new MessageQueueMonitorOptions())
        {
            _factory = factory;
            _createContext = createContext;
        }

        public override string Name => "RegisterInbound";

        protected override async Task ProcessMessageAsync(IMessageReceipt messageReceipt)
        {
            var queue = MessageQueue;
            var replyQueue = new DelegateMessageQueueProvider(() => queue.GetReplyQueueAsync(messageReceipt.Message));
            var dispatcher = new MessageDispatcher(_createContext(messageReceipt, replyQueue), _factory);
            if (dispatcher.CreateMessageHandler() == null)
            {
                Logger.LogWarning("No handler for the message {MessageType} ({BodyType}), correlation id {CorrelationId}: left on the queue.",
                    messageReceipt.Message.MessageType, messageReceipt.Message.BodyType, messageReceipt.Message.CorrelationId);
                messageReceipt.DeleteMessageFromQueue = false;
                return;
            }

            var result = await dispatcher.ExecuteAsync().ConfigureAwait(false);
            if (result is MessageReplyBody reply && reply.ResultCode == (int)ResultCode.Defer)
            {
                messageReceipt.DeleteMessageFromQueue = false;
            }

            if (result != null && dispatcher.IsReplyExpected())
            {
                await (await replyQueue.GetMessageQueueAsync().ConfigureAwait(false))
                    .SendAsync(Syrator.Messaging.Sqs.Message.Create(result).SetCorrelationId(messageReceipt.Message.CorrelationId)).ConfigureAwait(false);
            }
        }
    }
}
