using System.Threading.Tasks;
using Pos.Register.Messaging.Handlers;

namespace Pos.Register.Interfaces.Messaging
{
    /// <summary>
    /// Defines the mechanism by which message implementations determine how they are handled.
    /// </summary>
    public interface IMessageDispatcher
    {
        /// <summary>
        /// Creates a message handler that knows how to handle a message.
        /// </summary>
        /// <returns>
        /// A handler specialized in how to process a message.
        /// </returns>
        IMessageHandler CreateMessageHandler();

        /// <summary>
        /// Performs the task of delegating the handling of a message to a specialized handler.
        /// </summary>
        /// <returns>
        /// An object that represents the result of executing the message dispatcher.
        /// </returns>
        Task<object> ExecuteAsync();

        /// <summary>
        /// Determines if there are any handlers that are expecting a reply from message delegation.
        /// </summary>
        /// <returns>
        /// <c>True</c> if a message is a request that is expecting a reply.
        /// </returns>
        bool IsReplyExpected();
    }
}
