using System.Collections.Generic;

namespace Pos.Register.Messaging.Handlers
{
    /// <summary>
    /// Zero, one or several handlers may come back for a single message type.
    /// </summary>
    public interface IEventHandlerFactory
    {
        /// <summary>
        /// Retrieves the collection of handlers for a specified event
        /// </summary>
        IList<IMessageHandler> GetHandlers(InStoreMessageType messageType, IMessageHandlerContext context);
    }
}
