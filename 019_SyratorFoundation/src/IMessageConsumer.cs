/*
 * Callbacks for message reading: progress, completed messages, invalid input and transport
 * disconnection.
 */
using Syrator.Foundation.Messages;

namespace Syrator.Foundation
{
    internal interface IMessageConsumer
    {
        void InvalidMessage(InvalidMessageReason reason, object details);
        void MessageReceived(Message message);
        void MessageReceiving(int size, int received, MessageType type, byte id);
        void TransportDisconnected();
    }
}
