using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.Windows;
using Syrator.Messaging.Sqs;

namespace Pos.Register.Messaging.Handlers
{
    /// <summary>
    /// A handler of one received message whose body is a <typeparamref name="TMessage"/>: reads the
    /// body from the context's receipt and runs the subclass's handling in its logging scope. When
    /// the handling throws, the message stays on the queue (to be received again) unless
    /// deleteMessageOnError was given.
    /// </summary>
    public abstract class MessageHandler<TMessage> : IMessageHandler
    {
        private readonly bool _deleteMessageOnError;

        protected MessageHandler(ILoggerFactory loggerFactory, IMessageHandlerContext context, bool deleteMessageOnError)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            Logger = (loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory))).CreateLogger(GetType());
            _deleteMessageOnError = deleteMessageOnError;
        }

        protected IMessageHandlerContext Context { get; }
        protected ILogger Logger { get; }
        protected TMessage Message { get; private set; }
        protected IMessageReceipt MessageReceipt => Context.MessageReceipt;
        protected IServiceHostRepository ServiceHostRepository => Context.ServiceHostRepository;
        protected ILocationSettings Settings => Context.LocationSettings;
        protected IState State => Context.State;

        public async Task<object> HandleAsync()
        {
            Message = MessageReceipt.Message.GetBody<TMessage>();
            using (Logger.BeginScope(GetLoggingScope(Message, State)))
            {
                try
                {
                    return await HandleCoreAsync().ConfigureAwait(false);
                }
                catch
                {
                    MessageReceipt.DeleteMessageFromQueue = _deleteMessageOnError;
                    throw;
                }
            }
        }

        protected abstract Task<object> HandleCoreAsync();

        protected virtual Dictionary<string, object> GetLoggingScope(TMessage message, IState state)
        {
            return new Dictionary<string, object>();
        }
    }
}
