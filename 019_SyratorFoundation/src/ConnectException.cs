using System;

namespace Syrator.Foundation
{
    /// <summary>
    /// Thrown when a binary connection failed for some reason
    /// </summary>
    public class ConnectException : CommunicationException
    {
        /// <summary>
        /// Public constructor; inner is optional and defaults to null.
        /// </summary>
        public ConnectException(string address, Exception inner = null)
            : base(address, inner)
        {
        }
    }
}
