/*
 * Pairs a received Message, fixed at construction and never null, with a DeleteMessageFromQueue
 * flag that starts as true.
 */
using System;

namespace Syrator.Messaging.Sqs
{
    public class MessageReceipt : IMessageReceipt
    {
        private readonly Message _message;

        public MessageReceipt(Message message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            _message = message;
            DeleteMessageFromQueue = true;
        }

        public bool DeleteMessageFromQueue { get; set; }

        public Message Message
        {
            get { return _message; }
        }
    }
}
