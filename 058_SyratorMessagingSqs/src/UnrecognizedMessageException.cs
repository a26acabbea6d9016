/*
 * Signals an unrecognized message and can carry its receipt. The parameterless form leaves
 * MessageReceipt null, and the text is always "Unrecognized message".
 */
using System;

namespace Syrator.Messaging.Sqs
{
    public class UnrecognizedMessageException : Exception
    {
        public UnrecognizedMessageException()
            : this(null)
        {
        }

        public UnrecognizedMessageException(IMessageReceipt messageReceipt)
            : base("Unrecognized message")
        {
            MessageReceipt = messageReceipt;
        }

        public IMessageReceipt MessageReceipt { get; }
    }
}
