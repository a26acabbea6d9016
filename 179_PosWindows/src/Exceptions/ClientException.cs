using System;

namespace Pos.Windows.Exceptions
{
    /// <summary>
    ///     Represents an exception that is thrown by the client.
    /// </summary>
    public class ClientException : Exception
    {
        /// <summary>
        ///     The original exception that was thrown when the client exception was created.
        /// </summary>
        public Exception OriginalException { get; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientException" /> class using the provided
        ///     information.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="originalException">The original exception that was thrown.</param>
        public ClientException(string message, Exception originalException = null) : base(message)
        {
            // Kept separately rather than passed to the base as InnerException, so InnerException
            // stays null.
            OriginalException = originalException;
        }
    }
}
