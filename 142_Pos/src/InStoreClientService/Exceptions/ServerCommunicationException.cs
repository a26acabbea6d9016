using System;

namespace Pos.InStoreClientService.Exceptions
{
    /// <summary>
    /// Base exception to indicate a communication error with the server
    /// </summary>
    public abstract class ServerCommunicationException : Exception
    {
        /// <summary>
        /// Protected so that only specific communication failures can be thrown.
        /// </summary>
        protected ServerCommunicationException(){ }
    }
}
