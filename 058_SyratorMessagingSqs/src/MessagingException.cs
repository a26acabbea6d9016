using System;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Raised when a message queue or topic can't be created or used.
    /// </summary>
    public class MessagingException : Exception
    {
        public MessagingException(string message)
            : base(message)
        {
        }

        public MessagingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public MessagingException(Exception innerException)
            : base(innerException?.Message, innerException)
        {
        }
    }
}
