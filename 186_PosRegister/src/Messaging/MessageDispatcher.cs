using System.Threading.Tasks;
using Pos.Register.Interfaces.Messaging;
using Pos.Register.Messaging.Handlers;
using Syrator.Messaging.Sqs;

namespace Pos.Register.Messaging
{
    /// <summary>
    /// Hands one received message to its handler (from the factory). A reply is expected where the
    /// message names a reply address, except from the request handlers that answer on the reply
    /// queue themselves (a changeset publish, a package validation).
    /// </summary>
    public class MessageDispatcher : IMessageDispatcher
    {
        private readonly IMessageHandlerContext _context;
        private readonly EventHandlerFactory _factory;
        private IMessageHandler _handler;

        public MessageDispatcher(IMessageHandlerContext context, EventHandlerFactory factory)
        {
            _context = context;
            _factory = factory;
        }

        public IMessageHandler CreateMessageHandler()
        {
            return _handler ?? (_handler = _factory.GetHandler(_context));
        }

        /// <summary>
        /// Throws UnrecognizedMessageException for a message no handler takes.
        /// </summary>
        public Task<object> ExecuteAsync()
        {
            var handler = CreateMessageHandler() ?? throw new UnrecognizedMessageException(_context.MessageReceipt);
            return handler.HandleAsync();
        }

        public bool IsReplyExpected()
        {
            var handler = CreateMessageHandler();
            return !string.IsNullOrEmpty(_context.MessageReceipt.Message.ReplyAddress) && handler != null
                && !(handler is PublishChangesetRequestHandler) && !(_context.MessageReceipt.Message.Body is ChangesetService.Contracts.ChangesetPackage.LocationValidatePackageRequest);
        }
    }
}
